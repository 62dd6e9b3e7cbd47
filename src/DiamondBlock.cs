/*
 * A falling, non-spawnable block that loses at most one health per round from neighbour
 * destructions. When destroyed, it grants and shows a single diamond and adds it to board-earned
 * hard currency tracking.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Block based on BaseBlock to provide default blocker functionality with some item exklusive functionality
/// </summary>
public class DiamondBlock : BaseBlock
{
    public DiamondBlock( BaseGrid parent, Point2 gridCell, int health = 4, bool skipFallingAnimation = false )
        : base( parent, gridCell, EBlockType.Diamond, EIcon.Diamond, skipFallingAnimation )
    {
        IsMineable = false;
        IsPhysicsAffected = true;
        IsSpawnable = false;
        IsShuffleUneffected = true;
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
            DecreaseHealth( 1 );
            IsInvincibleForThisRound = true;
        }

        base.OnNeighbourDestroyed();
    }

    public override void OnDestroy()
    {
        // Always one diamond, with Empty as the source block type.
        Reward reward = new Reward( ERewardType.Diamond, 1, EBlockType.Empty);
        reward.Use();
        UnityEngine.Object.FindObjectOfType<RewardFeedbackUI>().ShowRewardFeedback( reward, this.GridCell );
        base.OnDestroy();
        // Counted after the base destroy handling has run.
        TrackingDNA.Instance.HardCurrencyFromBoard++;
    }

    #endregion
}
