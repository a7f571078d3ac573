using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// Cost of one building level; Id reads "barackwarrior_2".
/// </summary>
[System.Serializable()]
public class Building {
	[XmlAttribute("Id")]
	public string Id;

	public int Money;
	public int Gem;

	public Building(){
	}
}
