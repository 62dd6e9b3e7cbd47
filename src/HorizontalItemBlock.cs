/*
 * Line item activated by gold blocks that damages a stretch of its row or, after a flip, its
 * column. FindAffectedBlocks reads the span from the active config, clamps it to the grid and
 * lists empty cells and blocks, each block once. CheckDirectionChange turns the line when a line
 * item running the same way destroys it. RemoveFromCombo restores the starting direction after a
 * failed combo.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HorizontalItemBlock : BaseItemBlock {

	private EItemDirection originalDirection;
	private EItemDirection currentDirection;

	public HorizontalItemBlock( BaseGrid parent, Point2 gridCell, int health = 1, bool skipFallingAnimation = false )
		: base( parent, gridCell, EBlockType.HorizontalItem, EIcon.HorizontalItem_H, health, skipFallingAnimation) {

		ActivationBlockType = EBlockType.Gold;
		originalDirection = currentDirection = EItemDirection.Horizontal;

	}

	public override bool IsBlockHighlighted( IBlock block ) {
		return block.BlockType == ActivationBlockType;
	}


	public override List<DamageChainElement> FindAffectedBlocks() {
		var result = new List<DamageChainElement>();

		var currentConfig = ItemConfigManager.Instance.GetActiveConfig( BlockType );

		// Cells on each side of the item: an EffectArea of 5 gives 2, and 4 gives 1 because
		// integer division rounds down.
		var levelRadius = ( currentConfig.EffectArea - 1 ) / 2;

		var maxLength = currentDirection == EItemDirection.Vertical ? Parent.Height : Parent.Width;
		var activationIndex = currentDirection == EItemDirection.Vertical ? GridCell.Y : GridCell.X;

		// Example: X=1, radius 2 and width 8 give cells 0 to 3 in a horizontal line.
		var start = Mathf.Max( activationIndex - levelRadius, 0 );
		var end = Mathf.Min( activationIndex + levelRadius, maxLength - 1 );
		for ( var i = start; i <= end; i++ ) {
			var position = currentDirection == EItemDirection.Vertical ? new Point2( GridCell.X, i ) : new Point2( i, GridCell.Y );

			var block = Parent.Data.At( position );
			if ( block == null ) {
				var element = new DamageChainElement {
					BlockToDestroy = null,
					DestroyedBy = this,
					Position = position
				};

				result.Add( element );
			} else {
				if ( !result.Exists( p => p.BlockToDestroy == block ) ) {
					var element = new DamageChainElement {
						BlockToDestroy = block,
						DestroyedBy = this,
						Position = position
					};

					result.Add( element );
				}
			}
		}

		return result;
	}

	public EItemDirection CurrentDirection {
		get { return currentDirection; }
		// Setting the direction also swaps the icon; any other enum value keeps the current icon.
		set {
			currentDirection = value;

			if ( currentDirection == EItemDirection.Horizontal ) {
				IconType = EIcon.HorizontalItem_H;
			} else if ( currentDirection == EItemDirection.Vertical ) {
				IconType = EIcon.HorizontalItem_V;
			}
		}
	}

	public override void CheckDirectionChange( BaseItemBlock destroyer ) {
		base.CheckDirectionChange( destroyer );
		var change = false;

		// A vertical or horizontal item running the same direction as this one triggers a flip;
		// one running across leaves the direction as it is.
		if ( destroyer is VerticalItemBlock && ( destroyer as VerticalItemBlock ).CurrentDirection == CurrentDirection ) {
			change = true;
		}

		if ( destroyer is HorizontalItemBlock && ( destroyer as HorizontalItemBlock ).CurrentDirection == CurrentDirection ) {
			change = true;
		}

		if ( change ) {
			if ( CurrentDirection == EItemDirection.Vertical ) {
				CurrentDirection = EItemDirection.Horizontal;
			} else {
				CurrentDirection = EItemDirection.Vertical;
			}
		}
	}

	public override void ResetDirection() {
		base.ResetDirection();
		CurrentDirection = originalDirection;
	}

	/// <summary>
	/// After a failed combo the direction returns to horizontal, its starting value.
	/// </summary>
	public override void RemoveFromCombo( bool comboSuccessful ) {
		base.RemoveFromCombo( comboSuccessful );
		if ( !comboSuccessful ) {
			ResetDirection();
		}
	}
}
