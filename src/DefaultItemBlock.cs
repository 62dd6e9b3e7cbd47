/*
 * Plain item block of the default type and icon that sets no activation type itself and returns an
 * empty list from FindAffectedBlocks.
 */
using System.Collections.Generic;
using UnityEngine;

public class DefaultItemBlock : BaseItemBlock {

	public DefaultItemBlock( BaseGrid parent, Point2 gridCell, int health = 1, bool skipFallingAnimation = false )
		: base( parent, gridCell, EBlockType.DefaultItem, EIcon.DefaultItem, health, skipFallingAnimation) {


	}

	public override List<DamageChainElement> FindAffectedBlocks() {
		var result = new List<DamageChainElement>();

		return result;
	}
}
