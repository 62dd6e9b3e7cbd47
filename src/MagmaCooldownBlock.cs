using UnityEngine;

/// <summary>
/// Cooled magma left where a MagmaBlock has cooled down: a fixed blocker that is not mined and
/// loses one health point per round in which a neighbour is destroyed, then clears.
/// </summary>
public class MagmaCooldownBlock : BaseBlock
{
    public MagmaCooldownBlock(BaseGrid parent, Point2 gridCell, int health = 1, bool skipFallingAnimation = false) :
        base(parent, gridCell, EBlockType.MagmaCooldown, EIcon.Magma_3, skipFallingAnimation)
    {
        IsMineable = false;
        IsPhysicsAffected = false;
        IsSpawnable = false;
        IsShuffleUneffected = true;
        Health = health;
    }

    /// <summary>
    /// Lit when it borders the combo, so the player sees it will be damaged.
    /// </summary>
    public override bool IsHighlighted
    {
        get { return base.IsHighlighted || IsConnectedToCombo; }
    }

    public override void OnNeighbourDestroyed()
    {
        if (!IsInvincibleForThisRound)
        {
            DecreaseHealth(1);
            IsInvincibleForThisRound = true;
        }

        base.OnNeighbourDestroyed();
    }
}
