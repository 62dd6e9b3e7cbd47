/*
 * Defines an item, activated by Water blocks, that hits a straight line through its own cell. The
 * line is vertical at first and can flip to horizontal within a chain. FindAffectedBlocks walks
 * the line, clamped to the grid, and creates one element per position, including empty cells. Each
 * element records this block as DestroyedBy. DamageChain calls CheckDirectionChange when another
 * item triggers this one, and calls ResetDirection before each rebuild. A failed combo also
 * restores the original direction.
 */
using UnityEngine;
using System.Collections.Generic;

public class VerticalItemBlock : BaseItemBlock
{
    private EItemDirection originalDirection;
    private EItemDirection currentDirection;

    public VerticalItemBlock(BaseGrid parent, Point2 gridCell, int health = 1, bool skipFallingAnimation = false) : 
        base(parent, gridCell, EBlockType.VerticalItem, EIcon.VerticalItem_V, health, skipFallingAnimation)
    {
        ActivationBlockType = EBlockType.Water;
        originalDirection = currentDirection = EItemDirection.Vertical;
    }

    public override bool IsBlockHighlighted(IBlock block)
    {
        // Highlights only blocks of the activation type, which is Water.
        return block.BlockType == ActivationBlockType;
    }

    public override List<DamageChainElement> FindAffectedBlocks()
    {
        List<DamageChainElement> elements = new List<DamageChainElement>();

        ItemConfig config = ItemConfigManager.Instance.GetActiveConfig(BlockType);
        // EffectArea is the full length of the line. For example, 5 gives 2 cells on each side,
        // and an even value like 4 rounds down to 1.
        int area = (config.EffectArea - 1) / 2;

        int gridSize = CurrentDirection == EItemDirection.Vertical ? Parent.Height : Parent.Width;
        int centre = CurrentDirection == EItemDirection.Vertical ? GridCell.Y : GridCell.X;

        // Clamps to the grid. For example, centre 1 and area 2 on a grid of height 8 give rows 0
        // to 3.
        int min = Mathf.Max(centre - area, 0);
        int max = Mathf.Min(centre + area, gridSize-1);

        for (int i = min; i <= max; i++)
        {
            Point2 pos = CurrentDirection == EItemDirection.Vertical ? new Point2(GridCell.X, i) : new Point2(i, GridCell.Y);
            IBlock block = Parent.Data.At<IBlock>(pos);

            // Empty cells still produce an element with a null BlockToDestroy, so they add to the
            // SubChain's Blocks count.
            if (block == null)
            {
                DamageChainElement element = new DamageChainElement();
                element.BlockToDestroy = null;
                element.DestroyedBy = this;
                element.Position = pos;
                elements.Add(element);
            }
            else
            {
                // Adds each distinct block only once, even if it is found at more than one
                // position on the line.
                if (!elements.Exists(p => p.BlockToDestroy == block))
                {
                    DamageChainElement element = new DamageChainElement();
                    element.BlockToDestroy = block;
                    element.DestroyedBy = this;
                    element.Position = pos;
                    elements.Add(element);
                }
            }
        }

        return elements;
    }

    public EItemDirection CurrentDirection
    {
        get { return currentDirection; }
        set
        {
            // Setting the direction also swaps the icon. Values other than Horizontal or Vertical
            // leave the icon unchanged.
            currentDirection = value;

            if (currentDirection == EItemDirection.Horizontal)
            {
                IconType = EIcon.VerticalItem_H;
            }
            else if (currentDirection == EItemDirection.Vertical)
            {
                IconType = EIcon.VerticalItem_V;
            }
        }
    }

    public override void CheckDirectionChange(BaseItemBlock destroyer)
    {
        base.CheckDirectionChange(destroyer);

        bool directionChange = false;

        // Flips when the triggering item's line runs the same way as this one. For example, a
        // vertical destroyer turns a vertical item horizontal.
        if (destroyer is VerticalItemBlock && ((VerticalItemBlock)destroyer).CurrentDirection == CurrentDirection)
        {
            directionChange = true;
        }

        if (destroyer is HorizontalItemBlock && ((HorizontalItemBlock)destroyer).CurrentDirection == CurrentDirection)
        {
            directionChange = true;
        }

        if (directionChange)
        {
            if (CurrentDirection == EItemDirection.Vertical)
            {
                CurrentDirection = EItemDirection.Horizontal;
            }
            else
            {
                CurrentDirection = EItemDirection.Vertical;
            }
        }
    }

    public override void ResetDirection()
    {
        base.ResetDirection();
        // Restores the direction set in the constructor, which also resets the icon.
        CurrentDirection = originalDirection;
    }

    public override void RemoveFromCombo(bool comboSuccessful)
    {
        base.RemoveFromCombo(comboSuccessful);

        // Only a failed combo resets the direction here. After a successful one, the flipped
        // direction stays.
        if(!comboSuccessful)
        {
            ResetDirection();
        }
    }
}
