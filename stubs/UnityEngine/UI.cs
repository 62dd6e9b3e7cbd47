// Stand-in for UnityEngine.UI graphics and controls (Graphic, Image, RawImage, Text, Selectable, Button, Toggle, ToggleGroup, masks, effects): real state, no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(CanvasRenderer))]
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] Color m_Color = Color.white;
		[SerializeField] bool m_RaycastTarget = true;
		[SerializeField] Material m_Material;
		Coroutine m_Fade;

		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
		public virtual Material material { get { return m_Material; } set { m_Material = value; } }
		public RectTransform rectTransform => GetComponent<RectTransform>();
		public Canvas canvas => GetComponentInParent<Canvas>();
		public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();

		/// <summary>
		/// These dirty-marking calls and SetNativeSize have empty bodies in this stub, whereas
		/// Unity schedules layout, vertex or material rebuilds from them.
		/// </summary>
		public virtual void SetAllDirty() { }
		public virtual void SetLayoutDirty() { }
		public virtual void SetVerticesDirty() { }
		public virtual void SetMaterialDirty() { }
		public virtual void SetNativeSize() { }

		/// <summary>Fades the CanvasRenderer's alpha (not color) to alpha over duration seconds.</summary>
		public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			var cr = canvasRenderer;
			if (m_Fade != null) { StopCoroutine(m_Fade); m_Fade = null; }
			if (duration <= 0f || !isActiveAndEnabled) { cr.SetAlpha(alpha); return; }
			m_Fade = StartCoroutine(Fade(cr, cr.GetAlpha(), alpha, duration, ignoreTimeScale));
		}
		IEnumerator Fade(CanvasRenderer cr, float from, float to, float duration, bool unscaled)
		{
			float start = unscaled ? Time.realtimeSinceStartup : Time.time, t = 0f;
			while (t < 1f)
			{
				t = Mathf.Clamp01(((unscaled ? Time.realtimeSinceStartup : Time.time) - start) / duration);
				if (cr != null) cr.SetAlpha(Mathf.Lerp(from, to, t));
				if (t < 1f) yield return null;
			}
			m_Fade = null;
		}
		/// <summary>
		/// The color is set on the CanvasRenderer at once, and duration and ignoreTimeScale are
		/// ignored, whereas Unity tweens the color over the duration.
		/// </summary>
		public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) =>
			canvasRenderer.SetColor(useAlpha ? targetColor : new Color(targetColor.r, targetColor.g, targetColor.b, canvasRenderer.GetAlpha()));
	}

	public abstract class MaskableGraphic : Graphic
	{
		public bool maskable { get; set; } = true;
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
		public enum OriginHorizontal { Left, Right }
		public enum OriginVertical { Bottom, Top }

		[SerializeField] Sprite m_Sprite;
		[NonSerialized] Sprite m_OverrideSprite;
		[SerializeField] float m_FillAmount = 1f;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Sprite overrideSprite { get { return m_OverrideSprite ?? m_Sprite; } set { m_OverrideSprite = value; } }
		public Type type { get; set; }
		public FillMethod fillMethod { get; set; } = FillMethod.Radial360;
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
		public int fillOrigin { get; set; }
		public bool fillClockwise { get; set; } = true;
		public bool fillCenter { get; set; } = true;
		public bool preserveAspect { get; set; }
		/// <summary>
		/// With no sprite this gives null, whereas Unity falls back to the material's main texture
		/// or a plain white texture.
		/// </summary>
		public Texture mainTexture => overrideSprite != null ? overrideSprite.texture : null;
		public float preferredWidth => overrideSprite != null ? overrideSprite.rect.width : 0f;
		public float preferredHeight => overrideSprite != null ? overrideSprite.rect.height : 0f;
		public override void SetNativeSize()
		{
			var rt = rectTransform;
			if (overrideSprite != null && rt != null) rt.sizeDelta = new Vector2(preferredWidth, preferredHeight);
		}
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
		public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1);
	}

	/// <summary>Text with a plain size estimate: a character is fontSize/2 wide, a line fontSize * 1.15 * lineSpacing high.</summary>
	public class Text : MaskableGraphic
	{
		[SerializeField] protected string m_Text = "";
		static readonly Regex s_Tags = new Regex("</?(b|i|size|color|material|quad)(=[^>]*)?>", RegexOptions.IgnoreCase);

		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
		public FontStyle fontStyle { get; set; }
		public TextAnchor alignment { get; set; }
		public bool supportRichText { get; set; } = true;
		public bool resizeTextForBestFit { get; set; }
		public int resizeTextMinSize { get; set; } = 10;
		public int resizeTextMaxSize { get; set; } = 40;
		public float lineSpacing { get; set; } = 1f;
		public bool alignByGeometry { get; set; }

		string Plain => supportRichText ? s_Tags.Replace(m_Text ?? "", "") : (m_Text ?? "");
		float CharWidth => fontSize * 0.5f;
		float LineHeight => fontSize * 1.15f * lineSpacing;

		public virtual float preferredWidth
		{
			get { int longest = 0; foreach (var l in Plain.Split('\n')) longest = Math.Max(longest, l.Length); return longest * CharWidth; }
		}
		public virtual float preferredHeight
		{
			get
			{
				var rt = rectTransform;
				float width = rt != null ? rt.rect.width : 0f;
				int lines = 0;
				foreach (var l in Plain.Split('\n'))
					lines += width > 0f ? Math.Max(1, (int)Math.Ceiling(l.Length * CharWidth / width)) : 1;
				return lines * LineHeight;
			}
		}
	}

	[Serializable]
	public struct ColorBlock
	{
		public Color normalColor, highlightedColor, pressedColor, disabledColor;
		public float colorMultiplier, fadeDuration;
		public static ColorBlock defaultColorBlock => new ColorBlock
		{
			normalColor = Color.white, highlightedColor = new Color(0.96f, 0.96f, 0.96f), pressedColor = new Color(0.78f, 0.78f, 0.78f),
			disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f), colorMultiplier = 1f, fadeDuration = 0.1f
		};
	}

	public class Selectable : UIBehaviour
	{
		public enum Transition { None, ColorTint, SpriteSwap, Animation }

		[SerializeField] bool m_Interactable = true;
		[SerializeField] Graphic m_TargetGraphic;

		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
		public Graphic targetGraphic { get { return m_TargetGraphic; } set { m_TargetGraphic = value; } }
		public Image image { get { return m_TargetGraphic as Image; } set { m_TargetGraphic = value; } }
		/// <summary>
		/// transition and colors are only stored: nothing in this stub tints or swaps the target
		/// graphic on hover, press or disable, as Unity does.
		/// </summary>
		public Transition transition { get; set; } = Transition.ColorTint;
		public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;

		/// <summary>Interactable, and no CanvasGroup above (up to one that ignores its parents) forbids it.</summary>
		public virtual bool IsInteractable()
		{
			if (!m_Interactable) return false;
			for (var t = transform; t != null; t = t.parent)
			{
				bool stop = false;
				foreach (var g in t.GetComponents<CanvasGroup>())
				{
					if (!g.enabled) continue;
					if (!g.interactable) return false;
					if (g.ignoreParentGroups) stop = true;
				}
				if (stop) break;
			}
			return true;
		}
		public virtual void Select()
		{
			if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
		}
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }

		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData != null && eventData.button != PointerEventData.InputButton.Left) return;
			if (!IsActive() || !IsInteractable()) return;
			m_OnClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		public enum ToggleTransition { None, Fade }
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }

		[SerializeField] bool m_IsOn;
		[SerializeField] ToggleGroup m_Group;
		public Graphic graphic;
		public ToggleTransition toggleTransition = ToggleTransition.Fade;
		public ToggleEvent onValueChanged = new ToggleEvent();

		public bool isOn { get { return m_IsOn; } set { Set(value, true); } }

		public ToggleGroup group
		{
			get { return m_Group; }
			set
			{
				if (m_Group != null) m_Group.UnregisterToggle(this);
				m_Group = value;
				if (m_Group != null)
				{
					m_Group.RegisterToggle(this);
					if (m_IsOn) m_Group.NotifyToggleOn(this);
				}
			}
		}

		protected override void OnEnable() { if (m_Group != null) m_Group.RegisterToggle(this); }
		protected override void OnDisable() { if (m_Group != null) m_Group.UnregisterToggle(this); }

		void Set(bool value, bool sendCallback)
		{
			if (m_IsOn == value) return;
			m_IsOn = value;
			if (m_Group != null && IsActive() && (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff)))
			{
				m_IsOn = true;
				m_Group.NotifyToggleOn(this);
			}
			if (sendCallback) onValueChanged.Invoke(m_IsOn);
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData != null && eventData.button != PointerEventData.InputButton.Left) return;
			if (!IsActive() || !IsInteractable()) return;
			isOn = !isOn;
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		readonly List<Toggle> m_Toggles = new List<Toggle>();
		public bool allowSwitchOff { get; set; }

		public void RegisterToggle(Toggle t) { if (!m_Toggles.Contains(t)) m_Toggles.Add(t); }
		public void UnregisterToggle(Toggle t) => m_Toggles.Remove(t);
		/// <summary>
		/// A toggle that was never registered is accepted here and still switches the others off,
		/// whereas Unity throws an ArgumentException for a toggle that is not in the group.
		/// </summary>
		public void NotifyToggleOn(Toggle toggle)
		{
			foreach (var t in m_Toggles.ToArray()) if (t != toggle) t.isOn = false;
		}
		public bool AnyTogglesOn() => m_Toggles.Exists(t => t.isOn);
		public IEnumerable<Toggle> ActiveToggles() => m_Toggles.FindAll(t => t.isOn);
		public void SetAllTogglesOff()
		{
			bool old = allowSwitchOff; allowSwitchOff = true;
			foreach (var t in m_Toggles.ToArray()) t.isOn = false;
			allowSwitchOff = old;
		}
	}

	/// <summary>
	/// Mask, RectMask2D, Shadow and Outline hold settings only: nothing clips children or adds
	/// effect vertices, unlike Unity.
	/// </summary>
	public class Mask : UIBehaviour
	{
		public bool showMaskGraphic { get; set; } = true;
	}

	public class RectMask2D : UIBehaviour { }

	public class Shadow : UIBehaviour
	{
		public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
		public Vector2 effectDistance { get; set; } = new Vector2(1f, -1f);
		public bool useGraphicAlpha { get; set; } = true;
	}

	public class Outline : Shadow { }

	/// <summary>
	/// No raycasting is done by this component in the stub, whereas Unity's GraphicRaycaster
	/// hit-tests the canvas graphics for the event system.
	/// </summary>
	public class GraphicRaycaster : UIBehaviour
	{
		public bool ignoreReversedGraphics { get; set; } = true;
	}

	/// <summary>
	/// scaleFactor is a plain stored value that the other settings never feed, whereas Unity's
	/// CanvasScaler works out the canvas scale from the mode, the reference resolution and the
	/// screen size.
	/// </summary>
	public class CanvasScaler : UIBehaviour
	{
		public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
		public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }

		public ScaleMode uiScaleMode { get; set; }
		public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
		public ScreenMatchMode screenMatchMode { get; set; }
		public float matchWidthOrHeight { get; set; }
		public float scaleFactor { get; set; } = 1f;
		public float referencePixelsPerUnit { get; set; } = 100f;
	}
}
