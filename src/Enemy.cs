using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// Stats of an enemy unit ("001_1".. kind_level), tower ("EU101_1"), trap ("EU121_1") or boss ("EU500_n"). Type 1 is melee.
/// </summary>
[System.Serializable()]
public class Enemy {
	[XmlAttribute("Id")]
	public string Id;

	public int Type;
	public int UnitType;
	public int Hp;
	public int Atk;
	public int Def;
	public int Move;
	public float Aspd;
	public float AtkRange;

	public Enemy(){
	}
}
