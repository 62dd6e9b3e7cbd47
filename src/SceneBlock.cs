/*
 * Defines a fixed, invincible scenery block. It fills its cell, is marked as blocking diagonals,
 * ignores shuffles, physics and spawning, and is placed at once with zero offset.
 */
using UnityEngine;

public class SceneBlock : BaseBlock
{
    public SceneBlock(BaseGrid parent, Point2 gridCell, int health = 1, bool skipFallingAnimation = false) : 
        base(parent, gridCell, EBlockType.Scene, EIcon.Scene, skipFallingAnimation)
    {
        IsMineable = false;
        IsPhysicsAffected = false;
        IsSpawnable = false;
        IsInvincible = true;
        IsBlockingDiagonal = true;
        IsShuffleUneffected = true;
        IsCellFilling = true;

        Health = health;
        Offset = Vector2.zero;  
     
        this.UpdatePosition();
    }
}
