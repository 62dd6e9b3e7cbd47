/*
 * Adds a click listener on Awake that passes this button's configured language to its
 * LanguageWindow.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class LanguageButton : MonoBehaviour
{
    public LanguageWindow LanguageWindow;
    public ELanguage Language;

    public void Awake()
    {
        GetComponent<Button>().onClick.AddListener(new UnityAction(OnButtonPressed));
    }

    void OnButtonPressed()
    {
        LanguageWindow.OnLanguageButtonPressed(Language);
    }
}
