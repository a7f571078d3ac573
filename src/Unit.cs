/*
 * Holds one unit's stats for XML: Id is an attribute, and the remaining fields are child elements.
 * The parameterless constructor leaves strings null and numbers 0 until XmlSerializer fills them.
 * The other constructor copies each argument unchanged into the field of the same name.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

[System.Serializable()]
public class Unit {
	[XmlAttribute("Id")]
	public string Id;
	
	public string Name;

	public string NameEng;

	public int Hp;

	public int Atk;

	public int Def;

	public int Move;

	public float Aspd;
	
	public int Type;

	public int UnitType;

	public int Food;

	public int Money;

	public int Jewel;

	public float AtkRange;

	public Unit(){
	}

	public Unit(string id , string name , string nameEng, int hp, int atk , int def , int move, float aspd, int type, int unitType, int food, int money, int jewel, float atkRange ){

		this.Id = id;
		this.Name = name;
		this.NameEng = nameEng;

		this.Hp = hp;
		this.Atk = atk;
		this.Def = def;
		this.Move = move;
		this.Aspd = aspd;
		this.Type = type;
		this.UnitType = unitType;

		this.Food = food;
		this.Money = money;
		this.Jewel = jewel;
		
		this.AtkRange = atkRange;
	}
}
