using UnityEngine;

/// <summary>
/// Block based on BaseBlock to provide default blocker functionality with some item exklusive functionality
/// </summary>
public class DeuteriumBlock : BaseBlock
{
    public DeuteriumBlock( BaseGrid parent, Point2 gridCell, int health = 1, bool skipFallingAnimation = false )
        : base( parent, gridCell, EBlockType.Deuterium, EIcon.Deuterium, skipFallingAnimation )
    {
        // Mineable resource that leaves a connector item behind when destroyed.
        IsMineable = true;
        IsPhysicsAffected = true;
        IsSpawnable = true;
        Health = health;
        IsResource = true;
        BlockSpawnedOnDestroy = EBlockType.ConnectorItem;
    }
}
