/*
 * Neutral powerup that recolors resource blocks in the 3 by 3 area around it. Activate takes the
 * type of the block stored at its own cell and spawns that type over each resource in the area. It
 * shows an effect at each such cell, then clears the current chain and plays a sound.
 * FindAffectedBlocks lists the same area's empty cells and resource blocks.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RecolorItemBlock : BaseItemBlock {

	public RecolorItemBlock( BaseGrid parent, Point2 gridCell, int health = 1, bool skipFallingAnimation = false )
		: base( parent, gridCell, EBlockType.RecolorItem, EIcon.DefaultItem, health, skipFallingAnimation) {

		IsNeutral = true;
		IsPowerup = true;
	}

	public override void Activate() {
		
		// The type of the block at this item's own cell is handed to SetSpawnOnDestroy, and the
		// loop then spawns BlockSpawnedOnDestroy.
		var colorType = BaseGrid.Instance.Data[ GridCell.X, GridCell.Y ].BlockType;
		SetSpawnOnDestroy( colorType );

		// The area is clamped to the grid, so an item in a grid corner covers only 2 by 2 cells.
		var minX = Mathf.Max( 0, GridCell.X - 1 );
		var maxX = Mathf.Min( BaseGrid.Instance.Width - 1, GridCell.X + 1 );

		var minY = Mathf.Max( 0, GridCell.Y - 1 );
		var maxY = Mathf.Min( BaseGrid.Instance.Height - 1, GridCell.Y + 1 );

		for ( var y = minY; y <= maxY; y++ ) {
			for ( var x = minX; x <= maxX; x++ ) {
				var block = BaseGrid.Instance.Data[ x, y ];
				if ( block != null && block.IsResource ) {

					var point = new Point2( x, y );
					BaseGrid.Instance.SpawnBlock( point, BlockSpawnedOnDestroy, 1, null, true );
					BaseGrid.Instance.EffectManager.AddEffect( BaseGrid.Instance.EffectManager.PowerupRecolor, true, BaseGrid.Instance.Cells.At( point ).transform.position );
				}
			}
		}

		BaseGrid.Instance.ClearCurrentChain();

		SFXManager.Instance.PlaySound( SFXManager.Instance.PowerupRecolorSFX, 1f );
		
		base.Activate();
	}

	public override List<DamageChainElement> FindAffectedBlocks() {
		var result = new List<DamageChainElement>();

		var minX = Mathf.Max( 0, GridCell.X - 1 );
		var maxX = Mathf.Min( BaseGrid.Instance.Width - 1, GridCell.X + 1 );

		var minY = Mathf.Max( 0, GridCell.Y - 1 );
		var maxY = Mathf.Min( BaseGrid.Instance.Height - 1, GridCell.Y + 1 );

		for ( var y = minY; y <= maxY; y++ ) {
			for ( var x = minX; x <= maxX; x++ ) {
				var block = BaseGrid.Instance.Data[ x, y ];
				// Empty cells are listed with a null block; blocks that are not resources are left
				// out.
				if ( block == null || block.IsResource ) {
					var element = new DamageChainElement {
						BlockToDestroy = block,
						DestroyedBy = this,
						Position = new Point2( x, y )
					};

					result.Add( element );
				}
			}
		}

		return result;
	}
}
