// Stand-in for UnityEngine.UI layout (LayoutElement, LayoutGroup and its vertical/horizontal/grid kinds, fitters, LayoutRebuilder): preferred sizes are computed on demand, children are not moved.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>
	/// Works out preferred sizes on demand from a RectTransform's Text, Image, nested LayoutGroup
	/// and LayoutElement. Vertical and horizontal groups sum their children along the main axis,
	/// adding spacing and padding, while grids count cells. Nothing here moves or resizes children.
	/// </summary>
	public class LayoutElement : UIBehaviour
	{
		public bool ignoreLayout { get; set; }
		public float minWidth { get; set; } = -1f;
		public float minHeight { get; set; } = -1f;
		public float preferredWidth { get; set; } = -1f;
		public float preferredHeight { get; set; } = -1f;
		public float flexibleWidth { get; set; } = -1f;
		public float flexibleHeight { get; set; } = -1f;
	}

	public static class LayoutUtility
	{
		/// <summary>A LayoutElement's value wins where it is set (≥ 0); else the Text, Image or nested group's own; never below the minimum.</summary>
		public static float GetPreferredSize(RectTransform rect, int axis)
		{
			if (rect == null) return 0f;
			float own = 0f;
			var text = rect.GetComponent<Text>();
			if (text != null && text.enabled) own = Math.Max(own, axis == 0 ? text.preferredWidth : text.preferredHeight);
			var image = rect.GetComponent<Image>();
			if (image != null && image.enabled) own = Math.Max(own, axis == 0 ? image.preferredWidth : image.preferredHeight);
			var group = rect.GetComponent<LayoutGroup>();
			if (group != null && group.enabled) own = Math.Max(own, axis == 0 ? group.preferredWidth : group.preferredHeight);
			float min = 0f;
			var le = rect.GetComponent<LayoutElement>();
			if (le != null && le.enabled)
			{
				float p = axis == 0 ? le.preferredWidth : le.preferredHeight, m = axis == 0 ? le.minWidth : le.minHeight;
				if (p >= 0f) own = p;
				if (m >= 0f) min = m;
			}
			return Math.Max(min, own);
		}
		public static float GetPreferredWidth(RectTransform rect) => GetPreferredSize(rect, 0);
		public static float GetPreferredHeight(RectTransform rect) => GetPreferredSize(rect, 1);
	}

	public abstract class LayoutGroup : UIBehaviour
	{
		[SerializeField] protected RectOffset m_Padding = new RectOffset();
		[SerializeField] protected TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;

		public RectOffset padding { get { return m_Padding; } set { m_Padding = value; } }
		public TextAnchor childAlignment { get { return m_ChildAlignment; } set { m_ChildAlignment = value; } }
		protected RectTransform rectTransform => GetComponent<RectTransform>();

		/// <summary>Active children that take part in layout.</summary>
		protected List<RectTransform> rectChildren
		{
			get
			{
				var list = new List<RectTransform>();
				var t = transform;
				for (int i = 0; i < t.childCount; i++)
				{
					var c = t.GetChild(i).GetComponent<RectTransform>();
					if (c == null || !c.gameObject.activeInHierarchy) continue;
					var le = c.GetComponent<LayoutElement>();
					if (le != null && le.enabled && le.ignoreLayout) continue;
					list.Add(c);
				}
				return list;
			}
		}

		/// <summary>Total preferred size along an axis (0 horizontal, 1 vertical); 0 while there is nothing to lay out.</summary>
		protected float GetTotalPreferredSize(int axis)
		{
			var children = rectChildren;
			if (children.Count == 0) return 0f;
			return CalcPreferred(children, axis) + (axis == 0 ? m_Padding.horizontal : m_Padding.vertical);
		}
		/// <summary>
		/// The minimum is the preferred size here, unlike Unity, which works out a separate minimum
		/// from the children's minimum sizes.
		/// </summary>
		protected float GetTotalMinSize(int axis) => GetTotalPreferredSize(axis);

		/// <summary>Children's combined size without padding; the base takes the largest child.</summary>
		internal virtual float CalcPreferred(List<RectTransform> children, int axis)
		{
			float max = 0f;
			foreach (var c in children) max = Math.Max(max, LayoutUtility.GetPreferredSize(c, axis));
			return max;
		}

		public virtual float preferredWidth => GetTotalPreferredSize(0);
		public virtual float preferredHeight => GetTotalPreferredSize(1);
		public virtual void CalculateLayoutInputHorizontal() { }
		public virtual void CalculateLayoutInputVertical() { }
		/// <summary>
		/// These layout passes do nothing in this stub, so children keep their positions and sizes,
		/// unlike Unity, which places them.
		/// </summary>
		public virtual void SetLayoutHorizontal() { }
		public virtual void SetLayoutVertical() { }
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		[SerializeField] protected float m_Spacing;
		[SerializeField] protected bool m_ChildForceExpandWidth = true;
		[SerializeField] protected bool m_ChildForceExpandHeight = true;

		public float spacing { get { return m_Spacing; } set { m_Spacing = value; } }
		public bool childForceExpandWidth { get { return m_ChildForceExpandWidth; } set { m_ChildForceExpandWidth = value; } }
		public bool childForceExpandHeight { get { return m_ChildForceExpandHeight; } set { m_ChildForceExpandHeight = value; } }

		internal abstract int MainAxis { get; }

		internal override float CalcPreferred(List<RectTransform> children, int axis)
		{
			if (axis != MainAxis) return base.CalcPreferred(children, axis);
			float sum = 0f;
			foreach (var c in children) sum += LayoutUtility.GetPreferredSize(c, axis);
			return sum + m_Spacing * (children.Count - 1);
		}
	}

	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
		internal override int MainAxis => 1;
	}

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
		internal override int MainAxis => 0;
	}

	public class GridLayoutGroup : LayoutGroup
	{
		public enum Corner { UpperLeft, UpperRight, LowerLeft, LowerRight }
		public enum Axis { Horizontal, Vertical }
		public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }

		public Vector2 cellSize { get; set; } = new Vector2(100, 100);
		public Vector2 spacing { get; set; }
		public Corner startCorner { get; set; }
		public Axis startAxis { get; set; }
		public Constraint constraint { get; set; }
		public int constraintCount { get; set; } = 2;

		internal override float CalcPreferred(List<RectTransform> children, int axis)
		{
			int n = children.Count, k = Math.Max(1, constraintCount);
			int cols = constraint == Constraint.FixedColumnCount ? k
				: constraint == Constraint.FixedRowCount ? (n + k - 1) / k : Math.Max(1, (int)Math.Ceiling(Math.Sqrt(n)));
			int rows = Math.Max(1, (n + cols - 1) / cols);
			if (constraint == Constraint.FixedRowCount) rows = k;
			return axis == 0 ? cols * cellSize.x + (cols - 1) * spacing.x : rows * cellSize.y + (rows - 1) * spacing.y;
		}
	}

	public class ContentSizeFitter : UIBehaviour
	{
		public enum FitMode { Unconstrained, MinSize, PreferredSize }
		public FitMode horizontalFit { get; set; }
		public FitMode verticalFit { get; set; }
	}

	public class AspectRatioFitter : UIBehaviour
	{
		public enum AspectMode { None, WidthControlsHeight, HeightControlsWidth, FitInParent, EnvelopeParent }
		public AspectMode aspectMode { get; set; }
		public float aspectRatio { get; set; } = 1f;
	}

	public static class LayoutRebuilder
	{
		/// <summary>
		/// Both calls do nothing here, unlike Unity, which recomputes layout at once or on the next
		/// rebuild.
		/// </summary>
		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
		public static void MarkLayoutForRebuild(RectTransform rect) { }
	}
}
