/*
 * Item block of the default type and icon whose FindAffectedBlocks returns an empty list, so it
 * adds no cells to a damage chain.
 */
using System.Collections.Generic;
using UnityEngine;

public class BombItemBlock : BaseItemBlock {
	public BombItemBlock( BaseGrid parent, Point2 gridCell, int health = 1, bool skipFallingAnimation = false )
		: base( parent, gridCell, EBlockType.DefaultItem, EIcon.DefaultItem, health, skipFallingAnimation) {

	}

	public override List<DamageChainElement> FindAffectedBlocks() {
		var result = new List<DamageChainElement>();

		return result;
	}
}
