/*
 * A stationary, non-mineable container that neighbour destructions wear down until it opens and
 * pays out a reward. Each neighbour destruction costs at most one health per round, plays a hit or
 * opened sound, and DecreaseHealth keeps the icon in step with health. On destroy it uses the
 * reward given to SetGuaranteedReward, or else a calculated one. It shows feedback and adds the
 * amount to destroyed-block and tracking counters by reward type.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Block based on BaseBlock to provide default blocker functionality with some item exklusive functionality
/// </summary>
public class ContainerBlock : BaseBlock
{
    public ContainerBlock( BaseGrid parent, Point2 gridCell, int health = 4, bool skipFallingAnimation = false )
        : base( parent, gridCell, EBlockType.Container, EIcon.Container, skipFallingAnimation )
    {
        IsMineable = false;
        IsPhysicsAffected = false;
        IsSpawnable = false;
        IsShuffleUneffected = true;
        Health = health;

        // Health 2, 1 and 0 show damage steps 1, 2 and 3; any other value, including the default
        // 4, shows the intact container.
        switch ( Health )
        {
            case 0: IconType = EIcon.DamagedContainer_3; break;
            case 1: IconType = EIcon.DamagedContainer_2; break;
            case 2: IconType = EIcon.DamagedContainer_1; break;
            default: IconType = EIcon.Container; break;
        }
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

            // Health 0 means the container is opened this hit, so the opened sound replaces the
            // hit sound.
            if ( Health == 0 )
            {
                SFXManager.Instance.PlaySound( SFXManager.Instance.ContainerOpenedSFX );
            }
            else
            {
                SFXManager.Instance.PlaySound( SFXManager.Instance.ContainerHitSFX );
            }
        }

        // The base handler runs even when the hit was skipped for this round.
        base.OnNeighbourDestroyed();
    }

    public override void DecreaseHealth( int amount )
    {
        base.DecreaseHealth( amount );

        switch ( Health )
        {
            case 0: IconType = EIcon.DamagedContainer_3; break;
            case 1: IconType = EIcon.DamagedContainer_2; break;
            case 2: IconType = EIcon.DamagedContainer_1; break;
            default: IconType = EIcon.Container; break;
        }
    }

    #endregion

    /// <summary>
    /// Stays null unless SetGuaranteedReward is called, in which case it overrides the calculated
    /// reward.
    /// </summary>
    private Reward guaranteedReward;

    public void SetGuaranteedReward( Reward reward )
    {
        guaranteedReward = reward;
    }

    public override void OnDestroy()
    {
        // True when the grid reports zero diamonds left for the objective; the calculator receives
        // this flag.
        bool alreadiedDestroyedDiamondsByObjective = Parent.GetDiamondsByObjective() == 0;

        Reward reward = guaranteedReward != null ? guaranteedReward : RewardCalculator.CalculateContainerReward( alreadiedDestroyedDiamondsByObjective );
        reward.Use();

        // Expects a RewardFeedbackUI to exist in the scene.
        UnityEngine.Object.FindObjectOfType<RewardFeedbackUI>().ShowRewardFeedback( reward, GridCell );

        //Add destroyed block count for tracking
        if ( reward.Type == ERewardType.Diamond )
        {
            // Diamonds from containers count as destroyed Diamond blocks, creating the entry on
            // first use.
            if ( BaseBlock.DestroyedBlockCount.ContainsKey( EBlockType.Diamond ) )
            {
                BaseBlock.DestroyedBlockCount[EBlockType.Diamond] += reward.Amount;
            }
            else
            {
                BaseBlock.DestroyedBlockCount.Add( EBlockType.Diamond, reward.Amount );
            }
            TrackingDNA.Instance.HardCurrencyFromContainers += reward.Amount;
        }
        else if ( reward.Type == ERewardType.Material )
        {
            TrackingDNA.Instance.MaterialsFromContainers += reward.Amount;
        }
        else if ( reward.Type == ERewardType.Energy )
        {
            TrackingDNA.Instance.EnergyFromContainers += reward.Amount;
        }

        base.OnDestroy();
    }
}
