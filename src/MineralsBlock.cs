/*
 * Defines the minerals resource block. It is mineable, falls with physics, can be spawned, counts
 * as a resource, and names AllOfAKindItem as its BlockSpawnedOnDestroy.
 */
using UnityEngine;

public class MineralsBlock : BaseBlock
{
    public MineralsBlock(BaseGrid parent, Point2 gridCell, int health = 1, bool skipFallingAnimation = false) : 
        base(parent, gridCell, EBlockType.Minerals, EIcon.Minerals, skipFallingAnimation)
    {
        IsMineable = true;
        IsPhysicsAffected = true;
        IsSpawnable = true;
        Health = health;
        IsResource = true;
        BlockSpawnedOnDestroy = EBlockType.AllOfAKindItem;
    }
}
