using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ConnectorItemBlock : BaseItemBlock {

	/// <summary>
	/// Only the chain's first connector spends charges; children start at 0 and hand theirs back to
	/// it.
	/// </summary>
	private int Charges;

	private bool IsOriginalConnector;

	/// <summary>
	/// Every connector spawned from one original shares this list, and index 0 is always the
	/// original, which holds the live activation type and charges.
	/// </summary>
	private List<ConnectorItemBlock> ConnectorChain;

	private IBlock LinkedBlock;


	public ConnectorItemBlock( BaseGrid parent, Point2 gridCell, int health = 1, bool skipFallingAnimation = false )
		: base( parent, gridCell, EBlockType.ConnectorItem, EIcon.ConnectorItem_2_1, health, skipFallingAnimation) {

		var currentConfig = ItemConfigManager.Instance.GetActiveConfig( BlockType );

		Charges = currentConfig.EffectArea;

		IsOriginalConnector = true;
		ConnectorChain = new List<ConnectorItemBlock>() { this };

		SetConnectorType( EBlockType.Deuterium );
	}

	public override bool AllowConnection( IBlock other ) {
		// Any resource may link while charges remain, which is how the chain crosses colours.
		return other.BlockType == ConnectorChain[ 0 ].ActivationBlockType ||
			( ( other.IsItem && ( (BaseItemBlock) other ).ActivationBlockType == ConnectorChain[ 0 ].ActivationBlockType ) ||
			( ConnectorChain[ 0 ].Charges > 0 && other.IsResource ) );
	}

	public override bool AllowSwap( IBlock other ) {
		// A spawned child connector may not be swapped with another connector; only the original
		// can.
		if ( other.BlockType == EBlockType.ConnectorItem && !IsOriginalConnector ) {
			return false;
		}

		return ( other != this && ConnectorChain[ 0 ].Charges > 0 && ( other.BlockType == ConnectorChain[ 0 ].ActivationBlockType || other.IsItem ) )
			? Parent.DamageChain.GetInputIndex( other ) >= OriginalComboIndex
			: false;
	}

	public override bool IsBlockHighlighted( IBlock block ) {
		return ( IsNeighbor( block ) && ConnectorChain[ 0 ].Charges > 0 && block.IsResource ) ||
			block.BlockType == ConnectorChain[ 0 ].ActivationBlockType;
	}

	public override void RemoveFromCombo( bool comboSuccessful ) {
		base.RemoveFromCombo( comboSuccessful );

		// A child connector sits where a resource was; a failed combo puts a block of that type
		// back in its cell.
		if ( !IsOriginalConnector && !comboSuccessful ) {
			//We are not the original connector, so we restore the block of our activation type in our place
			Parent.SpawnBlock( GridCell, ActivationBlockType, 1, null, true );
		}
	}


	public override void RemovedBlock( IBlock block ) {
		base.RemovedBlock( block );

		if ( block == this ) {
			//We were completed, so we need to rewire the connector chain according to our own connection count
			var index = ConnectorChain.IndexOf( this );

			// With only the original and at most one child, the chain falls back to Deuterium;
			// otherwise it takes the colour of the connector before this one.
			if ( ConnectorChain.Count <= 2 ) {
				ConnectorChain[ 0 ].ActivationBlockType = EBlockType.Deuterium;
			} else {
				ConnectorChain[ 0 ].ActivationBlockType = ConnectorChain[ index - 1 ].ActivationBlockType;
			}

			if ( !IsOriginalConnector ) {
				// A removed child returns its charge to the original and leaves the shared chain.
				ConnectorChain[ 0 ].Charges++;

				ConnectorChain.Remove( this );
			}
		} else if ( LinkedBlock == block ) {
			//Our pardner was removed from the combo, so we need to deactivate it and wait for another pardner to kick in.
			if ( ConnectorChain.Count <= 1 ) {
				//The original connector has been removed as the second block and therefore has to deactivate itself
				ConnectorChain[ 0 ].ActivationBlockType = EBlockType.Deuterium;
			} else {
				ConnectorChain[ 0 ].ActivationBlockType = ActivationBlockType;
			}

			if ( !IsOriginalConnector ) {
				ConnectorChain[ 0 ].Charges++;
			}
		}
	}

	public override void AddedBlock( IBlock block ) {
		// Only a non-item resource of a new colour consumes a charge; blocks of the current colour
		// just extend the chain.
		if ( !block.IsItem && block.BlockType != ConnectorChain[ 0 ].ActivationBlockType && ConnectorChain[ 0 ].Charges > 0 ) {
			//We got a partner, so we decrement our Charges
			ConnectorChain[ 0 ].Charges--;

			//We set our current activation type to the type of our partner
			ConnectorChain[ 0 ].ActivationBlockType = block.BlockType;
			LinkedBlock = block;

			// Example: with 2 charges, the first partner leaves 1, so a child connector replaces
			// that resource and becomes the new link.
			if ( ConnectorChain[ 0 ].Charges > 0 ) {
				//We still have charges left, so we need to spawn an additional connector which will be wired to the second connector chain index
				var child = Parent.SpawnBlock( block.GridCell, EBlockType.ConnectorItem, 1, null, true ) as ConnectorItemBlock;
				child.IsOriginalConnector = false;
				child.Charges = 0;
				child.ConnectorChain = ConnectorChain[ 0 ].ConnectorChain;
				child.ConnectorChain.Add( child );
				// Must come after the child joins the shared chain, since the icon name reads the
				// original's charge count.
				child.SetConnectorType( block.BlockType );
				child.AddToCombo();
				child.FreezeInPlace = false;

				LinkedBlock = child;
			}
		}
	}

	public override List<DamageChainElement> FindAffectedBlocks() {
		var result = new List<DamageChainElement>();

		return result;
	}

	public void SetConnectorType( EBlockType type ) {
		ActivationBlockType = type;

		var baseIconName = String.Empty;

		switch ( type ) {
			case EBlockType.Gold: {
					baseIconName = "ConnectorItem_1_";
					break;
				}
			case EBlockType.Deuterium: {
					baseIconName = "ConnectorItem_2_";
					break;
				}
			case EBlockType.Water: {
					baseIconName = "ConnectorItem_3_";
					break;
				}
			case EBlockType.Crystal: {
					baseIconName = "ConnectorItem_4_";
					break;
				}
			case EBlockType.Minerals: {
					baseIconName = "ConnectorItem_5_";
					break;
				}
		}

		baseIconName += ConnectorChain[ 0 ].Charges;

		// The icon name joins the colour prefix and the original's remaining charges; it must
		// match an EIcon member or Enum.Parse throws, and a type outside the switch leaves only
		// the digits.
		IconType = (EIcon) Enum.Parse( typeof( EIcon ), baseIconName );
	}
}
