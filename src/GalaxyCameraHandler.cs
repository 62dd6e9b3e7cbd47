/*
 * Before the base camera update, picks an AsteroidBase in the scene as focus when none is set, and
 * initializes it with the first enumerated level, marked unlocked.
 */
using UnityEngine;

public class GalaxyCameraHandler : CameraHandler {
    public override void Update()
    {
        if (!CameraHandler.Focus && BaseGrid.Levels.Count > 0)
        {
            CameraHandler.Focus = FindObjectOfType<AsteroidBase>();
            foreach (var kvp in BaseGrid.Levels)
            {
                kvp.Value.IsUnlocked = true;
                CameraHandler.Focus.InitializeLevel(kvp.Key, kvp.Value);
                break;
            }
    }
        base.Update();
    }
}
