/*
 * Spawns asteroid prefabs in a fan around the origin, each DegreeBetweenAsteroids further along at
 * XZSpread distance. It names each spawned asteroid after its level, hands over the level data and
 * creates a hidden lock-icon anchor. When the matching unlock is a galaxy, the anchor's icon is
 * set to that galaxy. The static SpawnAsteroid reads Instance, which Start assigns, so spawning
 * must wait until a factory has started.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;

public class AsteroidFactory : MonoBehaviour {

    public static float YSpread = 4.0f;
    public static float XZSpread = 100f;
    public static float DegreeBetweenAsteroids = 30;

	protected static AsteroidFactory Instance { get; private set; }

    private static List<float> Angles { get; set; }

    public Transform AsteroidUIAnchor;
    public Sprite UnknownIcon;
    public Sprite GasGalaxyIcon;
    public Sprite IceGalaxyIcon;
    public Sprite FireGalaxyIcon;

    // Use this for initialization
    void Start() {
        Instance = this;
    }

    /// <summary>
    /// Index 3 rotates the forward vector by -90 degrees about Y at distance 100; the spawn height
    /// is always 0.
    /// </summary>
    public static AsteroidBase SpawnAsteroid(Transform prefab, Level level, int index, int maxCount) {
        Vector3 deltaRotation = Quaternion.Euler(0, -index * DegreeBetweenAsteroids, 0) // Rotation to place the asteroids equal
            * (Vector3.forward * XZSpread);

        Transform instance = GameObject.Instantiate(
            prefab,
            deltaRotation, 
            Quaternion.identity) as Transform;

        // Null or empty level names fall back to "UNKNOWN".
        instance.name = level.LevelName != null && level.LevelName != String.Empty ? level.LevelName : "UNKNOWN";

        AsteroidBase asteroid = instance.GetComponent<AsteroidBase>();
        // Runs before the instance's Start, which needs Level.
        asteroid.InitializeLevel(index, level);

        // Add locking animation object
        Transform currentAnchor = GameObject.Instantiate<Transform>(Instance.AsteroidUIAnchor);
        currentAnchor.transform.SetParent(GameObject.Find("LockIcons").transform);
        currentAnchor.transform.SetSiblingIndex(0);
        // New anchors are inserted first under LockIcons and start hidden.
        currentAnchor.gameObject.SetActive(false);

        // Comets are skipped; for other levels, the unlock at position index - 1 in that asteroid
        // type's list is read when the list is long enough.
        if (level.AsteroidType != EAsteroidType.Comet && GameManager.UnlockableContentDatabase[level.AsteroidType].Count > index-1) 
        { 
            // UI Icon
            UnlockableContent unlockGalaxy = GameManager.UnlockableContentDatabase[level.AsteroidType][index - 1];

            switch (unlockGalaxy.UnlockType)
            {
                case EUnlockType.Galaxy:

                    // Only Galaxy unlocks set an icon, with Index read as an asteroid type; any
                    // other type leaves the sprite unchanged.
                    switch ((EAsteroidType)unlockGalaxy.Index)
                    {
                        case EAsteroidType.Gas:
                            currentAnchor.FindChild("Unlockable").GetComponent<SpriteRenderer>().sprite = Instance.GasGalaxyIcon;
                            break;
                        case EAsteroidType.Ice:
                            currentAnchor.FindChild("Unlockable").GetComponent<SpriteRenderer>().sprite = Instance.IceGalaxyIcon;
                            break;
                        case EAsteroidType.Fire:
                            currentAnchor.FindChild("Unlockable").GetComponent<SpriteRenderer>().sprite = Instance.FireGalaxyIcon;
                            break;
                    }
                    break;
            }
        }

        return asteroid;
    }
}
