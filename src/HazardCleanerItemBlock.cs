/*
 * Powerup item that targets hazards and activated vulcanos near its cell. FindAffectedBlocks scans
 * a 5 by 5 area without its corners and lists hazards with damage 1000 and activated vulcanos with
 * Damage left unset. Activate pulls every vulcano out of the current chain, deactivates it and
 * shows an effect. It then destroys or clears what is left of the chain.
 */
using System.Collections.Generic;
using UnityEngine;

public class HazardCleanerItemBlock : BaseItemBlock {
	public HazardCleanerItemBlock( BaseGrid parent, Point2 gridCell, int health = 1, bool skipFallingAnimation = false )
		: base( parent, gridCell, EBlockType.HazardCleanerItem, EIcon.DefaultItem, health, skipFallingAnimation) {

		IsPowerup = true;
	}

	public override bool IsBlockHighlighted( IBlock block ) {
		return block.BlockType == ActivationBlockType;
	}

	public override List<DamageChainElement> FindAffectedBlocks() {
		var result = new List<DamageChainElement>();

		var radius = 2;

		for ( var rawY = -radius; rawY <= radius; rawY++ ) {
			for ( var rawX = -radius; rawX <= radius; rawX++ ) {
				// Only the four corners reach |x|+|y| = 4, so 21 of the 25 offsets are checked.
				if ( Mathf.Abs( rawX ) + Mathf.Abs( rawY ) != ( radius * 2 ) ) {
					var point = new Point2( GridCell.X + rawX, GridCell.Y + rawY );
					// Offsets that fall off the grid are skipped.
					if ( point.X >= 0 && point.Y >= 0 && point.X < BaseGrid.Instance.Width && point.Y < BaseGrid.Instance.Height ) {

						var block = BaseGrid.Instance.Data.At( point );

						if ( block != null && block.IsHazard ) {
							var element = new DamageChainElement() {
								BlockToDestroy = block,
								DestroyedBy = this,
								Position = point,
								Damage = 1000
							};
							result.Add( element );
						} else if ( block != null && block.BlockType == EBlockType.Vulcano && ( block as VulcanoBlock ).IsAcivated ) {
							var element = new DamageChainElement() {
								BlockToDestroy = block,
								DestroyedBy = this,
								Position = point
							};
							result.Add( element );
						}
					}
				}
			}
		}

		return result;
	}

	public override void Activate() {

		SFXManager.Instance.PlaySound( SFXManager.Instance.PowerupHazardCleanerSFX, 1f );

		var currentChain = BaseGrid.Instance.DamageChain.GetDamageList();
		// FindAll returns a separate list, so removing entries from currentChain inside the loop
		// does not disturb the iteration.
		var vulcanos = currentChain.FindAll( p => p.BlockType == EBlockType.Vulcano );

		foreach ( var vulcano in vulcanos ) {
			currentChain.Remove( vulcano );
			( vulcano as VulcanoBlock ).Deactivate();

			var element = new DamageChainElement() {
				BlockToDestroy = vulcano,
				DestroyedBy = this,
				Position = vulcano.GridCell
			};

			BaseGrid.Instance.EffectHelper.CreateEffectForDamageElement( element );
		}


		// With more than one block left, the item moves onto the second block's cell before the
		// chain is destroyed; otherwise the chain is only cleared.
		if ( currentChain.Count > 1 ) {
			SetGridCell( currentChain[ 1 ].GridCell );
			BaseGrid.Instance.DestroyCurrentChain( false );
		} else {
			BaseGrid.Instance.ClearCurrentChain();
		}

		base.Activate();
	}
}
