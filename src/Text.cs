using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// One localised entry: ID is an attribute, the rest child elements. The sprite names and the
/// tutorial target default to the literal "null" (no sprite, no target) when an entry omits them.
/// </summary>
[System.Serializable()]
public class Text {
	[XmlAttribute("ID")]
	public string ID;
	
	public string EN;
	
	public string TH;
	
	public string L_SpriteName;
	
	public string R_SpriteName;
	
	public string TutorialTarget;
	
	public string SpriteName;
	
	public Text(){
		L_SpriteName = "null";
		R_SpriteName = "null";
		TutorialTarget = "null";
		SpriteName = "null";
	}
}
