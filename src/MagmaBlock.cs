/*
 * Defines a hazard block that is not mineable and whose constructor health argument sets how many
 * successful combos it lasts. Each successful release counts down and updates the icon. At zero it
 * spawns a MagmaCooldown block in its cell.
 */
using UnityEngine;

public class MagmaBlock : BaseBlock
{
    int roundsUntilCooldown;

    public MagmaBlock(BaseGrid parent, Point2 gridCell, int health = 1, bool skipFallingAnimation = false) : 
        base(parent, gridCell, EBlockType.Magma, EIcon.Magma_1, skipFallingAnimation)
    {
        IsMineable = false;
        IsPhysicsAffected = false;
        Health = health;
        IsHazard = true;
        IsInvincible = false; Health = 100;

        // The health argument becomes the countdown, since Health itself is set to 100 above. For
        // example, 2 means two successful combos.
        roundsUntilCooldown = health;
    }

    public override void Released(bool comboSuccessful)
    {
        base.Released(comboSuccessful);

        if(comboSuccessful)
        {
            roundsUntilCooldown--;
            RefreshIcon();
        }
    }

    void RefreshIcon()
    {
        switch (roundsUntilCooldown)
        {
            
            // When the count reaches zero, the new MagmaCooldown block in this cell gets the
            // Magma_3 icon. Counts outside 0 to 2 leave the icon unchanged.
            case 0:
                BaseBlock block = Parent.SpawnBlock(GridCell, EBlockType.MagmaCooldown, 1) as BaseBlock;
                block.IconType = EIcon.Magma_3;
                break;
            case 1:
                IconType = EIcon.Magma_2;
                break;
            case 2:
                IconType = EIcon.Magma_1;
                break;

        }
    }
}
