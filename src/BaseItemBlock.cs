/*
 * Shared base for item blocks on the grid: the constructor sets the item flags, and a static list
 * tracks which items are in the current combo. AddToCombo and RemoveFromCombo keep that list up to
 * date. AddToCombo also records the item's input index in the damage chain, which AllowSwap then
 * compares against. Health dropping to zero and destruction both call Activate only while
 * HasBeenActivated is false. Subclasses supply FindAffectedBlocks and may override the empty
 * hooks, while CheckFallThrough lets falling blocks pass frozen items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class BaseItemBlock : BaseBlock {

	/// <summary>
	/// Static, so it is shared by every item instance; it stays null until AddToCombo or
	/// RemoveFromCombo first creates it.
	/// </summary>
	public static List<BaseItemBlock> LastConnectedItems { get; set; }

	protected int OriginalComboIndex { get; set; }

	/// <summary>
	/// Last entry of the static list, or null when the list is null or empty; the combo methods
	/// treat null as the cue to create a new list.
	/// </summary>
	public static BaseItemBlock LastConnectedItem {
		get {
			return LastConnectedItems != null && LastConnectedItems.Count > 0 ? LastConnectedItems[LastConnectedItems.Count - 1] : null;
		}
	}

	public EBlockType ActivationBlockType { get; set; }

	public int ItemLevel { get; protected set; }

	public bool HasBeenActivated { get; protected set; }
	public bool FreezeInPlace;

	public BaseItemBlock( BaseGrid parent, Point2 gridCell, EBlockType blockType, EIcon icon, int health = 1, bool skipFallingAnimation = false )
		: base( parent, gridCell, blockType, icon, skipFallingAnimation) {

		IsItem = true;
		ItemLevel = 0;

		IsMineable = false;
		IsResource = false;

		IsPhysicsAffected = true;
		IsSpawnable = true;
		IsShuffleUneffected = true;

		Health = health;

		Offset = Vector2.zero;

		UpdatePosition();
	}

	

	/// <summary>
	/// Swapping needs a different block that has this item's activation type or is an item itself,
	/// and that block's chain input index must be at or after the one recorded when this item
	/// joined the combo. Example: joined at 3, other at 2, gives false.
	/// </summary>
	public override bool AllowSwap( IBlock other ) {
		return ( other != this && ( other.BlockType == ActivationBlockType || other.IsItem ) )
			? Parent.DamageChain.GetInputIndex( other ) >= OriginalComboIndex
			: false;
	}

	/// <summary>
	/// A null or empty list is replaced by a new one holding this item; otherwise the item is
	/// appended unless it is already present.
	/// </summary>
	public override void AddToCombo() {
		if ( LastConnectedItem == null ) {
			LastConnectedItems = new List<BaseItemBlock> { this };
		} else {
			if ( !LastConnectedItems.Contains( this ) ) {
				LastConnectedItems.Add( this );
			}
		}

		OriginalComboIndex = Parent.DamageChain.GetInputIndex( this );

		base.AddToCombo();
	}

	/// <summary>
	/// A null or empty list is replaced by a new empty one; otherwise this item is taken out before
	/// the base removal runs.
	/// </summary>
	public override void RemoveFromCombo( bool comboSuccessful ) {
		if ( LastConnectedItem == null ) {
			LastConnectedItems = new List<BaseItemBlock>();
		} else {
			LastConnectedItems.Remove( this );
		}

		base.RemoveFromCombo( comboSuccessful );
	}

	public override bool IsHighlighted {
		get {
			// Also highlighted once the chain has at least two inputs and the grid's last combo
			// type equals this item's activation type.
			return base.IsHighlighted || ( Parent.DamageChain.InputLength() >= 2 && ActivationBlockType == BaseGrid.Instance.LastComboType );
		}
	}

	public override void OnDestroy() {
		if ( !HasBeenActivated ) {
			Activate();
		}

        base.OnDestroy();
	}


	public virtual void Activate() {
		HasBeenActivated = true;
	}

	public virtual void AddedBlock( IBlock block ) {

	}

	public virtual void RemovedBlock( IBlock block ) {

	}

	public virtual bool IsBlockHighlighted( IBlock block ) {
		return false;
	}

	public virtual void CheckDirectionChange( BaseItemBlock destroyer ) {
	}

	public virtual void ResetDirection() {
	}

	public abstract List<DamageChainElement> FindAffectedBlocks();

	/// <summary>
	/// A block resting on an item that is frozen in place falls past it, and past other frozen
	/// items, to the lowest empty cell below that no wall shuts off. False when the item is not
	/// frozen or no such cell exists.
	/// </summary>
	public bool CheckFallThrough( out Point2 target ) {
		target = GridCell;
		// An up wall on the item's own cell ends the check at once with the target left unchanged.
		if ( !FreezeInPlace || Parent.HasUpWall( GridCell ) )
			return false;

		var cell = GridCell;
		// Walks down while inside the grid and no down wall blocks the way: empty cells become the
		// target, frozen items are passed over, and any other block stops the walk. Example: item
		// at y=2, empty y=3, frozen item y=4, empty y=5, other block y=6 gives target y=5.
		while ( cell.Y + 1 < Parent.Height && !Parent.HasDownWall( cell ) ) {
			cell.Y += 1;
			var block = Parent.Data[cell.X, cell.Y];
			if ( block == null )
				target = cell;
			else if ( !block.IsItem || !( (BaseItemBlock)block ).FreezeInPlace )
				break;
		}

		// True only if the walk found at least one empty cell.
		return target != GridCell;
	}

	public override void DecreaseHealth( int amount ) {
		base.DecreaseHealth( amount );

		// Reaching zero health activates the item, unless it has already been activated.
		if ( Health <= 0 && !HasBeenActivated ) {
			Activate();
		}
	}

	protected override void PlayDestroySound() {
		SFXManager.Instance.PlaySound( SFXManager.Instance.ItemActivationSFX, 1f );
	}
}
