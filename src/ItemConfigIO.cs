/*
 * Saves and loads the ItemConfigManager singleton as XML. Saving writes the whole instance to the
 * absolute path under Application.dataPath. Loading reads the same file through Resources as a
 * TextAsset, replaces the singleton with the result and then calls ReloadAfterDeserialization on
 * it. Errors in either direction are logged to the console and never thrown to the caller.
 */
using UnityEngine;
using System.IO;
using System.Xml.Serialization;
using System;

public class ItemConfigIO
{
    public ItemConfigIO ()
    {

    }


    public static string UnityFilePath { get { return "Assets/Resources/Balancing/ItemConfig.xml"; } }
	public static string ResourceFilePath { get { return "Balancing/ItemConfig"; } }
    public static string AbsoluteFilePath { get { return Path.Combine(Application.dataPath, "Resources/Balancing/ItemConfig.xml"); } }


    public static bool FileExists()
    {
        return File.Exists(AbsoluteFilePath);
    }

    public static void SaveData()
    {
        try
        {
            // FileMode.Create replaces any existing file at this path, or creates it if absent.
            using (FileStream stream = new FileStream(AbsoluteFilePath, FileMode.Create))
            {
                XmlSerializer xmls = new XmlSerializer(typeof(ItemConfigManager));
                xmls.Serialize(stream, ItemConfigManager.Instance);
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
			// Resources.Load takes the path without its extension. If the asset is missing, asset
			// is null and reading .text throws, so the catch logs it and Instance stays as it was.
			TextAsset asset = Resources.Load<TextAsset>(ResourceFilePath);
			using (StringReader stream = new StringReader(asset.text))
            {
                XmlSerializer xmls = new XmlSerializer(typeof(ItemConfigManager));

                // The assignment only happens when Deserialize succeeds, so a malformed file
                // leaves the old singleton in place and skips the reload call.
                ItemConfigManager.Instance = (ItemConfigManager)xmls.Deserialize(stream);

                ItemConfigManager.Instance.ReloadAfterDeserialization();
            }
        }
        catch (Exception e)
        {
			Debug.LogError("Sorry! Something went wrong in the Deserialization process. Corrupted file: " + ResourceFilePath);
			Debug.LogError(e);
        }
    }
}
