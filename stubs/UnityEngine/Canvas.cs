// Stand-in for Unity's Canvas, CanvasGroup and CanvasRenderer: Screen Space Overlay canvases covering the screen (scaleFactor from a CanvasScaler, else as set).
namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	public class Canvas : Behaviour
	{
		public RenderMode renderMode { get; set; }
		float m_ScaleFactor = 1f;
		/// With a CanvasScaler in ScaleWithScreenSize mode on the same object, Unity's
		/// MatchWidthOrHeight scale 2^lerp(log2(width ratio), log2(height ratio), match); else the set value.
		public float scaleFactor
		{
			get
			{
				var s = GetComponent<UI.CanvasScaler>();
				if (s == null || s.uiScaleMode != UI.CanvasScaler.ScaleMode.ScaleWithScreenSize) return m_ScaleFactor;
				return Mathf.Pow(2f, Mathf.Lerp(Mathf.Log(Screen.width / s.referenceResolution.x, 2f), Mathf.Log(Screen.height / s.referenceResolution.y, 2f), s.matchWidthOrHeight));
			}
			set { m_ScaleFactor = value; }
		}
		public float referencePixelsPerUnit { get; set; } = 100f;
		public Rect pixelRect => new Rect(0, 0, Screen.width, Screen.height);
		public int sortingOrder { get; set; }
		public bool overrideSorting { get; set; }
		public bool pixelPerfect { get; set; }
		public Camera worldCamera { get; set; }
		public float planeDistance { get; set; } = 100f;
		public static void ForceUpdateCanvases() { }
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
		public bool ignoreParentGroups { get; set; }
	}

	public class CanvasRenderer : Component
	{
		Color m_Color = Color.white;
		public float GetAlpha() => m_Color.a;
		public void SetAlpha(float alpha) => m_Color.a = alpha;
		public Color GetColor() => m_Color;
		public void SetColor(Color color) => m_Color = color;
		public void Clear() { }
		public bool cull { get; set; }
	}
}
