/*
 * Shows the four block-resource counts and slides the panel between a shown and a hidden position.
 * Start works out the shown y in screen pixels, can snap the panel to hidden, and subscribes to
 * resource changes; OnDestroy unsubscribes. SwitchResourcePanel flips the state, swaps the button
 * sprite and tweens to the stored shown y or to Screen.height.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlBottomBar : MonoBehaviour
{
    public bool StartMinimized;
    public Text Iridium;
    public Text Nanotubes;
    public Text PetroChemicals;
    public Text Magnetites;

    public Sprite ButtonInGraphic;
    public Sprite ButtonOutGraphic;
    public Image ButtonImage;

    /// <summary>
    /// Screen-pixel y of the shown position, set once in Start.
    /// </summary>
    float startPos;
    public float TweenSpeed = 0.75f;
    bool panelShown = true;

    public void Start()
    {
        var scale = FindObjectOfType<Canvas>().scaleFactor;
        // Local y is in canvas units, so it is scaled to pixels and measured from the screen
        // height: height 1920, local y -200, scale 1.5 gives 1620.
        startPos = Screen.height + GetComponent<RectTransform>().localPosition.y * scale;
        if (StartMinimized)
        {
            Vector3 p = gameObject.GetComponent<RectTransform>().localPosition;
            // By the formula above, local y 0 corresponds to Screen.height, the same target as the
            // hide tween, so this snaps to hidden without animating.
            p.y = 0;
            gameObject.GetComponent<RectTransform>().localPosition = p;
            ButtonImage.sprite = ButtonOutGraphic;
            panelShown = false;
        }
        else
        {
            ButtonImage.sprite = ButtonInGraphic;
            panelShown = true;
        }

        ResourceManager.Instance.OnResourceChanged += OnResourceChanged;
        // Fills the labels at once, before any change event fires.
        OnResourceChanged();
    }

    public void OnDestroy()
    {
        ResourceManager.Instance.OnResourceChanged -= OnResourceChanged;
    }

    void OnResourceChanged()
    {
        Iridium.text = ResourceManager.Instance.GetResources(EBlockType.Iridium).ToString();
        Nanotubes.text = ResourceManager.Instance.GetResources(EBlockType.OrganicNanotubes).ToString();
        PetroChemicals.text = ResourceManager.Instance.GetResources(EBlockType.Petrochemicals).ToString();
        Magnetites.text = ResourceManager.Instance.GetResources(EBlockType.Magnetite).ToString();
    }

    public void SwitchResourcePanel()
    {
        // The state flips first, so each press alternates direction whatever the tween is doing.
        panelShown = !panelShown;

        if (panelShown)
        {
            ButtonImage.sprite = ButtonInGraphic;
            iTween.MoveTo(gameObject, iTween.Hash("y", startPos, "time", TweenSpeed, "easeType", iTween.EaseType.easeOutBounce));
        }
        else
        {
            ButtonImage.sprite = ButtonOutGraphic;
            iTween.MoveTo(gameObject.gameObject, iTween.Hash("y", Screen.height, "time", TweenSpeed, "easeType", iTween.EaseType.easeOutBounce));
        }
    }
}
