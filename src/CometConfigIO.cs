/*
 * Stores CometConfig as XML and reads it back. SaveData serializes CometConfig.Instance to a file
 * under Application.dataPath. LoadData reads the same XML through Resources and replaces
 * CometConfig.Instance with the result. Both methods catch every exception and only log it, so
 * callers never see a failure.
 */
using System;
using System.Security;
using System.IO;

using System.Xml.Serialization;
using UnityEngine;


public class CometConfigIO
{
    public static string UnityFilePath
    {
        get
        {
            return "Assets/Resources/Balancing/CometConfig.xml";
        }
    }

    public static string ResourceFilePath
    {
        get
        {
            // Resources.Load takes a path relative to a Resources folder, without the file
            // extension, so this names the same XML file as AbsoluteFilePath.
            return "Balancing/CometConfig";
        }
    }

    public static string AbsoluteFilePath
    {
        get
        {
            return Path.Combine(Application.dataPath, "Resources/Balancing/CometConfig.xml");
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
            // FileMode.Create overwrites any existing file, so each save replaces the whole file.
            using (FileStream outFile = new FileStream(AbsoluteFilePath, FileMode.Create))
            {
                XmlSerializer xmlTool = new XmlSerializer(typeof(CometConfig));
                // Reading Instance here triggers a load first if no config exists yet.
                xmlTool.Serialize(outFile, CometConfig.Instance);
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
            TextAsset asset = Resources.Load<TextAsset>(ResourceFilePath);
            // If no asset is found at this path, Resources.Load returns null and asset.text
            // throws, which the catch below logs.
            using (StringReader strRead = new StringReader(asset.text))
            {
                XmlSerializer xmlTool = new XmlSerializer(typeof(CometConfig));
                CometConfig.Instance = (CometConfig)xmlTool.Deserialize(strRead);
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("Sorry! Something went wrong in the Deserialization process. Corrupted file: " + ResourceFilePath);
            Debug.LogError(ex);
        }
    }
}
