/*
 * Holds prefab sprite-sheet animations for block, item, hazard and powerup effects, and creates
 * copies of them inside one of two UI containers. Start caches the canvas scale factor, which
 * AddEffect multiplies into every effect's scale, so effects should only be added after Start has
 * run. GetEffectByBlockType maps a block type to its prefab. The removal methods destroy children
 * of the top or bottom container, using the same topLevel flag that AddEffect uses to choose one.
 */
using UnityEngine;
using UnityEngine.UI;

public class EffectManager : MonoBehaviour
{
	public SpriteSheetAni BlockExplosion;
	public SpriteSheetAni RubbleExplosion;
	public SpriteSheetAni IceExplosion;

	public SpriteSheetAni ItemDestroyHorizontal;
	public SpriteSheetAni ItemDestroyVertical;
	public SpriteSheetAni ItemDestroyAllOfKind;
	public SpriteSheetAni ItemDestroyCircle;
	public SpriteSheetAni ItemConnector;
	public SpriteSheetAni ConnectorDiagonal;
	public SpriteSheetAni ConnectorEven;

	public SpriteSheetAni HazardVulcano;
	public SpriteSheetAni HazardVulcanoSmoke;
	public SpriteSheetAni HazardVulcanoSparks;
	public SpriteSheetAni HazardVulcanoLava;
	public SpriteSheetAni HazardVulcanoImpact;

	public SpriteSheetAni PowerupCrossCenter;
	public SpriteSheetAni PowerupCrossSide;
	public SpriteSheetAni PowerupHazardCleaner;
	public SpriteSheetAni PowerupRecolor;

	public SpriteSheetAni ItemSelection;

	public RectTransform ContainerTop;
	public RectTransform ContainerBottom;

	/// <summary>
	/// This is the root canvas scale factor, read once in Start and used only when sizing effects.
	/// </summary>
	private float scaleFactor;

	private RectTransform Board;


	private void Start()
	{
		this.scaleFactor = GameObject.Find("Canvas").GetComponent<Canvas>().scaleFactor;
        this.Board = GameObject.Find("GridPanel").GetComponent<RectTransform>();
	}

	/// <summary>
	/// Adds a SpriteSheetAni as Child to the Container's Game Object.
	/// </summary>
	/// <param name="original">SpriteSheetAni</param>
	/// <returns>The instantiated Instance gameobject's</returns>
	public GameObject AddEffect(SpriteSheetAni original, bool topLevel, Vector3 pos)
	{
		// Instantiate clones the prefab's whole GameObject; the clone is then reparented under a
		// container.
		var go = Instantiate(original.gameObject);

		var rt = go.GetComponent<RectTransform>();

		rt.SetParent(topLevel ? ContainerTop : ContainerBottom);
	
        go.transform.position = pos;

        Vector2 scale = rt.localScale;

        // Rescales so the effect's rect width matches one grid cell, on top of its existing scale.
        // For example, cell width 80, rect width 160 and scale factor 1 multiply the scale by 0.5.
        scale *= (BaseGrid.Instance.CellWidth / rt.rect.width) * scaleFactor;

        rt.localScale = scale;

		return go;
	}

	/// <summary>
	/// Clears one container only: true clears the top one, and false (the default) clears the
	/// bottom one.
	/// </summary>
	public void RemoveAll(bool topLevel = false)
	{
		if (topLevel)
		{
			foreach (Transform child in ContainerTop)
			{
				// Unity's Destroy is deferred to the end of the frame, so children stay enumerable
				// while the loop runs.
				Destroy(child.gameObject);
			}
		}

		if (!topLevel)
		{
			foreach (Transform child in ContainerBottom)
			{
				Destroy(child.gameObject);
			}
		}
	}

	public void DestroyLastEffect(bool topLevel)
	{
		var container = topLevel ? ContainerTop : ContainerBottom;

		// The chosen container must hold at least one child; this method has no count check,
		// unlike DestroyFirstEffect.
		Destroy(container.GetChild(container.childCount - 1).gameObject);
	}

	public void DestroyFirstEffect(bool topLevel = false)
	{
		var container = topLevel ? ContainerTop : ContainerBottom;

		if (container.childCount > 0)
		{
			Destroy(container.GetChild(0).gameObject);
		}
	}

	public SpriteSheetAni GetEffectByBlockType(EBlockType type)
	{
		switch (type)
		{
			case EBlockType.HazardCleanerItem:
				return PowerupHazardCleaner;

			case EBlockType.RecolorItem:
				return PowerupRecolor;

			case EBlockType.CrossItem:
				return PowerupCrossCenter;

			case EBlockType.AllOfAKindItem:
				return ItemDestroyAllOfKind;

			case EBlockType.CircleItem:
				return ItemDestroyCircle;

			case EBlockType.VerticalItem:
				return ItemDestroyVertical;

			case EBlockType.HorizontalItem:
				return ItemDestroyHorizontal;

			case EBlockType.ConnectorItem:
				return ItemConnector;

			case EBlockType.Rubble:

				return RubbleExplosion;

			case EBlockType.FreezeUp:

				return IceExplosion;

			// Any block type without its own case gets the generic block explosion.
			default:
				return BlockExplosion;
		}
	}
}
