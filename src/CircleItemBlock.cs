/*
 * Item activated by crystal blocks that damages an area around itself, sized by the active
 * config's EffectArea. Odd levels give a full square and even levels give a diamond.
 * FindAffectedBlocks clamps the area to the grid and lists empty cells and blocks, each block
 * once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CircleItemBlock : BaseItemBlock {

	/// <summary>
	/// EffectArea values are looked up here by index, and that index picks both the radius and the
	/// shape.
	/// </summary>
	private readonly int[] effectLevels = new int[] { 5, 9, 13, 25 };

	public CircleItemBlock( BaseGrid parent, Point2 gridCell, int health = 1, bool skipFallingAnimation = false )
		: base( parent, gridCell, EBlockType.CircleItem, EIcon.CircleItem, health, skipFallingAnimation) {
		ActivationBlockType = EBlockType.Crystal;
	}

	public override List<DamageChainElement> FindAffectedBlocks() {
		var result = new List<DamageChainElement>();

		var currentConfig = ItemConfigManager.Instance.GetActiveConfig( BlockType );

		var level = System.Array.IndexOf( effectLevels, currentConfig.EffectArea );

		// Level 0 gives radius 1, level 1 gives 1, level 2 gives 2, and level 3 gives 2; a value
		// not in the table gives level -1, radius 0, and a square that covers only the item's own
		// cell.
		var explosionRadius = ( level + 2 ) / 2;

		var start = new Vector2();
		start.x = Mathf.Max( GridCell.X - explosionRadius, 0 );
		start.y = Mathf.Max( GridCell.Y - explosionRadius, 0 );

		var end = new Vector2();
		end.x = Mathf.Min( GridCell.X + explosionRadius, Parent.Width - 1 );
		end.y = Mathf.Min( GridCell.Y + explosionRadius, Parent.Height - 1 );

		for ( var x = (int) start.x; x <= (int) end.x; x++ ) {
			for ( var y = (int) start.y; y <= (int) end.y; y++ ) {
				//odd level - full square including corners
				//even level - diamond shape without corners
				var isValidPosition = true;
				// Example: at level 2 with radius 2, the corner offset (+2,+2) has distance 4 and
				// is skipped, while (+1,+1) has distance 2 and is kept.
				if ( level % 2 == 0 ) {
					var distance = Math.Abs( x - GridCell.X ) + Math.Abs( y - GridCell.Y );
					isValidPosition = distance <= explosionRadius;
				}

				var block = Parent.Data[ x, y ];
				if ( isValidPosition ) {
					// Empty cells are listed too, with a null block and their own position.
					if ( block == null ) {
						var nullElement = new DamageChainElement {
							BlockToDestroy = null,
							DestroyedBy = this,
							Position = new Point2( x, y )
						};

						result.Add( nullElement );
					} else {
						// A block is listed at most once, using its own grid cell as the position.
						if ( !result.Exists( p => p.BlockToDestroy == block ) ) {
							var element = new DamageChainElement {
								BlockToDestroy = block,
								DestroyedBy = this,
								Position = block.GridCell
							};

							result.Add( element );
						}
					}
				}
			}
		}

		return result;
	}
}
