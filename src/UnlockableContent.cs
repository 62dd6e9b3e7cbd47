/*
 * XML-serializable record of one unlockable entry, with GUID, name, type and index each mapped to
 * a Galaxy_Content_ attribute; XmlSerializer needs the parameterless constructor.
 */
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public class UnlockableContent
{
    public UnlockableContent() : base() {
        
    }

    [XmlAttribute("Galaxy_Content_GUID")]
    public string GUID { get; set; }

    [XmlAttribute("Galaxy_Content_Name")] 
    public string LevelName { get; set; }

    [XmlAttribute("Galaxy_Content_Type")] 
    public EUnlockType UnlockType { get; set; }

    [XmlAttribute("Galaxy_Content_Index")]
    public int Index { get; set; }
}
