/*
 * Defines the water resource block. It is mineable, falls with physics, can be spawned, and names
 * VerticalItem as its BlockSpawnedOnDestroy. Water is also the type that activates
 * VerticalItemBlock.
 */
using UnityEngine;

public class WaterBlock : BaseBlock
{
    public WaterBlock(BaseGrid parent, Point2 gridCell, int health = 1, bool skipFallingAnimation = false) :
        base(parent, gridCell, EBlockType.Water, EIcon.Water, skipFallingAnimation)
    {
        IsMineable = true;
        IsPhysicsAffected = true;
        IsSpawnable = true;
        Health = health;
        IsResource = true;
        BlockSpawnedOnDestroy = EBlockType.VerticalItem;
    }
}
