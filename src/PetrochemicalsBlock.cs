/*
 * Defines the petrochemicals block, which falls with physics and can be spawned. It leaves
 * IsMineable and IsResource at their base values.
 */
using UnityEngine;

public class PetrochemicalsBlock : BaseBlock
{
    public PetrochemicalsBlock(BaseGrid parent, Point2 gridCell, int health = 1, bool skipFallingAnimation = false) : 
        base(parent, gridCell, EBlockType.Petrochemicals, EIcon.Petrochemicals, skipFallingAnimation)
    {
        IsPhysicsAffected = true;
        IsSpawnable = true;
        Health = health;
    }
}
