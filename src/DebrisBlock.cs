/*
 * A falling hazard block that cannot be mined or spawned. It loses at most one health per round
 * when a neighbour is destroyed, and is highlighted while linked to a combo.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Block based on BaseBlock to provide default blocker functionality with some item exklusive functionality
/// </summary>
public class DebrisBlock : BaseBlock
{
    public DebrisBlock( BaseGrid parent, Point2 gridCell, int health = 4, bool skipFallingAnimation = false )
        : base( parent, gridCell, EBlockType.Debris, EIcon.Debris, skipFallingAnimation )
    {

        IsMineable = false;
        IsPhysicsAffected = true;
        IsSpawnable = false;
        IsShuffleUneffected = true;
        IsHazard = true;
        Health = health;
    }

    #region overridden members of BaseBlock

    public override bool IsHighlighted
    {
        get
        {
            return base.IsHighlighted || IsConnectedToCombo;
        }
    }

    public override void OnNeighbourDestroyed()
    {
        if ( !IsInvincibleForThisRound )
        {
            // The round flag keeps several neighbours destroyed in one combo from costing more
            // than one health.
            DecreaseHealth( 1 );
            IsInvincibleForThisRound = true;
        }

        base.OnNeighbourDestroyed();
    }
    #endregion
}
