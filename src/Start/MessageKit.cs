using UnityEngine;
using static SceneKit;

/// <summary>
/// The message helpers' objects, in every scene (nothing shows until a helper is called):
/// MessageBoxManager with its two dialog prefabs and the canvas layer "Messages" that
/// MessageBox.Show fills, PopupManager with its popup prefab, and the "QuickMessages" holder that
/// QuickMessage.Show adds itself to.
/// </summary>
public static class MessageKit
{
    public static void Add(SceneKit k)
    {
        UI("Messages", k.Canvas, W / 2, H / 2, 0, 0);
        var boxes = k.Root("MessageBoxManager").AddComponent<MessageBoxManager>();
        boxes.MessageBoxOKPrefab = Box(k, "MessageBoxOK", false);
        boxes.MessageBoxCancelOKPrefab = Box(k, "MessageBoxCancelOK", true);

        // Popup.Initialize reads the text under the first child and the icon as a direct child.
        var popup = UI("Popup", k.Prefabs, W / 2, H / 2, 400, 100);
        Group(popup, false);
        popup.gameObject.AddComponent<Popup>();
        Txt("PopupText", UI("PopupBody", popup, W / 2 + 40, H / 2, 320, 100), W / 2 + 40, H / 2, 320, 100);
        Img("PopupIcon", popup, W / 2 - 160, H / 2, 80, 80);
        k.Root("PopupManager").AddComponent<PopupManager>().PopupPrefab = popup;

        k.Root("QuickMessages");
    }

    /// <summary>A dialog: Title, Content and the buttons are LocalizedTexts (the buttons carry their own caption).</summary>
    static Transform Box(SceneKit k, string name, bool cancel)
    {
        var rt = Img(name, k.Prefabs, W / 2, H / 2, 800, 500).rectTransform;
        rt.gameObject.AddComponent<CanvasGroup>();
        rt.gameObject.AddComponent<MessageBox>();
        Loc("Title", rt, W / 2, 1130, 700, 80, "");
        Loc("Content", rt, W / 2, 980, 700, 200, "");
        Caption(Btn("OKButton", rt, cancel ? 740 : W / 2, 800, 300, 90, null), cancel ? "AttentionPanelAccept" : "TutorialConfirmationButton");
        if (cancel) Caption(Btn("CancelButton", rt, 340, 800, 300, 90, null), "AttentionPanelDeny");
        return rt;
    }

    static void Caption(Component button, string id)
    {
        Set(button.gameObject.AddComponent<LocalizedText>(), "m_identifier", id);
    }
}
