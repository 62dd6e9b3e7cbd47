using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Builds, from the swiped blocks, every block one swipe will destroy, including blocks hit by
/// items that those items' hits set off.
/// </summary>
public class DamageChain
{
    public List<SubChain> SubChains { get; private set; }
    public List<DamageChainElement> damageChain { get; private set; }
    public List<IBlock> inputChain { get; private set; }

    public DamageChain()
    {
        this.damageChain = new List<DamageChainElement>();
        this.inputChain = new List<IBlock>();
        SubChains = new List<SubChain>();
    }

    // Adding blocks to Input Chain
    #region Input Chain (griding)

    /// <summary>
    /// Adds a block to the input chain and rebuilds the damage chain.
    /// </summary>
    /// <param name="block">The block to add.</param>
    public void AddInput(IBlock block)
    {
        inputChain.Add(block);
        BuildDamageChain();
    }

    /// <summary>
    /// Gets the index of the block in the input chain.
    /// </summary>
    /// <param name="block">The block to search for.</param>
    /// <returns>The index of the block, if it exists in the input chain. -1 otherwise.</returns>
    public int GetInputIndex(IBlock block)
    {
        return inputChain.IndexOf(block);
    }

    /// <summary>
    /// Changes the input chain at the position of a block to another block without destroying the input chain.
    /// </summary>
    /// <param name="remove">The block to remove.</param>
    /// <param name="insert">The block to insert instead.</param>
    public void ChangeInput(IBlock remove, IBlock insert)
    {
        inputChain[inputChain.IndexOf(remove)] = insert;
        BuildDamageChain();
    }

    /// <summary>
    /// Swaps the last two blocks of the input chain with eachother.
    /// </summary>
    public void SwapLastInput()
    {
        inputChain.Swap(inputChain.Count - 1, inputChain.Count - 2);
        BuildDamageChain();
    }

    /// <summary>
    /// Gets the last element (or second last with an offset of 1) in the input chain.
    /// </summary>
    /// <param name="offset">The offset of the first block.</param>
    /// <returns>Block in the input chain.</returns>
    public IBlock LastInput(int offset = 0)
    {
        return inputChain.ReversedIndex(offset);
    }

    /// <summary>
    /// Gets the first element in the input chain.
    /// </summary>
    /// <returns>Block in the input chain.</returns>
    public IBlock FirstInput()
    {
        return inputChain[0];
    }

    /// <summary>
    /// Checks whether a block is contained in the input chain.
    /// </summary>
    /// <param name="block">The block to check for.</param>
    /// <returns>True, if the block exists in the input chain.</returns>
    public bool ContainsInput(IBlock block)
    {
        return inputChain.Contains(block);
    }

    /// <summary>
    /// Removes the last block of the input chain.
    /// </summary>
    public void RemoveLastInput()
    {
        inputChain.RemoveAt(inputChain.Count - 1);
        BuildDamageChain();
    }

    /// <summary>
    /// Gets the length of the input chain.
    /// </summary>
    /// <returns>The length of input chain.</returns>
    public int InputLength()
    {
        return inputChain.Count;
    }

    /// <summary>
    /// Gets the block of the input chain at a certain index.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns>The block at that index.</returns>
    public IBlock InputAt(int index)
    {
        return inputChain[index];
    }

    #endregion

    // Accessing the damage chain
    #region Damage Chain

    /// <summary>
    /// Gets the length of the damage chain.
    /// </summary>
    /// <returns>The length of the damage chain.</returns>
    public int DamageLength()
    {
        return damageChain.Count;
    }

    #endregion

    /// <summary>
    /// Clears the input and damage chain.
    /// </summary>
    public void Clear()
    {
        damageChain.Clear();
        inputChain.Clear();
        SubChains.Clear();
    }

    /// <summary>
    /// Removes the lowest time index from the list. Usually the lowest time index contains the actual blocks, that were mined.
    /// </summary>
    /// <returns>the block, that were on the board when the chain was mined</returns>
    public List<DamageChainElement> RemoveLowestTimeIndex()
    {
        // Min throws on an empty chain, so only call this while elements remain.
        int lowestIndex = damageChain.Min(p => p.TimeIndex);
        var result = damageChain.Where(p => p.TimeIndex == lowestIndex).ToList();

        damageChain.RemoveAll(p => p.TimeIndex == lowestIndex);
        return result;
    }

    /// <summary>
    /// Rebuilds the damage chain.
    /// </summary>
    public void Refresh()
    {
        BuildDamageChain();
    }

