/*
 * Holds one achievement entry for XML storage: ID is written as an attribute, while Amount and
 * Claimed are written as child elements.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

[System.Serializable()]
public class AchievementObject {
	[XmlAttribute("ID")]
	public string ID;

	public int Amount;

	public int Claimed;

	public AchievementObject(){

	}

	public AchievementObject(string id , int amount , int claimed){
		this.ID = id;
		this.Amount = amount;
		this.Claimed = claimed;
	}
}
