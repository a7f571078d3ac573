using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System;
using System.IO;
using System.Reflection;

/// <summary>
/// The player's hero: money, gems, level, building levels, equipment and spells.
/// </summary>
[Serializable]
[XmlRoot("HeroProfile")]
public class HeroProfile
{
	public int Money;
	public int Gem;
	public int Exp;
	public int Level;
	public int SpellPoint;
	public int ActiveSpell;
	public int PassiveSpell;
	public int Spell1;
	public int Spell2;
	public int Spell3;
	public int Spell4;
	public int LevelFarm;
	public int LevelWarrior;
	public int LevelArcher;
	public int LevelHeavy;
	public int LevelRanger;
	public int LevelKnight;
	public int PlayTimes;
	public int PurchaseCount;

	// The literal "null" marks an empty equipment slot.
	public string Body;
	public string Foots;
	public string Acc;
	public string Staff;

	[XmlArray("Items"), XmlArrayItem("Item")]
	public List<string> ItemsList;

	[XmlArray("Spells"), XmlArrayItem("Spell")]
	public List<string> SpellsList;

	// Spell names in the battle slots; "null" marks an empty slot.
	[XmlArray("SpellsUse"), XmlArrayItem("Spell")]
	public List<string> SpellsUseList;

	//===============================
	public HeroProfile()
	{
		Level = 1;
		Body = Foots = Acc = Staff = "null";
		ItemsList = new List<string>(); //Initilize in constructor..
		SpellsList = new List<string>();
		SpellsUseList = new List<string>();
	}

	public virtual void Init(){
		
	}
	
	/// <summary>
	/// Loads into a temporary object and copies all fields onto this instance.
	/// </summary>
	public virtual void Init(string xml){
		XmlSerializer serializer = new XmlSerializer(typeof(HeroProfile));
		HeroProfile obj = serializer.Deserialize(XmlReader.Create(new StringReader(xml))) as HeroProfile;
		
		UpdateForType( typeof(HeroProfile) , obj , this);
	}
	
	public virtual string GetXML(){
		XmlSerializer serializer = new XmlSerializer(typeof(HeroProfile));
		StringWriter textWriter = new StringWriter();
		serializer.Serialize(textWriter, this);
		
		return textWriter.ToString();
	}
	
	/// <summary>
	/// Reflection copy of every instance field.
	/// </summary>
	public virtual void UpdateForType(Type type , HeroProfile source , HeroProfile destination){
		FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		
		foreach (var f in fields)
			f.SetValue(destination, f.GetValue(source));
	}
}
