/*
 * Defines an invincible, immovable volcano. While activated, its icon shows the countdown to its
 * next spawn. Any neighbour destruction or health decrease deactivates it and restores the idle
 * icon.
 */
using UnityEngine;

public class VulcanoBlock : BaseBlock
{
    public bool IsAcivated { get; set; }

    public VulcanoBlock(BaseGrid parent, Point2 gridCell, int health = 1, bool skipFallingAnimation = false) :
        base(parent, gridCell, EBlockType.Vulcano, EIcon.Vulcano_01, skipFallingAnimation)
    {
        IsPhysicsAffected = false;
        IsMineable = false;
        IsInvincible = true;
        Health = health;
        IsShuffleUneffected = true;

        Offset = Vector2.zero;
        this.UpdatePosition();
    }

    public void RefreshIcon(int turnsUntilNextSpawn)
    {
        // When inactive it always shows Vulcano_01. When active, 3 down to 0 turns map to
        // Vulcano_02 through Vulcano_05, and more than 3 turns shows Vulcano_01.
        if (!IsAcivated)
            IconType = EIcon.Vulcano_01;
        else if (turnsUntilNextSpawn == 0)
            IconType = EIcon.Vulcano_05;
        else if (turnsUntilNextSpawn == 1)
            IconType = EIcon.Vulcano_04;
        else if (turnsUntilNextSpawn == 2)
            IconType = EIcon.Vulcano_03;
        else if (turnsUntilNextSpawn == 3)
            IconType = EIcon.Vulcano_02;
        else
            IconType = EIcon.Vulcano_01;
    }

    public override void OnNeighbourDestroyed()
    {
        base.OnNeighbourDestroyed();
        // Runs after the base handling, so each neighbour loss switches an active volcano off.
        Deactivate();
    }

    public override void DecreaseHealth(int amount)
    {
        base.DecreaseHealth(amount);
        Deactivate();
    }

    public void Deactivate()
    {
        // Does nothing if already inactive, so repeated hits do not reset the icon again.
        if (IsAcivated)
        {
            IsAcivated = false;
            IconType = EIcon.Vulcano_01;
        }
    }
}