    /// <summary>
    /// Builds the damage chain. Searches for all items within the input chain and incorporates their affected blocks.
    /// </summary>
    void BuildDamageChain()
    {
        // Flips from the last build are undone first, because the checks below apply them again
        // from scratch.
        foreach (var item in damageChain)
        {
            if (item.BlockToDestroy != null && item.BlockToDestroy.IsItem)
            {
                ((BaseItemBlock)item.BlockToDestroy).ResetDirection();
            }
        }

        // Each input block takes the next time index, and item hits take the index of the block
        // that fired them, so all destruction happens in swipe order.
        int timeIndex = 0;
        damageChain.Clear();
        SubChains.Clear();

        List<IBlock> allBlocks = new List<IBlock>();
        SubChain inputChain = new SubChain();
        SubChains.Add(inputChain);
        inputChain.ChainType = SubChain.EChainType.Input;

        // create input
        for (int i = 0; i < this.inputChain.Count; i++)
        {
            IBlock inputBlock = this.inputChain[i];

            DamageChainElement element = new DamageChainElement();
            element.BlockToDestroy = inputBlock;
            element.Position = inputBlock.GridCell;
            element.TimeIndex = timeIndex;

            inputChain.Blocks.Add(element);
            allBlocks.Add(inputBlock);

            timeIndex++;

            // An item hitting another item that is also in the swipe may turn it before its own
            // range is worked out.
            if (inputBlock.IsItem)
            {
                BaseItemBlock itemBlock = (BaseItemBlock)inputBlock;
                List<DamageChainElement> affectedBlocks = itemBlock.FindAffectedBlocks();
                foreach (var item in affectedBlocks)
                {
                    if (item.BlockToDestroy != null &&
                        item.BlockToDestroy != itemBlock &&
                        item.BlockToDestroy.IsItem &&
                        this.inputChain.Contains(item.BlockToDestroy))
                    {
                        ((BaseItemBlock)item.BlockToDestroy).CheckDirectionChange(itemBlock);
                    }
                }
            }
        }

        // Build rest of the chain recursively
        SearchForSubChains(inputChain, allBlocks);

        // Construct damage chain by adding all sub chains together in an orderly fashion
        foreach (var subChain in SubChains)
        {
            damageChain.AddRange(subChain.Blocks);
        }
    }

    /// <summary>
    /// Depth first: each item found opens its own sub-chain, and allBlocks keeps any block from
    /// being listed twice, which also ends the recursion.
    /// </summary>
    void SearchForSubChains(SubChain source, List<IBlock> allBlocks)
    {
        for (int i = 0; i < source.Blocks.Count; i++)
        {
            if (source.Blocks[i].BlockToDestroy != null && source.Blocks[i].BlockToDestroy.IsItem)
            {
                BaseItemBlock block = (BaseItemBlock)source.Blocks[i].BlockToDestroy;

                if (source.SourceBlock != null)
                {
                    block.CheckDirectionChange(source.SourceBlock);
                }

                SubChain newChain = new SubChain();
                SubChains.Add(newChain);
                newChain.ChainType = SubChain.EChainType.Item;
                newChain.SourceBlock = block;

                List<DamageChainElement> affectedBlocks = block.FindAffectedBlocks();

                foreach (var item in affectedBlocks)
                {
                    // Null empty-cell entries pass only until one null is in allBlocks; after that
                    // all empty cells are skipped.
                    if (!allBlocks.Contains(item.BlockToDestroy))
                    {
                        item.TimeIndex = source.Blocks[i].TimeIndex;
                        newChain.Blocks.Add(item);
                        allBlocks.Add(item.BlockToDestroy);
                    }
                }

                if (newChain.Blocks.Count > 0)
                {
                    SearchForSubChains(newChain, allBlocks);
                }
            }
        }
    }

    public float CalculateDamage()
    {
        float damage = 0;

        foreach (var item in SubChains)
        {
            damage += item.CalculateDamage();
        }

        // Rounded to a whole number only after every sub-chain has been summed.
        return Mathf.Round(damage);
    }

    /// <summary>
    /// Empty-cell entries are left out.
    /// </summary>
    public List<IBlock> GetDamageList()
    {
        List<IBlock> blocks = new List<IBlock>();

        foreach (var item in damageChain)
        {
            if (item.BlockToDestroy != null)
            {
                blocks.Add(item.BlockToDestroy);
            }
        }

        return blocks;
    }
}
