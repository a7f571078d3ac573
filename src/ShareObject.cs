using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// One share post; empty fields fall back to the "default" entry.
/// </summary>
[System.Serializable()]
public class ShareObject {
	[XmlAttribute("ID")]
	public string ID;

	public string Description;
	public string Link;
	public string Name;
	public string Picture;
	public string Caption;

	public ShareObject(){
	}
}
