/*
 * Picks and places the visual effect for one destroyed board cell, based on what destroyed it.
 * Cells with no destroyer get the effect for their own block type. Cross, vertical and horizontal
 * items get special handling, and any other destroyer gets its own type's effect. Every effect
 * goes into the top container at the cell's world position through EffectManager.AddEffect. Line
 * and cross-side effects are then rotated to match the item.
 */
using UnityEngine;
using UnityEngine.UI;

public class EffectHelper
{
    private EffectManager effectManager;

    public EffectHelper(EffectManager effectManager)
    {
        this.effectManager = effectManager;
    }

    public void CreateEffectForDamageElement(DamageChainElement e)
    {
        SpriteSheetAni effect = null;
        GameObject instance = null;

        if (e.DestroyedBy == null)
        {
            // Not destroyed with item
            effect = this.effectManager.GetEffectByBlockType(e.BlockToDestroy.BlockType);
            instance = this.effectManager.AddEffect(effect, true, BaseGrid.Instance.Cells.At(e.Position).position);
        }
        else
        {
            // Only the cell the cross item occupies gets the centre effect. Every other cell the
            // cross hits falls to the next branch and gets the side effect.
            if (e.DestroyedBy.BlockType == EBlockType.CrossItem && e.Position == e.DestroyedBy.GridCell)
            {
                // It's the center of the cross
                effect = this.effectManager.GetEffectByBlockType(e.DestroyedBy.BlockType);
                instance = this.effectManager.AddEffect(effect, true, BaseGrid.Instance.Cells.At(e.Position).position);
            }
            else if (e.DestroyedBy.BlockType == EBlockType.CrossItem)
            {
                // It's not the center of the cross
                instance = this.effectManager.AddEffect(this.effectManager.PowerupCrossSide, true, BaseGrid.Instance.Cells.At(e.Position).position);

                // Normalizing the offset from the cross centre gives a unit axis, e.g. (1,0) gives
                // 180 degrees, (-1,0) 0 and (0,1) 90, so the side sprite points away from the centre.
                var direction = ((Vector2)(e.Position - e.DestroyedBy.GridCell)).normalized;
                var eulerAngle = new Vector3(0, 0, Mathf.Max(direction.x, 0) * 180 + direction.y * 90);
                instance.transform.rotation = Quaternion.Euler(eulerAngle);
            }
            else if (e.DestroyedBy.BlockType == EBlockType.VerticalItem)
            {
                // It's a vertical powerup

                var item = (VerticalItemBlock)e.DestroyedBy;
                effect = this.effectManager.GetEffectByBlockType(e.DestroyedBy.BlockType);
                instance = this.effectManager.AddEffect(effect, true, BaseGrid.Instance.Cells.At(e.Position).position);

                // A vertical item facing vertically leaves the sprite unrotated; facing any other
                // way turns it 90 degrees.
                var eulerAngle = new Vector3(0, 0, item.CurrentDirection == EItemDirection.Vertical ? 0 : 90);
                instance.transform.rotation = Quaternion.Euler(eulerAngle);
            }
            else if (e.DestroyedBy.BlockType == EBlockType.HorizontalItem)
            {
                // It's a horizontal powerup
                var item = (HorizontalItemBlock)e.DestroyedBy;
                effect = this.effectManager.GetEffectByBlockType(e.DestroyedBy.BlockType);
                instance = this.effectManager.AddEffect(effect, true, BaseGrid.Instance.Cells.At(e.Position).position);

                // This mirrors the vertical case: the horizontal item's sprite is turned 90
                // degrees only when the item faces vertically.
                var eulerAngle = new Vector3(0, 0, item.CurrentDirection == EItemDirection.Vertical ? 90 : 0);
                instance.transform.rotation = Quaternion.Euler(eulerAngle);
            }
            else
            {
                // Other destroyers get the effect mapped to their own type, which is
                // BlockExplosion for any type GetEffectByBlockType does not list.
                effect = this.effectManager.GetEffectByBlockType(e.DestroyedBy.BlockType);
                instance = this.effectManager.AddEffect(effect, true, BaseGrid.Instance.Cells.At(e.Position).position);
            }
        }
    }
}
