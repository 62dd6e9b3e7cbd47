/*
 * A Text whose string LocalizationManager looks up from an identifier and language. It reloads at
 * Start, on every global language change and whenever either property is set. ExecuteInEditMode
 * lets Start run in the editor, so the text shows there too.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
[AddComponentMenu("UI/Localized Text", 11)]
public class LocalizedText : Text
{
    [SerializeField]
    private string m_identifier;
    [SerializeField]
    private ELanguage m_language;

    protected override void Start()
    {
        UpdateText();
        // Removed in OnDestroy; otherwise the static event would keep calling this destroyed
        // component.
        LocalizationManager.OnLanguageChanged += UpdateText;
    }

    void OnDestroy()
    {
        LocalizationManager.OnLanguageChanged -= UpdateText;
    }

    public void UpdateText()
    {
        text = LocalizationManager.GetLocalizedText(m_identifier, m_language);
    }

    public string Identifier
    {
        get { return m_identifier; }
        set { m_identifier = value; UpdateText(); }
    }

    public ELanguage Language
    {
        get { return m_language; }
        set { m_language = value; text = LocalizationManager.GetLocalizedText(m_identifier, m_language); }
    }
}
