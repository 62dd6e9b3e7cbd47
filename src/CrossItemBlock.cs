/*
 * Powerup item that clears the whole column and row through its cell. FindAffectedBlocks lists
 * empty cells and non-invincible blocks along both lines, each block once. Activate plays a sound,
 * destroys the grid's current chain, damages the asteroid by an amount built from unlocked item
 * bonuses, spawns an effect and finally marks the item as activated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CrossItemBlock : BaseItemBlock {
	public CrossItemBlock( BaseGrid parent, Point2 gridCell, int health = 1, bool skipFallingAnimation = false )
		: base( parent, gridCell, EBlockType.CrossItem, EIcon.VerticalItem_V, health, skipFallingAnimation) {
		IsPowerup = true;
	}

	/// <summary>
	/// Highlights only blocks whose type matches this item's activation type.
	/// </summary>
	public override bool IsBlockHighlighted( IBlock block ) {
		return block.BlockType == ActivationBlockType;
	}

	public override List<DamageChainElement> FindAffectedBlocks() {
		var result = new List<DamageChainElement>();

		// Radius is the longer grid side, so each pass covers its whole line; start and end are
		// computed from Y for the column pass, then from X for the row pass.
		var radius = Mathf.Max( BaseGrid.Instance.Width, BaseGrid.Instance.Height );

		var start = Mathf.Max( GridCell.Y - radius, 0 );
		var end = Mathf.Min( GridCell.Y + radius, BaseGrid.Instance.Height - 1 );

			
		for ( var y = start; y <= end; y++ ) {
			var block = BaseGrid.Instance.Data[ GridCell.X, y ];

			if ( block == null ) {
				var element = new DamageChainElement {
					BlockToDestroy = null,
					DestroyedBy = this,
					Position = new Point2( GridCell.X, y )
				};

				result.Add( element );
			} else {
				// Invincible blocks are left out. The item's own cell, where the two passes cross,
				// is listed once because the row pass skips blocks already taken from the column.
				if ( block != null && !block.IsInvincible && !result.Exists( p => p.BlockToDestroy == block ) ) {
					var element = new DamageChainElement {
						BlockToDestroy = block,
						DestroyedBy = this,
						Position = new Point2( GridCell.X, y )
					};

					result.Add( element );
				}
			}
		}

		start = Mathf.Max( GridCell.X - radius, 0 );
		end = Mathf.Min( GridCell.X + radius, BaseGrid.Instance.Width - 1 );
		for ( var x = start; x <= end; x++ ) {
			var block = BaseGrid.Instance.Data[ x, GridCell.Y ];

			if ( block == null ) {
				var element = new DamageChainElement {
					BlockToDestroy = null,
					DestroyedBy = this,
					Position = new Point2( x, GridCell.Y )
				};

				result.Add( element );
			} else {
				if ( block!=null && !block.IsInvincible && !result.Exists( p => p.BlockToDestroy == block ) ) {
					var element = new DamageChainElement {
						BlockToDestroy = block,
						DestroyedBy = this,
						Position = new Point2( x, GridCell.Y )
					};

					result.Add( element );
				}
			}
		}

		return result;
	}

	public override void Activate() {
		SFXManager.Instance.PlaySound( SFXManager.Instance.PowerupCrossSFX, 1f );

		// The chain is destroyed first, then the asteroid is damaged and the effect spawned;
		// base.Activate sets HasBeenActivated last.
		BaseGrid.Instance.DestroyCurrentChain( false );
		BaseGrid.Instance.Asteroid.ReceiveDamage( CalculateDamage() );
		BaseGrid.Instance.Asteroid.SpawnEffectAtRandomLocation();

		base.Activate();
	}

	/// <summary>
	/// Starts at 8 and adds BonusDamage for each active item config whose alternative type is
	/// unlocked. Example: two unlocked items with bonuses 2 and 3 give 13.
	/// </summary>
	private int CalculateDamage() {
		var damage = 8;
		var activeItems = ItemConfigManager.Instance.GetAllActiveItemConfigs();

		foreach ( var item in activeItems ) {
			var itemType = ItemConfigManager.Instance.ChangeToAlternativeType( item.Type );
			if ( UnlockManager.Instance.IsItemUnlocked( itemType ) ) {
				damage += item.BonusDamage;
			}
		}

		return damage;
	}

}
