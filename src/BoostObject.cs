using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// A battle boost. Title and Description are text keys, ID is the sprite name, Stat is Hp, Mana, Atk, Def, Move or CastSpeed.
/// </summary>
[System.Serializable()]
public class BoostObject {
	[XmlAttribute("ID")]
	public string ID;

	public string Title;
	public string Description;
	public string Stat;
	public int Money;
	public int Diamond;
	public int Percent;

	public BoostObject(){
	}
}
