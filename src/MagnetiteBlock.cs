/*
 * Defines the magnetite block, which falls with physics, can be spawned, counts as a resource and
 * takes its health from the constructor argument.
 */
using UnityEngine;

public class MagnetiteBlock : BaseBlock
{
    public MagnetiteBlock(BaseGrid parent, Point2 gridCell, int health = 1, bool skipFallingAnimation = false) : 
        base(parent, gridCell, EBlockType.Magnetite, EIcon.Magnetite, skipFallingAnimation)
    {
        IsPhysicsAffected = true;
        IsSpawnable = true;
        Health = health;
        IsResource = true;
    }
}
