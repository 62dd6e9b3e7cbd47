using UnityEngine;

/// <summary>
/// Block based on BaseBlock to provide default blocker functionality with some item exklusive functionality
/// </summary>
public class GoldBlock : BaseBlock
{
    public GoldBlock( BaseGrid parent, Point2 gridCell, int health = 1, bool skipFallingAnimation = false )
        : base( parent, gridCell, EBlockType.Gold, EIcon.Gold, skipFallingAnimation )
    {
        // Mineable resource that leaves a horizontal item behind when destroyed.
        IsMineable = true;
        IsPhysicsAffected = true;
        IsSpawnable = true;
        Health = health;
        IsResource = true;
        BlockSpawnedOnDestroy = EBlockType.HorizontalItem;
    }
}
