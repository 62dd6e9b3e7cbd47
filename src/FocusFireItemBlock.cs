/*
 * Item block that reuses the default item type and icon and returns an empty list from
 * FindAffectedBlocks, so it adds nothing to a damage chain.
 */
using System.Collections.Generic;
using UnityEngine;

public class FocusFireItemBlock : BaseItemBlock {
	public FocusFireItemBlock( BaseGrid parent, Point2 gridCell, int health = 1, bool skipFallingAnimation = false )
		: base( parent, gridCell, EBlockType.DefaultItem, EIcon.DefaultItem, health, skipFallingAnimation) {

	}

	public override List<DamageChainElement> FindAffectedBlocks() {
		var result = new List<DamageChainElement>();

		return result;
	}
}
