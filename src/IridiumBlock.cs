using UnityEngine;

/// <summary>
/// Block based on BaseBlock to provide default blocker functionality with some item exklusive functionality
/// </summary>
public class IridiumBlock : BaseBlock
{
    public IridiumBlock( BaseGrid parent, Point2 gridCell, int health = 1, bool skipFallingAnimation = false )
        : base( parent, gridCell, EBlockType.Iridium, EIcon.Iridium, skipFallingAnimation )
    {
        // Unlike the other resources, it leaves no item behind when destroyed.
        IsPhysicsAffected = true;
        IsSpawnable = true;
        Health = health;
        IsResource = true;
    }
}
