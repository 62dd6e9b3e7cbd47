/*
 * One part of a DamageChain: either the player's input run, or the blocks hit by one item.
 * CalculateDamage scores the part using the active ItemConfig and writes the factors of the result
 * into Log.
 */
using System.Collections.Generic;

public class SubChain
{
    public enum EChainType
    {
        Input,
        Item
    }

    public EChainType ChainType
    {
        get;
        set;
    }

    public BaseItemBlock SourceBlock
    {
        get;
        set;
    }

    public List<DamageChainElement> Blocks
    {
        get;
        private set;
    }

    public SubChainLog Log
    {
        get;
        private set;
    }

    public SubChain()
    {
        Blocks = new List<DamageChainElement>();
        Log = new SubChainLog();
    }

    public float CalculateDamage()
    {
        float damage;

        if (ChainType == EChainType.Input)
        {
            float chainMultiplier = 0;
            if (Blocks.Count > 0)
            {
                // The multiplier comes from the config of the first block's type. With no blocks
                // it stays 0, so the damage is 0.
                var config = ItemConfigManager.Instance.GetActiveConfig(Blocks[0].BlockToDestroy.BlockType);
                // ChainDamageBonus is a percentage: 25 gives 1.25 and 0 gives 1. For example, 4
                // blocks at 1.25 with a player multiplier of 2 give 10 damage.
                chainMultiplier = config.ChainDamageBonus != 0 ? config.ChainDamageBonus / 100f + 1 : 1;
            }

            damage = Blocks.Count * chainMultiplier * Player.MultiplierValue;

            Log.ChainLength = Blocks.Count;
            Log.InputMultiplier = Player.MultiplierValue;
            Log.ChainMultiplier = chainMultiplier;
            Log.Total = damage;
            
            return damage;
        }
        else
        {
            // Item chains read their config from SourceBlock, so it must be set for this branch.
            ItemConfig config = ItemConfigManager.Instance.GetActiveConfig(SourceBlock.BlockType);

            float itemDamage = config.BonusDamage;
            float chainMultiplier = config.ChainDamageBonus != 0 ? config.ChainDamageBonus / 100f + 1 : 1;
            float chainDamage = Blocks.Count * chainMultiplier;

            // The logged length counts only resource blocks, but the damage counts every entry,
            // empty cells included, so the two can differ.
            Log.ChainLength = CountDestroyableBlocks();
            Log.ChainMultiplier = chainMultiplier;
            Log.ItemDamage = itemDamage;
            Log.Total = chainDamage + itemDamage;

            // For example, 3 entries, a bonus of 50 and BonusDamage 2 give 3 * 1.5 + 2 = 6.5.
            return chainDamage + itemDamage;
        }
    }

    private int CountDestroyableBlocks()
    {
        int count = 0;
        
        for (int i = 0; i < Blocks.Count; i++)
        {
            IBlock block = Blocks[i].BlockToDestroy;
            if (block != null && block.IsResource)
            {
                count++;
            }
        }

        return count;
    }
}
