/*
 * Defines a hazard cloud with Green, Orange and Red states. It sets HasNoSprite and draws its own
 * prefab inside the grid cell. The first neighbour destruction in a round turns a non-green cloud
 * back to green, or destroys a cloud that is already green. IncreaseToxicCloudState moves one step
 * up and stops at Red. SetToxicCloudState ignores an unchanged state. Otherwise it clears the
 * cell's child objects and creates the matching prefab, scaled by the canvas scale factor.
 */
using UnityEngine;

public class ToxicCloudBlock : BaseBlock
{
    public EToxicCloudState ToxicCloudState { get; private set; }
    
    public ToxicCloudBlock(BaseGrid parent, Point2 gridCell, int health = 1, bool skipFallingAnimation = false) :
        base(parent, gridCell, EBlockType.ToxicCloud, EIcon.ToxicCloud, skipFallingAnimation)
    {
        IsPhysicsAffected = true;
        IsShuffleUneffected = true;
        HasNoSprite = true;
        Health = health;
        IsHazard = true;

        // The initial state and sprite change are applied only when a parent grid exists, because
        // SetToxicCloudState reads Parent.Cells.
        if (Parent)
        {
            SetToxicCloudState(EToxicCloudState.Green);
            Parent.ChangeSprite(this, null);
        }
    }

    public override bool IsHighlighted
    {
        get { return base.IsHighlighted || IsConnectedToCombo ? true : false; }
    }

    public override void OnNeighbourDestroyed()
    {
        if (!IsInvincibleForThisRound)
        {
            if (ToxicCloudState != EToxicCloudState.Green)
            {
                SetToxicCloudState(EToxicCloudState.Green);
            }
            else
            {
                // A green cloud is removed through the BaseGrid.Instance singleton at its own
                // cell, not through Parent.
                BaseGrid.Instance.DestroyBlock(GridCell, true);
            }


            // Blocks a second reaction in the same round, so one wave cannot both reset a cloud
            // and destroy it.
            IsInvincibleForThisRound = true;
        }

        base.OnNeighbourDestroyed();
    }

    public EToxicCloudState IncreaseToxicCloudState()
    {
        // Steps by the enum's integer value. At Red the current state is returned unchanged.
        if ((int)ToxicCloudState < (int)EToxicCloudState.Red)
        {
            return SetToxicCloudState((EToxicCloudState)(((int)ToxicCloudState) + 1));
        }
        else
        {
            return ToxicCloudState;
        }
    }

    public EToxicCloudState SetToxicCloudState(EToxicCloudState toxicCloudState)
    {
        if (ToxicCloudState != toxicCloudState)
        {
            ToxicCloudState = toxicCloudState;

            // Destroys every child of the cell's transform, including the previous cloud sprite,
            // before adding the new one.
            foreach (Transform t in Parent.Cells[GridCell.X, GridCell.Y])
            {
                GameObject.Destroy(t.gameObject);
            }

            Transform sprite = null;

            switch (ToxicCloudState)
            {
                case EToxicCloudState.Green:
                    sprite = Object.Instantiate(HazardManager.Instance.ToxicCloudGreen, Vector3.zero, Quaternion.identity) as Transform;
                    break;
                case EToxicCloudState.Orange:
                    sprite = Object.Instantiate(HazardManager.Instance.ToxicCloudOrange, Vector3.zero, Quaternion.identity) as Transform;
                    break;
                case EToxicCloudState.Red:
                    sprite = Object.Instantiate(HazardManager.Instance.ToxicCloudRed, Vector3.zero, Quaternion.identity) as Transform;
                    break;
            }

            // The sprite stays null for a state with no case above, which leaves the cell without
            // a cloud image.
            if (sprite != null)
            {
                sprite.SetParent(Parent.Cells[GridCell.X, GridCell.Y]);

                // Multiplies the prefab's local scale by the scaleFactor of the object named
                // Canvas. For example, a scale of 1 with a factor of 2 becomes 2.
                float scale = GameObject.Find("Canvas").GetComponent<Canvas>().scaleFactor;
                var rectTransform = sprite.GetComponent<RectTransform>();
                rectTransform.localPosition = Vector3.zero;
                Vector2 size = rectTransform.localScale;
                size *= scale;
                rectTransform.localScale = size;
            }
        }

        return ToxicCloudState;
    }
}
