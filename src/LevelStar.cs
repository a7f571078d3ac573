using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// Best stars of one stage, as attributes: Id (stage number as text) and Star.
/// </summary>
[System.Serializable()]
public class LevelStar {
	[XmlAttribute("Id")]
	public string Id;

	[XmlAttribute("Star")]
	public int Star;

	public LevelStar(){
	}

	public LevelStar(string id, int star){
		Id = id;
		Star = star;
	}
}
