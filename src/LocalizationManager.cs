/*
 * Loads an XML localization table from the Resources text asset Localization/Localization into the
 * static Oasis tree and picks the active language from a saved player preference or from the
 * device's system language. GetLocalizedText calls Initialize on first use. It resolves the
 * requested or active language to an abbreviation through FindLanguageAbbreviation, finds the
 * first matching language node and element, and passes the text through TryReplaceTags to fill
 * [VAR_...] tags with live game values. Setting GlobalLanguage saves the choice and raises
 * OnLanguageChanged so listeners can fetch their text again.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using System.Text.RegularExpressions;
using System.Linq;
using UnityEngine;

public class LocalizationManager
{
    /// <summary>
    /// Root of the deserialized table; stays null if loading fails, and GetLocalizedText then
    /// returns a placeholder instead of text.
    /// </summary>
    public static Oasis Oasis;
    /// <summary>
    /// Set only after the whole of Initialize succeeds, so a failed load is attempted again on
    /// every later GetLocalizedText call.
    /// </summary>
    private static bool IsInitialized = false;

    private static ELanguage globalLanguage;
    /// <summary>
    /// Fallback used by FindLanguageAbbreviation when GlobalLanguage is Auto; Initialize overwrites
    /// it with the language it chooses.
    /// </summary>
    public static ELanguage DefaultLanguage = ELanguage.English;

    public static event LanguageChangedDelegate OnLanguageChanged;

    /// <summary>
    /// These values must equal the Name of the language nodes in the XML; any ELanguage without an
    /// entry here, such as Auto or ID, resolves to a marker string instead.
    /// </summary>
    private static Dictionary<ELanguage, string> LanguageAbbreviation = new Dictionary<ELanguage, string>() {
        {ELanguage.English, "en_us"},
        {ELanguage.German, "de_de"},
        {ELanguage.French, "fr_fr"},
        {ELanguage.Polish, "pl_pl"},
        {ELanguage.Russian, "ru_ru"},
        {ELanguage.Spanish, "sp_sp"},
    };

    public static ELanguage GlobalLanguage
    {
        get
        {
            return globalLanguage;
        }
        // Writes the enum name, which Initialize later reads back with Enum.Parse, and raises the
        // event even when the value has not changed.
        set
        {
            globalLanguage = value;

            PlayerPrefs.SetString("GlobalGameLanguage", globalLanguage.ToString());

            if (OnLanguageChanged != null)
            {
                OnLanguageChanged();
            }
        }
    }

    public static void Initialize()
    {
        try
        {
            // If the text asset is missing or the XML does not match Oasis, the exception is
            // caught below and only logged, leaving IsInitialized false.
            XmlSerializer serializer = new XmlSerializer(typeof(Oasis));
            TextAsset t = Resources.Load<TextAsset>("Localization/Localization");
            using (StringReader reader = new StringReader(t.text))
            {
                Oasis = serializer.Deserialize(reader) as Oasis;
            }

            if (PlayerPrefs.HasKey("GlobalGameLanguage"))
            {
                string prefString = PlayerPrefs.GetString("GlobalGameLanguage");
                // Enum.Parse throws for a saved name that is not an ELanguage member; the catch
                // below then leaves IsInitialized false even though Oasis may already be loaded.
                GlobalLanguage = (ELanguage)Enum.Parse(typeof(ELanguage), prefString);
                DefaultLanguage = GlobalLanguage;
            }
            else
            {
                // Assigning through the property instead of the field means a first run also
                // stores the preference and raises OnLanguageChanged; any system language not
                // listed falls back to English.
                SystemLanguage systemLanguage = Application.systemLanguage;
                switch (systemLanguage)
                {
                    case SystemLanguage.English:
                        GlobalLanguage = ELanguage.English;
                        DefaultLanguage = ELanguage.English;
                        break;
                    case SystemLanguage.German:
                        GlobalLanguage = ELanguage.German;
                        DefaultLanguage = ELanguage.German;
                        break;
                    case SystemLanguage.French:
                        GlobalLanguage = ELanguage.French;
                        DefaultLanguage = ELanguage.French;
                        break;
                    case SystemLanguage.Polish:
                        GlobalLanguage = ELanguage.Polish;
                        DefaultLanguage = ELanguage.Polish;
                        break;
                    case SystemLanguage.Russian:
                        GlobalLanguage = ELanguage.Russian;
                        DefaultLanguage = ELanguage.Russian;
                        break;
                    case SystemLanguage.Spanish:
                        GlobalLanguage = ELanguage.Spanish;
                        DefaultLanguage = ELanguage.Spanish;
                        break;
                    default:
                        GlobalLanguage = ELanguage.English;
                        DefaultLanguage = ELanguage.English;
                        break;
                }
            }

            IsInitialized = true;
        }
        catch (Exception ex)
        {
            Debug.Log(ex.Message);
        }
    }

    /// <summary>
    /// Passing Auto uses the active language. The ID check runs before any loading, so in that mode
    /// an id such as "Play" yields "&lt;Play&gt;" even when no table exists.
    /// </summary>
    public static string GetLocalizedText(string id, ELanguage language = ELanguage.Auto)
    {
        if(GlobalLanguage == ELanguage.ID)
        {
            return string.Format("<{0}>", id);
        }

        if(!IsInitialized)
        {
            Initialize();
        }

        if(Oasis == null)
        {
            return "<Oasis is null>";
        }

        if(id == string.Empty)
        {
            return "<EMPTY ID>";
        }

        // Both lookups take the first match, so a duplicate language node or identifier later in
        // the XML is ignored.
        string langAbbr = FindLanguageAbbreviation(language);

        // find language
        OasisLanguage lang = Oasis.Assets.FirstOrDefault(e => (e as OasisLanguage).Name == langAbbr) as OasisLanguage;
        if(lang != null)
        {
            // find id
            OasisElement element = lang.Assets.FirstOrDefault(e => e.Identifier == id);
            if(element != null)
            {
                return TryReplaceTags(element.Text);
            }

            // "language found" means the language node exists but has no element with this id;
            // "nothing found" means no node matched the abbreviation.
            return "language found";
        }

        return "nothing found";
    }

    /// <summary>
    /// The lazy pattern matches each bracketed tag separately. Each match replaces every copy of
    /// that tag, so a repeated tag is filled on its first match, and unknown tags stay as they are.
    /// Level values are shown plus 2: an active water config at Level 1 prints "3".
    /// </summary>
    static string TryReplaceTags(string input)
    {
        MatchCollection matches = Regex.Matches(input, @"\[VAR_.*?\]");

        foreach (Match match in matches)
        {
            switch (match.Value)
            {
                case "[VAR_WATERLEVEL]":
                    input = input.Replace(match.Value, (ItemConfigManager.Instance.GetActiveConfig(EBlockType.Water).Level + 2).ToString());
                    break;
                case "[VAR_GOLDLEVEL]":
                    input = input.Replace(match.Value, (ItemConfigManager.Instance.GetActiveConfig(EBlockType.Gold).Level + 2).ToString());
                    break;
                case "[VAR_CRYSTALSLEVEL]":
                    input = input.Replace(match.Value, (ItemConfigManager.Instance.GetActiveConfig(EBlockType.Crystal).Level + 2).ToString());
                    break;
                case "[VAR_MINERALSLEVEL]":
                    input = input.Replace(match.Value, (ItemConfigManager.Instance.GetActiveConfig(EBlockType.Minerals).Level + 2).ToString());
                    break;
                case "[VAR_DEUTERIUMLEVEL]":
                    input = input.Replace(match.Value, (ItemConfigManager.Instance.GetActiveConfig(EBlockType.Deuterium).Level + 2).ToString());
                    break;

                case "[VAR_ENERGYLEVEL]":
                    input = input.Replace(match.Value, (ResearchConfigManager.Instance.GetActiveConfig(EResearchType.Energy).Level + 2).ToString());
                    break;
                case "[VAR_COMETLEVEL]":
                    input = input.Replace(match.Value, (ResearchConfigManager.Instance.GetActiveConfig(EResearchType.Comet).Level + 2).ToString());
                    break;
                case "[VAR_MININGLEVEL]":
                    input = input.Replace(match.Value, (ResearchConfigManager.Instance.GetActiveConfig(EResearchType.Mining).Level + 2).ToString());
                    break;
                case "[VAR_DIAMONDLEVEL]":
                    input = input.Replace(match.Value, (ResearchConfigManager.Instance.GetActiveConfig(EResearchType.Diamond).Level + 2).ToString());
                    break;
                case "[VAR_CONTAINERLEVEL]":
                    input = input.Replace(match.Value, (ResearchConfigManager.Instance.GetActiveConfig(EResearchType.Container).Level + 2).ToString());
                    break;

                // Uses the current move count of the grid instance as it is.
                case "[VAR_MOVESLEFT]":
                    input = input.Replace(match.Value, BaseGrid.Instance.MovesLeft.ToString());
                    break;
            }
        }

        return input;
    }

    /// <summary>
    /// Auto resolves to GlobalLanguage unless that is Auto too, then to DefaultLanguage; for
    /// example Auto with GlobalLanguage German gives "de_de".
    /// </summary>
    public static string FindLanguageAbbreviation(ELanguage language)
    {
        if (language == ELanguage.Auto)
        {
            language = GlobalLanguage != ELanguage.Auto ? GlobalLanguage : DefaultLanguage;
        }

        return (LanguageAbbreviation.ContainsKey(language)) ? LanguageAbbreviation[language] : "<LANGUAGE NOT FOUND>";
    }
}
