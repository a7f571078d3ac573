/*
 * Describes one spell for XML: Type, Id and Name are attributes, and the other public fields are
 * child elements, with init left out because it is private. Both constructors first set string
 * defaults, so strings missing from the XML read as empty or "NA" rather than null.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

[System.Serializable()]
public class Spell {
	[XmlAttribute("Type")]
	public string Type;
	
	[XmlAttribute("Id")]
	public string Id;
	
	[XmlAttribute("Name")]
	public string Name;
	
	public int Level;
	
	public int Atk;
	
	public float CastTime;
	
	public float CoolDown;
	
	public int ManaUse;
	
	public string Detail;
	
	public int SpellPoint;
	
	public string Target;
	
	public float Radius;
	
	public string Effect1;
	
	public string Effect2;
	
	public float EffectChance;
	
	public float Duration;
	
	public float AttackEvery;
	
	public int AddDamage;
	
	public string UpgradeDetail;
	
	public string Require;
	
	public int CostMoney;
	
	public int CostGem;
	
	public float CastDistance;

	bool init;
	
	public Spell(){
		if (init)
			return;
		
		Type = string.Empty;
		Id = "NA";
		Name = "NA";
		Detail = "NA";
		Target = string.Empty;
		Effect1 = string.Empty;
		Effect2 = string.Empty;
		UpgradeDetail = string.Empty;
		Require = string.Empty;
		
		init = true;
	}
	
	/// <summary>
	/// Type, UpgradeDetail, Require, CostMoney and CostGem are not taken from the arguments and keep
	/// defaults.
	/// </summary>
	public Spell( string id , string name , int level , int atk , float castTime, float coolDown , float manaUse , string detail , int spellPoint , string target , float radius , string effect1 , string effect2 , float effectChance , float duration , float attackEvery , int addDamage , float castDistance){
		
		// init is false on a new object, so these defaults are always set and then overwritten by
		// the arguments below.
		if (!init){
			Type = string.Empty;
			Id = "NA";
			Name = "NA";
			Detail = "NA";
			Target = string.Empty;
			Effect1 = string.Empty;
			Effect2 = string.Empty;
			UpgradeDetail = string.Empty;
			Require = string.Empty;
			
			init = true;
		}
		
		this.Id = id;
		this.Name = name;
		this.Level = level;
		
		// Divides by 60, so a castTime of 120 is stored as 2.
		this.CastTime = castTime / 60;
		// The cast to int truncates toward zero, so 7.9 becomes 7.
		this.ManaUse = (int)manaUse;
		
		this.Atk = atk;
		
		this.CoolDown = coolDown;
		
		this.Detail = detail;
		
		this.SpellPoint = spellPoint;
		
		this.Target = target;
		
		this.Radius = radius;
		
		this.Effect1 = effect1;
		this.Effect2 = effect2;
		this.EffectChance = effectChance;
		
		this.Duration = duration;
		this.AttackEvery = attackEvery;
		
		this.AddDamage = addDamage;
		
		this.CastDistance = castDistance;
	}
}
