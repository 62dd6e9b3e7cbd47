// Stand-in for Unity's Canvas, CanvasGroup and CanvasRenderer: Screen Space Overlay canvases at scale 1 covering the screen.
namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	public class Canvas : Behaviour
	{
		public RenderMode renderMode { get; set; }
		public float scaleFactor { get; set; } = 1f;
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
