using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Does for one scene what its scene file did. Roots stay inactive until Activate, so every field
/// is set before an Awake runs; Start and Update then follow the order the components were added.
/// UI positions are screen pixels of the pivot (the canvas is Screen Space Overlay, laid out at scale 1).
/// Prefabs are active children of an inactive holder, so their clones come out active.
/// </summary>
public class SceneKit
{
    public const float W = 1080f, H = 1920f;
    static GameObject kept;
    readonly List<GameObject> roots = new List<GameObject>();
    public readonly Transform Prefabs;
    public Transform Canvas;
    public GameObject Camera;
    public WindowManager Windows;
    public GameManager Game;

    public SceneKit()
    {
        Prefabs = new GameObject("Prefabs").transform;
        Prefabs.gameObject.SetActive(false);
    }

    /// <summary>A scene root, activated by Activate in the order of creation (or first).</summary>
    public GameObject Root(string name, bool first = false, bool rect = false)
    {
        var go = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.SetActive(false);
        if (first) roots.Insert(0, go); else roots.Add(go);
        return go;
    }

    public GameObject World(string name, Vector3 pos, float radius = 0f, bool first = false)
    {
        var go = Root(name, first);
        go.transform.position = pos;
        if (radius > 0) go.AddComponent<SphereCollider>().radius = radius;
        return go;
    }

    /// <summary>
    /// The objects each scene has: input, the kept audio, the fade, the managers (game scenes),
    /// the window manager, the main camera (game scenes) and the canvas.
    /// </summary>
    public void Common(bool game)
    {
        Root("InputHandler").AddComponent<InputHandler>();
        Root("EventSystem").AddComponent<EventSystem>();
        if (kept == null)
        {
            // Audio is kept (music runs on across loads). A new boot in the same process must not
            // find the old copies in UnitySingleton's list.
            SetStatic(typeof(UnitySingleton), "classes", null);
            kept = Root("Audio");
            var sfx = Art(kept.AddComponent<SFXManager>());
            Art(kept.AddComponent<BGMManager>());
            kept.AddComponent<UnitySingleton>().Key = sfx;
        }
        // One per scene: a kept one would go on turning the new camera with the old zoom rotations.
        Art(Root("SceneTransition").AddComponent<SceneTransition>()).FadeSpeed = 2f;
        if (game)
        {
            var gm = Root("GameManager");
            Game = gm.AddComponent<GameManager>();
            Tutorial(gm.AddComponent<TutorialManager>());
            gm.AddComponent<TimeManager>();
            gm.AddComponent<EnergyManager>();
        }
        Windows = Root("WindowManager").AddComponent<WindowManager>();
        Windows.WindowPrefabs = new List<Window>();
        if (game)
        {
            Camera = Root("Main Camera");
            Camera.tag = "MainCamera";
            Camera.AddComponent<Camera>().fieldOfView = 60f;
        }
        var canvas = Root("Canvas", false, true);
        canvas.AddComponent<Canvas>().scaleFactor = 1f;
        Canvas = canvas.transform;
        Place((RectTransform)Canvas, W / 2, H / 2, W, H);
    }

    /// <summary>Adds the tutorial layer and the window layers on top of the scene's UI, then activates the roots.</summary>
    public void Activate(bool game = true)
    {
        if (game) UI("TutorialMessages", Canvas, W / 2, H / 2, 0, 0);
        MessageKit.Add(this);
        var bg = Img("WindowBackground", Canvas, W / 2, H / 2, W, H);
        var g = Group(bg.rectTransform, false);
        g.alpha = 0f;
        Windows.Background = bg;
        UI("WindowContainer", Canvas, W / 2, H / 2, 0, 0);
        foreach (var r in roots) r.SetActive(true);
    }

    void Tutorial(TutorialManager tm)
    {
        tm.MessageBoxLowerFill = Popup("MessageBoxLowerFill", true);
        tm.MessageBoxLowerFillNoButton = Popup("MessageBoxLowerFillNoButton", false);
        var p = Img("TutorialPointer", Prefabs, 0, 0, 100, 100).transform;
        Group(p, false).alpha = 0f;
        p.gameObject.AddComponent<TutorialPointer>();
        tm.Pointer = p;
    }

    Transform Popup(string name, bool button)
    {
        var rt = Img(name, Prefabs, W / 2, 150, W, 300).rectTransform;
        rt.pivot = new Vector2(0.5f, 0f);
        rt.position = new Vector3(W / 2, 0, 0);
        rt.gameObject.AddComponent<CanvasGroup>().alpha = 0f;
        var popup = rt.gameObject.AddComponent<TutorialPopup>();
        popup.Description = Loc("TutorialDescription", rt, W / 2, 200, 1000, 160, "TutorialText02");
        if (button)
        {
            var b = Btn("TutorialButton", rt, W / 2, 60, 420, 90, popup.OnButtonPressed);
            popup.ButtonText = Loc("Label", b.transform, W / 2, 60, 420, 90, "TutorialConfirmationButton");
        }
        return rt;
    }

