using UnityEngine;

/// <summary>
/// Block based on BaseBlock to provide default blocker functionality with some item exklusive functionality
/// </summary>
public class CrystalBlock : BaseBlock
{
    public CrystalBlock( BaseGrid parent, Point2 gridCell, int health = 1, bool skipFallingAnimation = false )
        : base( parent, gridCell, EBlockType.Crystal, EIcon.Crystal, skipFallingAnimation )
    {
        // Mineable resource that leaves a circle item behind when destroyed.
        IsMineable = true;
        IsPhysicsAffected = true;
        IsSpawnable = true;
        Health = health;
        IsResource = true;
        BlockSpawnedOnDestroy = EBlockType.CircleItem;
    }
}
