/// <summary>
/// A text bound to an id that refreshes itself whenever the global language changes.
/// </summary>
public class LocalizedString
{
    private string m_id;
    private string m_text;


    // Konstruktoren

    public LocalizedString(string id)
    {
        ID = id;

        // The static event holds this instance only weakly, so an unused LocalizedString can be
        // collected; its handler then unsubscribes itself at the next language change.
        System.WeakReference self = new System.WeakReference(this);
        LanguageChangedDelegate update = null;
        update = () => { LocalizedString s = self.Target as LocalizedString; if (s != null) s.Update(); else LocalizationManager.OnLanguageChanged -= update; };
        LocalizationManager.OnLanguageChanged += update;
    }

    // Eigenschaften

    public string ID 
    {
        get { return m_id; }
        set
        {
            m_id = value;
            // Setting the id fetches the text right away for the current language.
            Text = LocalizationManager.GetLocalizedText(m_id, ELanguage.Auto);
        }
    }

    public string Text 
    { 
        get { return m_text; }
        set { m_text = value; }
    }



    // Functions

    public void Update()
    {
        Text = LocalizationManager.GetLocalizedText(m_id, ELanguage.Auto);
    }

    public override string ToString()
    {
        return Text;
    }


    public static string ByID(string id, ELanguage language = ELanguage.Auto) 
    {
        return LocalizationManager.GetLocalizedText(id, language);
    }

    // Implicit Operator Overloading

    public static implicit operator LocalizedString(string id)
    {
        return new LocalizedString(id);
    }

    public static implicit operator string(LocalizedString locaString)
    {
        return locaString.Text;
    }
}
