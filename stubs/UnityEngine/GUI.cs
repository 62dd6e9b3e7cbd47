// Stand-in for Unity's immediate-mode GUI (GUI, GUIStyle, GUIContent, GUISkin, Font): draws nothing, records labels/boxes/buttons with Engine.RecordGui.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
		public int fontSize { get; set; }
	}

	public class GUIContent
	{
		public static GUIContent none => new GUIContent("");
		public string text { get; set; } = "";
		public Texture image { get; set; }
		public string tooltip { get; set; } = "";
		public GUIContent() { }
		public GUIContent(string text) { this.text = text ?? ""; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(string text, Texture image) { this.text = text ?? ""; this.image = image; }
		public GUIContent(string text, string tooltip) { this.text = text ?? ""; this.tooltip = tooltip ?? ""; }
		public GUIContent(GUIContent src) { text = src.text; image = src.image; tooltip = src.tooltip; }
	}

	[Serializable]
	public class GUIStyleState
	{
		public Color textColor = Color.black;
		public Texture2D background;
	}

	/// <summary>Sizes are a plain estimate: 10 px a character, 20 px a line (scaled by fontSize/14 when set).</summary>
	[Serializable]
	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState(), focused = new GUIStyleState();
		public RectOffset padding = new RectOffset(), margin = new RectOffset(), border = new RectOffset();
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool wordWrap, richText = true, stretchWidth = true, stretchHeight;
		public float fixedWidth, fixedHeight;
		public GUIStyle() { }
		/// <summary>
		/// In this stub the copy shares the GUIStyleState and RectOffset objects with other and
		/// leaves stretchWidth and stretchHeight at their defaults. Unity's copy is independent and
		/// copies every setting.
		/// </summary>
		public GUIStyle(GUIStyle other)
		{
			name = other.name; normal = other.normal; hover = other.hover; active = other.active; focused = other.focused;
			padding = other.padding; margin = other.margin; border = other.border; font = other.font; fontSize = other.fontSize;
			fontStyle = other.fontStyle; alignment = other.alignment; wordWrap = other.wordWrap; richText = other.richText;
			fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight;
		}
		public static GUIStyle none => new GUIStyle();
		public float lineHeight => 20f * Scale;
		float Scale => fontSize > 0 ? fontSize / 14f : 1f;
		float CharWidth => 10f * Scale;

		public Vector2 CalcSize(GUIContent content)
		{
			string[] lines = (content?.text ?? "").Split('\n');
			int longest = 0;
			foreach (var l in lines) longest = Math.Max(longest, l.Length);
			return new Vector2(longest * CharWidth + padding.horizontal, lines.Length * lineHeight + padding.vertical);
		}

		public float CalcHeight(GUIContent content, float width)
		{
			string[] lines = (content?.text ?? "").Split('\n');
			float inner = width - padding.horizontal;
			int count = 0;
			foreach (var l in lines)
				count += wordWrap && inner > 0f ? Math.Max(1, (int)Math.Ceiling(l.Length * CharWidth / inner)) : 1;
			return count * lineHeight + padding.vertical;
		}
	}

	public class GUISkin : Object
	{
		public Font font;
		public GUIStyle box = new GUIStyle { name = "box", alignment = TextAnchor.UpperCenter, wordWrap = true };
		public GUIStyle label = new GUIStyle { name = "label", wordWrap = true };
		public GUIStyle button = new GUIStyle { name = "button", alignment = TextAnchor.MiddleCenter };
		public GUIStyle textField = new GUIStyle { name = "textfield" };
		public GUIStyle verticalScrollbar = new GUIStyle { name = "verticalscrollbar", fixedWidth = 15f };
		public GUIStyle horizontalScrollbar = new GUIStyle { name = "horizontalscrollbar", fixedHeight = 15f };
	}

	public static class GUI
	{
		static GUISkin s_Skin;
		static readonly Stack<Vector2> s_Offsets = new Stack<Vector2>();
		static Vector2 Offset => s_Offsets.Count > 0 ? s_Offsets.Peek() : Vector2.zero;

		public static GUISkin skin { get { return s_Skin ?? (s_Skin = new GUISkin { name = "GameSkin" }); } set { s_Skin = value; } }
		public static Color color { get; set; } = Color.white;
		public static Color contentColor { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;
		public static int depth { get; set; }
		public static bool enabled { get; set; } = true;
		public static bool changed { get; set; }

		static Rect Abs(Rect r) { var o = Offset; return new Rect(r.x + o.x, r.y + o.y, r.width, r.height); }
		static void Record(string kind, string text, Rect r) => Engine.RecordGui(kind, text ?? "", Abs(r));

		public static void Label(Rect position, string text) => Record("Label", text, position);
		public static void Label(Rect position, string text, GUIStyle style) => Record("Label", text, position);
		public static void Label(Rect position, GUIContent content) => Record("Label", content?.text, position);
		public static void Label(Rect position, GUIContent content, GUIStyle style) => Record("Label", content?.text, position);
		public static void Label(Rect position, Texture image) { }
		public static void Box(Rect position, string text) => Record("Box", text, position);
		public static void Box(Rect position, string text, GUIStyle style) => Record("Box", text, position);
		public static void Box(Rect position, GUIContent content) => Record("Box", content?.text, position);
		/// <summary>
		/// This is always false in this stub, so a caller's click branch never runs. Unity returns
		/// true on the frame the button is clicked.
		/// </summary>
		public static bool Button(Rect position, string text) { Record("Button", text, position); return false; }
		public static bool Button(Rect position, string text, GUIStyle style) { Record("Button", text, position); return false; }
		public static bool Button(Rect position, GUIContent content) { Record("Button", content?.text, position); return false; }

		public static void DrawTexture(Rect position, Texture image) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { }

		/// <summary>
		/// This only shifts later rects by the group's origin; Unity also clips drawing to the
		/// group.
		/// </summary>
		public static void BeginGroup(Rect position) => s_Offsets.Push(Offset + position.position);
		public static void EndGroup() { if (s_Offsets.Count > 0) s_Offsets.Pop(); }

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) =>
			BeginScrollView(position, scrollPosition, viewRect, false, false);
		/// <summary>
		/// This shifts content by position minus scrollPosition and returns scrollPosition
		/// unchanged, with no scrollbars, input or clipping. Unity returns the new position as the
		/// user scrolls.
		/// </summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
		{
			s_Offsets.Push(Offset + position.position - scrollPosition);
			return scrollPosition;
		}
		public static void EndScrollView() => EndGroup();
		public static void EndScrollView(bool handleScrollWheel) => EndGroup();
	}
}
