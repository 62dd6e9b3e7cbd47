using UnityEngine;

/// <summary>
/// Invincible line blocker that is part of the scene
/// </summary>
public class SceneLineBlocker : BaseLineBlocker
{
    /// <summary>
    /// Initializes a new instance of the <see cref="SceneLineBlocker"/> class.
    /// </summary>
    /// <param name="parent">Parent.</param>
    public SceneLineBlocker( BaseGrid parent, ELineBlockerOrientation lineBlockerOrientation, int index, int health = 1 )
        : base( parent, ELineBlockerType.Scene, lineBlockerOrientation, index )
    {
        IsMovementBlocker = true;
        IsComboBlocker = true;
        // Invincible, so DecreaseHealth and IncreaseHealth never change Health.
        IsInvincible = true;
        Health = health;
    }
}
