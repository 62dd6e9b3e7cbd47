/*
 * Reads and writes the research balancing data as XML. SaveData serializes
 * ResearchConfigManager.Instance to a file under Application.dataPath. LoadData reads the same
 * data as a Resources text asset, deserializes it into Instance and then calls
 * ReloadAfterDeserialization to rebuild the lookups. Errors in either method are logged, not
 * thrown.
 */
using System;
using System.IO;
using UnityEngine;
using System.Xml.Serialization;

public class ResearchConfigIO {
    public static string UnityFilePath
    {
        get
        {
            // Interne Datenbank für die Werte und Daten der Forschung.
            return "Assets/Resources/Balancing/ResearchConfig.xml";
        }
    }

    public static string ResourceFilePath
    {
        get
        {
            // A Resources.Load path: relative to a Resources folder and without the .xml
            // extension.
            return "Balancing/ResearchConfig";
        }
    }

    public static string AbsoluteFilePath
    {
        get
        {
            return Path.Combine(Application.dataPath, "Resources/Balancing/ResearchConfig.xml");
        }
    }

    public static bool FileExists()
    {
        return File.Exists(AbsoluteFilePath);
    }

    public static void SaveData()
    {
        try
        {
            using (FileStream stream = new FileStream(AbsoluteFilePath, FileMode.Create))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ResearchConfigManager));
                // Reading Instance here can itself trigger a load or Init when no instance exists
                // yet; FileMode.Create overwrites any existing file.
                serializer.Serialize(stream, ResearchConfigManager.Instance);
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Sorry! Could not save the following file: " + AbsoluteFilePath);
            Debug.LogError(e);
        }
    }

    public static void LoadData()
    {
        try
        {
            TextAsset t = Resources.Load<TextAsset>(ResourceFilePath);

            // If the asset is missing, t is null, so the exception is caught and logged and
            // Instance is not assigned.
            using (StringReader stream = new StringReader(t.text))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ResearchConfigManager));
                ResearchConfigManager.Instance = (ResearchConfigManager)serializer.Deserialize(stream);
                ResearchConfigManager.Instance.ReloadAfterDeserialization();
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Sorry! Something went wrong in the Deserialization process. Corrupted file: " + ResourceFilePath);
            Debug.LogError(e);
        }
    }
}
