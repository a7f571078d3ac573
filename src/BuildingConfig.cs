/*
 * Loads and saves building-level costs as XML. Init(xml) deserializes a temporary BuildingConfig
 * and copies its fields onto this instance through UpdateForType, and GetXML writes the current
 * list back out, so the two round-trip.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System;
using System.IO;
using System.Reflection;

/// <summary>
/// Root is BuildingConfig with a Buildings list of Building entries (cost per building level).
/// </summary>
[Serializable]
[XmlRoot("BuildingConfig")]
public class BuildingConfig
{
	/// <summary>
	/// Each entry is written as a Building element inside a Buildings wrapper, with Id as an
	/// attribute and Money and Gem as child elements.
	/// </summary>
	[XmlArray("Buildings"), XmlArrayItem("Building")]
	public List<Building> buildingList;

	//===============================
	public BuildingConfig()
	{
		buildingList = new List<Building>(); //Initilize in constructor..
	}

	public virtual void Init(){
		
	}
	
	public virtual void Init(string xml){
		XmlSerializer serializer = new XmlSerializer(typeof(BuildingConfig));
		BuildingConfig obj = serializer.Deserialize(XmlReader.Create(new StringReader(xml))) as BuildingConfig;
		
		// The copy is shallow: this instance ends up holding the deserialized list object itself,
		// and any list it held before is dropped.
		UpdateForType( typeof(BuildingConfig) , obj , this);
	}
	
	public virtual string GetXML(){
		XmlSerializer serializer = new XmlSerializer(typeof(BuildingConfig));
		StringWriter textWriter = new StringWriter();
		serializer.Serialize(textWriter, this);
		
		return textWriter.ToString();
	}
	
	/// <summary>
	/// Reflection copy of every instance field.
	/// </summary>
	public virtual void UpdateForType(Type type , BuildingConfig source , BuildingConfig destination){
		FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		
		foreach (var f in fields)
			f.SetValue(destination, f.GetValue(source));
	}
}
