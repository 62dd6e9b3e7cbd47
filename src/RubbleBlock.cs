/*
 * Defines a fixed rubble obstacle that loses one health when a neighbour is destroyed, at most
 * once per round. It shows one of five boulder icons based on remaining health. When destroyed, it
 * uses a preset reward if one was set, otherwise one calculated from its starting level. An Attack
 * reward spawns magma in its cell. Diamond and Material rewards are used, shown as feedback at the
 * cell and added to the tracking totals.
 */
using UnityEngine;

public class RubbleBlock : BaseBlock
{
    Reward guaranteedReward;

    public RubbleBlock(BaseGrid parent, Point2 gridCell, int health = 4, bool skipFallingAnimation = false) : 
        base(parent, gridCell, EBlockType.Rubble, EIcon.Boulder_1, skipFallingAnimation)
    {
        IsMineable = false;
        IsPhysicsAffected = false;
        IsSpawnable = false;
        IsShuffleUneffected = true;
        Health = health;
        // RubbleLevel keeps the starting health. It does not change as Health falls, so the reward
        // depends on how tough the rubble was at the start.
        RubbleLevel = health;

        // Health 1 to 4 maps to Boulder_5 down to Boulder_2. Any other value, such as 0 or 5 and
        // above, shows Boulder_1.
        switch (Health)
        {
            case 1:
                this.IconType = EIcon.Boulder_5;
                break;
            case 2:
                this.IconType = EIcon.Boulder_4;
                break;
            case 3:
                this.IconType = EIcon.Boulder_3;
                break;
            case 4:
                this.IconType = EIcon.Boulder_2;
                break;
            default:
                this.IconType = EIcon.Boulder_1;
                break;
        }
    }

    public int RubbleLevel
    {
        get;
        private set;
    }

    public override bool IsHighlighted
    {
        // Also reports highlighted while the block is connected to a combo, even if the base does
        // not.
        get { return base.IsHighlighted || IsConnectedToCombo ? true : false; }
    }


    public override void OnNeighbourDestroyed()
    {
        if (!IsInvincibleForThisRound)
        {
            this.DecreaseHealth(1);
            // Setting this flag makes any further neighbour destructions in the same round skip
            // the damage above.
            IsInvincibleForThisRound = true;
            SFXManager.Instance.PlaySound(SFXManager.Instance.RubbleHitSFX, 1);
        }

        base.OnNeighbourDestroyed();
    }


    public override void DecreaseHealth(int amount)
    {
        base.DecreaseHealth(amount);

        // Updates the icon after every decrease, using the same mapping as the constructor.
        switch (Health)
        {
            case 1:
                this.IconType = EIcon.Boulder_5;
                break;
            case 2:
                this.IconType = EIcon.Boulder_4;
                break;
            case 3:
                this.IconType = EIcon.Boulder_3;
                break;
            case 4:
                this.IconType = EIcon.Boulder_2;
                break;
            default:
                this.IconType = EIcon.Boulder_1;
                break;
        }
    }

    public void SetGuaranteedReward(Reward reward)
    {
        guaranteedReward = reward;
    }

    public override void OnDestroy()
    {
        // A reward set through SetGuaranteedReward wins. The calculator is asked only when no
        // reward was set.
        Reward reward = guaranteedReward?? RewardCalculator.CalculateRubbleReward(RubbleLevel);

        switch (reward.Type)
        {
            case ERewardType.Attack:
                var spawnedBlock = Parent.SpawnBlock(GridCell, EBlockType.Magma, 1);
                // Flags the new magma with the same per-round guard that RubbleBlock checks before
                // taking neighbour damage.
                spawnedBlock.IsInvincibleForThisRound = true;
                break;
            case ERewardType.Diamond:
                reward.Use();
                Object.FindObjectOfType<RewardFeedbackUI>().ShowRewardFeedback(reward, GridCell);
                TrackingDNA.Instance.HardCurrencyFromBoard += reward.Amount;
                break;
            case ERewardType.Material:
                reward.Use();
                Object.FindObjectOfType<RewardFeedbackUI>().ShowRewardFeedback(reward, GridCell);
                TrackingDNA.Instance.MaterialsFromBoard += reward.Amount;
                break;
        }

        // The base destroy runs only after the reward has been handled.
        base.OnDestroy();
    }

}
