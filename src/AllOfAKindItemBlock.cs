/*
 * An item block that, once linked to one resource block, collects every block of that resource's
 * type lying within a configurable range around itself. AllowConnection and IsBlockHighlighted
 * only admit links while a charge remains. AddedBlock and RemovedBlock spend and restore the
 * single charge, record the linked type as TargetType and repaint the icon. FindAffectedBlocks
 * then reads TargetType and the active item config's EffectArea. It keeps board blocks of that
 * type whose offset lands in rangeFields at or below the matching ring, up to EffectArea blocks.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Block based on BaseItemBlock to provide functionality of a all of a kind item
/// </summary>
public class AllOfAKindItemBlock : BaseItemBlock
{
    public AllOfAKindItemBlock( BaseGrid parent, Point2 gridCell, int health = 1, bool skipFallingAnimation = false )
        : base( parent, gridCell, EBlockType.AllOfAKindItem, EIcon.AllOfAKindItem_5, health, skipFallingAnimation )
    {
        // Maps the config's EffectArea value to the highest ring of rangeFields that counts, e.g.
        // 33 gives ring 2. Any other EffectArea value makes the lookup in FindAffectedBlocks throw
        // KeyNotFoundException.
        rangeIndexes = new Dictionary<int, int>() 
										{
												{ 21, 1 },
												{ 33, 2 },
												{ 45, 3 },
												{ 57, 4 },
												{ 69, 5 }
										};

        // 9x9 ring map centred on this block; a cell's number is the smallest range that reaches
        // it, and 0 is never reached. Rings are cumulative, so range 2 covers every 1 and 2 cell.
        // The table is symmetric, so swapping axes gives the same result.
        rangeFields = new int[,]
										{
										{ 0, 0, 5, 4, 4, 4, 5, 0, 0},
                                        { 0, 5, 3, 2, 2, 2, 3, 5, 0},
                                        { 5, 3, 3, 1, 1, 1, 3, 3, 5},
                                        { 4, 2, 1, 1, 1, 1, 1, 2, 4},
                                        { 4, 2, 1, 1, 1, 1, 1, 2, 4},
                                        { 4, 2, 1, 1, 1, 1, 1, 2, 4},
                                        { 5, 3, 3, 1, 1, 1, 3, 3, 5},
                                        { 0, 5, 3, 2, 2, 2, 3, 5, 0},
                                        { 0, 0, 5, 4, 4, 4, 5, 0, 0}
										};

        // Minerals serves as the "nothing linked yet" target, and RemovedBlock falls back to it
        // when the list empties.
        ActivationBlockType = EBlockType.Minerals;
        TargetType = EBlockType.Minerals;
        Charges = 1;
        ConnectedBlockTypes = new List<EBlockType>();
    }

    public List<EBlockType> ConnectedBlockTypes
    {
        get;
        private set;
    }

    public int Charges
    {
        get;
        private set;
    }
    EBlockType TargetType;

    private Dictionary<int, int> rangeIndexes;
    private readonly int[,] rangeFields;

    public override bool AllowConnection( IBlock other )
    {
        // A link is allowed only while a charge is left, and only to a non-item resource or to
        // another all-of-a-kind item.
        return ( Charges > 0 && !other.IsItem && other.IsResource ) || ( Charges > 0 && other.BlockType == EBlockType.AllOfAKindItem );
    }

    public override bool IsBlockHighlighted( IBlock block )
    {
        // While charged, the 3x3 neighbourhood and every block of the current target type light
        // up. After the charge is spent, nothing is highlighted.
        return Charges > 0 ? ( Mathf.Abs( block.GridCell.X - GridCell.X ) <= 1 && Mathf.Abs( block.GridCell.Y - GridCell.Y ) <= 1 ) || block.BlockType == TargetType : false;
    }

    public override void AddedBlock( IBlock block )
    {
        // Minerals blocks, items and blocks passing AllowSwap do not use the charge.
        if ( !AllowSwap( block ) && block.BlockType != ActivationBlockType && !block.IsItem )
        {
            Charges--;
            ConnectedBlockTypes.Add( block.BlockType );
            TargetType = block.BlockType;
            UpdateIcon();
        }
    }

    public override void RemovedBlock( IBlock block )
    {
        if ( !AllowSwap( block ) && block.BlockType != ActivationBlockType && !block.IsItem )
        {
            Charges++;
            ConnectedBlockTypes.Remove( block.BlockType );
            // Falls back to the last type still in the list, e.g. removing Gold from [Water, Gold]
            // targets Water again.
            TargetType = ConnectedBlockTypes.Count == 0 ? EBlockType.Minerals : ConnectedBlockTypes[ConnectedBlockTypes.Count - 1];
            UpdateIcon();
        }
    }

    public override List<DamageChainElement> FindAffectedBlocks()
    {
        var list = new List<DamageChainElement>();
        var itemConfig = ItemConfigManager.Instance.GetActiveConfig( BlockType );
        var blocksToProcess = new List<IBlock>();

        // With no block of the target type on the board, the loop has nothing to visit and an
        // empty list is returned.
        if ( Parent.BlockTypesOnBoard.ContainsKey( TargetType ) )
        {
            blocksToProcess = Parent.BlockTypesOnBoard[TargetType];
        }

        int effectArea = rangeIndexes[itemConfig.EffectArea];
        // Cell (4,4) of the 9x9 table, where this block itself sits.
        var center = new Point2( rangeFields.GetLength( 0 ) / 2, rangeFields.GetLength( 1 ) / 2 );
        // Caps the number of collected blocks at the EffectArea value itself; the loop breaks once
        // that many are added.
        int modifiedCount = itemConfig.EffectArea;
        for ( int i = 0; i < blocksToProcess.Count; i++ )
        {
            var block = blocksToProcess[i];
            // Example: item at (3,3), block at (5,2) gives offset (2,-1), index (6,3), table value
            // 1, so it is hit at any range.
            var columnDiff = block.GridCell - GridCell;
            Point2 finalDiff = center + columnDiff;

            if ( finalDiff.X >= 0
                && finalDiff.X < rangeFields.GetLength( 0 )
                && finalDiff.Y >= 0
                && finalDiff.Y < rangeFields.GetLength( 1 )
                && rangeFields.At( finalDiff ) != 0
                && rangeFields.At( finalDiff ) <= effectArea
                && !block.IsInvincible
                && !list.Exists( ( p ) => p.BlockToDestroy == block ) )
            {
                // Each hit is recorded with this item as its destroyer, at the block's current
                // cell.
                var elem = new DamageChainElement()
                {
                    BlockToDestroy = block,
                    DestroyedBy = this,
                    Position = block.GridCell,
                };
                modifiedCount--; // hier damit es auch das all of a kind item treffen kann
                list.Add( elem );
                if ( modifiedCount <= 0 ) break;
            }
        }
        return list;
    }

    private void UpdateIcon()
    {
        // Resource types and their paired item types share an icon variant. Any type not listed
        // keeps the current icon.
        switch ( TargetType )
        {
            case EBlockType.Water:
            case EBlockType.VerticalItem:
                IconType = EIcon.AllOfAKindItem_3;
                break;
            case EBlockType.Gold:
            case EBlockType.HorizontalItem:
                IconType = EIcon.AllOfAKindItem_1;
                break;
            case EBlockType.Crystal:
            case EBlockType.CircleItem:
                IconType = EIcon.AllOfAKindItem_4;
                break;
            case EBlockType.Deuterium:
            case EBlockType.ConnectorItem:
                IconType = EIcon.AllOfAKindItem_2;
                break;
            case EBlockType.Minerals:
            case EBlockType.AllOfAKindItem:
                IconType = EIcon.AllOfAKindItem_5;
                break;
        }
    }
}
