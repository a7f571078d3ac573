using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// Stage needed (Id) for one building level (Unlock, e.g. "barackwarrior_2").
/// </summary>
[System.Serializable()]
public class LevelCity {
	[XmlAttribute("Id")]
	public string Id;

	public string Unlock;

	public LevelCity(){
	}
}
