/*
 * Defines the organic nanotubes block, which falls with physics and can be spawned. It leaves
 * IsMineable and IsResource at their base values.
 */
using UnityEngine;

public class OrganicNanotubesBlock : BaseBlock
{
    public OrganicNanotubesBlock(BaseGrid parent, Point2 gridCell, int health = 1, bool skipFallingAnimation = false) : 
        base(parent, gridCell, EBlockType.OrganicNanotubes, EIcon.OrganicNanotubes, skipFallingAnimation)
    {
        IsPhysicsAffected = true;
        IsSpawnable = true;
        Health = health;
    }
}
