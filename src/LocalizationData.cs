using UnityEngine;
using System.Xml.Serialization;


// oasis element and oasis language are redundant, lol
// <Oasis>
//  <OasisLanguageCollection>
//		<OasisLanguage name="English">
//   	  <OasisElementCollection>
//			<OasisElement id = "test" value="testEnglish"/>
//			<OasisElement id = "other" value="otherEnglish"/>
//		  </OasisElementCollection>
//		</OasisLanguage>
//
//		<OasisLanguage name="Deutsch">
//   	 <OasisElementCollection>
//			<OasisElement id = "test" value="testDeutsch"/>
//			<OasisElement id = "other" value="otherDeutsch"/>
//		  </OasisElementCollection>
//		</OasisLanguage>
//  </OasisLanguageCollection>
// </Oasis>

public class LocalizationData {
}


// struct: OasisElementCollection {
//      OasisElement[]: OasisElement {id, value}
// }
//
//struct OasisLanguageCollection {
//      OasisLanguage[]: OasisLanguage {name, OasisElementCollection}
// }


[XmlRoot("Oasis")]
public class Oasis {

    /// <summary>
    /// Maps to the OasisLanguageCollection element holding OasisLanguage items, as in the sample
    /// above.
    /// </summary>
    [XmlArrayItem("OasisLanguage")]
    [XmlArray("OasisLanguageCollection")]
	public OasisLanguage[] Assets { get; set; }
}

[XmlRoot("OasisLanguage")]
public class OasisLanguage{
	/// <summary>
	/// Language name read from the name attribute.
	/// </summary>
	[XmlAttribute("name")]
	public string Name { get; set; }

    /// <summary>
    /// Each language holds its own list of id and value pairs.
    /// </summary>
    [XmlArrayItem("OasisElement")]
    [XmlArray("OasisElementCollection")]
	public OasisElement[] Assets { get; set; }
}

[XmlRoot("OasisElement")]
public class OasisElement{
	/// <summary>
	/// Key looked up per language.
	/// </summary>
	[XmlAttribute("id")]
	public string Identifier { get; set; }
	[XmlAttribute("value")]
	public string Text { get; set; }
}
