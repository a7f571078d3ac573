using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// One equipment item or set. Position is body, foot, acc, staff or set; StatUpgrade reads "Hp:50,Atk:3"; Detail reads "Hp+50 Atk+3".
/// </summary>
[System.Serializable()]
public class Item {
	[XmlAttribute("Id")]
	public string Id;

	public string Position;
	public string StatUpgrade;
	public string Detail;
	public string SetID;
	public int Money;
	public int Gem;
	public int Hp;
	public int Atk;
	public int Def;
	public int Move;
	public int Mana;
	public float Aspd;
	public float HpRegen;
	public float ManaRegen;
	public float CastSpeed;

	public Item(){
	}
}
