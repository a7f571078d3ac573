using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// Hero stats for one level. Only Id is an attribute ("100_<level>"); the rest are child elements.
/// </summary>
[System.Serializable()]
public class Hero {
	[XmlAttribute("Id")]
	public string Id;

	public int ExpToLv;
	public int MaxUnitCreate;
	public int Hp;
	public int Mana;
	public int Atk;
	public int Def;
	public int Move;
	public int CastSpeed;
	public float Aspd;
	public float HpRegen;
	public float ManaRegen;
	public float AtkRange;

	public Hero(){
	}
}
