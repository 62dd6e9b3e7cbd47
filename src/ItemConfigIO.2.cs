using System;
using System.IO;
using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// Reads and writes the item upgrade table as XML: saving goes to the file under the project's data
/// folder, while loading goes through Resources.
/// </summary>
public class ItemConfigIO {

    public static string UnityFilePath
    {
        get
        {
            // Project-relative path of the same XML that ResourceFilePath and AbsoluteFilePath
            // point at.
            return "Assets/Resources/Balancing/ItemConfig.xml";
        }
    }

    public static string ResourceFilePath
    {
        get
        {
            // Resources.Load path, with no "Resources/" prefix and no ".xml" extension.
            return "Balancing/ItemConfig";
        }
    }

    public static string AbsoluteFilePath
    {
        get
        {
            return Path.Combine(Application.dataPath, "Resources/Balancing/ItemConfig.xml");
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
            // FileMode.Create truncates an existing file, so a failed Serialize can leave the file
            // partly written.
            using (FileStream stream = new FileStream(AbsoluteFilePath, FileMode.Create))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ItemConfigManager));
                serializer.Serialize(stream, ItemConfigManager.Instance);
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
            // If the asset is missing, t is null and t.text throws, which the catch below logs.
            TextAsset t = Resources.Load<TextAsset>(ResourceFilePath);

            using (StringReader stream = new StringReader(t.text))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ItemConfigManager));
                // Instance is replaced before the reload, so Instance is already set while
                // ReloadAfterDeserialization runs.
                ItemConfigManager.Instance = (ItemConfigManager)serializer.Deserialize(stream);
                ItemConfigManager.Instance.ReloadAfterDeserialization();
            }
        }
        catch (Exception e)
        {
            // Every failure is only logged, so after a failed load Instance can stay null.
            Debug.LogError("Sorry! Something went wrong in the Deserialization process. Corrupted file: " + ResourceFilePath);
            Debug.LogError(e);
        }
    }
}
