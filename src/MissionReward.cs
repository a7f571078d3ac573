using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// A reward as attributes, e.g. Type="Exp" Amount="100" or Type="Diamond" Amount="5".
/// </summary>
[System.Serializable()]
public class MissionReward {
	[XmlAttribute("Type")]
	public string Type;

	[XmlAttribute("Amount")]
	public int Amount;

	public MissionReward(){
	}
}
