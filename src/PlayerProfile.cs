/*
 * Holds a player's achievements and promo strings and converts them to and from XML text. GetXML
 * serializes the current object. Init(string) deserializes a separate PlayerProfile and then
 * copies each of its instance fields onto this one through UpdateForType, so existing references
 * to this profile see the loaded data. Init() with no argument does nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System;
using System.IO;
using System.Reflection;

[Serializable]
[XmlRoot("PlayerProfile")]
public class PlayerProfile
{
	[XmlArray("Achievements"), XmlArrayItem("Achievement")]
	public List<AchievementObject> achievements;

	[XmlArray("Promos"), XmlArrayItem("Promo")]
	public List<string> promos;

	//===============================
	public PlayerProfile()
	{
		achievements = new List<AchievementObject>(); //Initilize in constructor..
		
		promos = new List<string>(); 
	}

	public virtual void Init(){

	}

	public virtual void Init(string xml){
		XmlSerializer serializer = new XmlSerializer(typeof(PlayerProfile));
		PlayerProfile obj = serializer.Deserialize(XmlReader.Create(new StringReader(xml))) as PlayerProfile;
		
		// Field values are copied as references, so the lists made in the constructor are replaced
		// by the deserialized object's lists.
		UpdateForType( typeof(PlayerProfile) , obj , this);
	}

	public virtual string GetXML(){
		XmlSerializer serializer = new XmlSerializer(typeof(PlayerProfile));
		StringWriter textWriter = new StringWriter();
		serializer.Serialize(textWriter, this);
		
		return textWriter.ToString();
	}

	public virtual void UpdateForType(Type type , PlayerProfile source , PlayerProfile destination){
		FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		
		foreach (var f in fields)
			f.SetValue(destination, f.GetValue(source));
	}
}