    /// <summary>A window prefab: a centred panel with a CanvasGroup, listed in the WindowManager.</summary>
    public T Window<T>(string name, float w = 920f, float h = 1300f) where T : Window
    {
        var rt = Img(name, Prefabs, W / 2, H / 2, w, h).rectTransform;
        rt.gameObject.AddComponent<CanvasGroup>();
        var win = rt.gameObject.AddComponent<T>();
        Windows.WindowPrefabs.Add(win);
        return win;
    }

    // ---------------------------------------------------------------- UI factory

    public static RectTransform UI(string name, Transform parent, float x, float y, float w, float h)
    {
        var rt = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
        if (parent != null) rt.SetParent(parent, false);
        rt.gameObject.AddComponent<CanvasRenderer>();
        Place(rt, x, y, w, h);
        return rt;
    }

    public static void Place(RectTransform rt, float x, float y, float w, float h)
    {
        rt.sizeDelta = new Vector2(w, h);
        rt.position = new Vector3(x, y, 0f);
    }

    public static Image Img(string name, Transform parent, float x, float y, float w, float h, string sprite = null)
    {
        var img = UI(name, parent, x, y, w, h).gameObject.AddComponent<Image>();
        img.sprite = Sprite(sprite ?? name);
        return img;
    }

    public static Text Txt(string name, Transform parent, float x, float y, float w, float h, string text = "")
    {
        var t = UI(name, parent, x, y, w, h).gameObject.AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static LocalizedText Loc(string name, Transform parent, float x, float y, float w, float h, string id)
    {
        var t = UI(name, parent, x, y, w, h).gameObject.AddComponent<LocalizedText>();
        Set(t, "m_identifier", id);
        return t;
    }

    public static Button Btn(string name, Transform parent, float x, float y, float w, float h, UnityAction onClick)
    {
        var b = UI(name, parent, x, y, w, h).gameObject.AddComponent<Button>();
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    /// <summary>A caption as the button's child: localized when an id is given, else plain text.</summary>
    public static T Cap<T>(T button, string text, bool localized = false) where T : Component
    {
        var rt = (RectTransform)button.transform;
        if (localized) Loc("Label", rt, rt.position.x, rt.position.y, rt.sizeDelta.x, rt.sizeDelta.y, text);
        else Txt("Label", rt, rt.position.x, rt.position.y, rt.sizeDelta.x, rt.sizeDelta.y, text);
        return button;
    }

    public static Toggle Tgl(string name, Transform parent, float x, float y)
    {
        return UI(name, parent, x, y, 120, 80).gameObject.AddComponent<Toggle>();
    }

    public static CanvasGroup Group(Transform t, bool blocks = true)
    {
        var g = t.gameObject.AddComponent<CanvasGroup>();
        g.blocksRaycasts = blocks;
        g.interactable = blocks;
        return g;
    }

    /// <summary>A pointer-down/up pair as an EventTrigger.</summary>
    public static void PointerDownUp(GameObject go, UnityAction down, UnityAction up)
    {
        var trigger = go.AddComponent<EventTrigger>();
        foreach (var (id, a) in new[] { (EventTriggerType.PointerDown, down), (EventTriggerType.PointerUp, up) })
        {
            var entry = new EventTrigger.Entry { eventID = id };
            entry.callback.AddListener(_ => a());
            trigger.triggers.Add(entry);
        }
    }

    // ---------------------------------------------------------------- fields and placeholders

    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    /// <summary>Sets a field by name, public or private [SerializeField], declared here or in a base class.</summary>
    public static void Set(object o, string field, object value)
    {
        for (var t = o.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(field, Fields);
            if (f != null) { f.SetValue(o, value); return; }
        }
        throw new MissingFieldException(o.GetType().Name, field);
    }

    public static void SetStatic(Type t, string field, object value)
    {
        t.GetField(field, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(null, value);
    }

    /// <summary>
    /// Gives every unset Sprite, AudioClip and Texture field (and every empty array of them) a
    /// blank placeholder named after the field; arrays get `count` entries, Field_1 and up.
    /// </summary>
    public static T Art<T>(T c, int count = 8) where T : Component
    {
        for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (var f in t.GetFields(Fields))
            {
                if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                var ft = f.FieldType;
                var v = f.GetValue(c);
                if (IsArt(ft) && v == null)
                    f.SetValue(c, Asset(ft, f.Name));
                else if (ft.IsArray && IsArt(ft.GetElementType()) && (v == null || ((Array)v).Length == 0))
                {
                    var a = Array.CreateInstance(ft.GetElementType(), count);
                    for (int i = 0; i < count; i++) a.SetValue(Asset(ft.GetElementType(), f.Name + "_" + (i + 1)), i);
                    f.SetValue(c, a);
                }
            }
        return c;
    }

    static bool IsArt(Type t) { return t == typeof(Sprite) || t == typeof(AudioClip) || typeof(Texture).IsAssignableFrom(t); }

    static Object Asset(Type t, string name)
    {
        if (t == typeof(Sprite)) return Sprite(name);
        if (t == typeof(AudioClip)) return new AudioClip { name = name, length = 1f };
        return new Texture2D(4, 4) { name = name };
    }

    public static Sprite Sprite(string name) { return new Sprite { name = name }; }
}
