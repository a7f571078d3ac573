/*
 * Reads and writes the mission table as XML. Init(xml) parses the text into a throwaway
 * MissionConfig whose fields then replace this instance's, and GetXML serializes the current
 * state, nested levels and rewards included.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System;
using System.IO;
using System.Reflection;

/// <summary>
/// Root is MissionConfig with a Missions list of MissionObject entries.
/// </summary>
[Serializable]
[XmlRoot("MissionConfig")]
public class MissionConfig
{
	[XmlArray("Missions"), XmlArrayItem("Mission")]
	public List<MissionObject> objects;

	//===============================
	public MissionConfig()
	{
		objects = new List<MissionObject>(); //Initilize in constructor..
	}

	public virtual void Init(){
		
	}
	
	public virtual void Init(string xml){
		XmlSerializer serializer = new XmlSerializer(typeof(MissionConfig));
		// Deserialize throws on malformed XML or on a root element other than MissionConfig, so
		// bad input leaves this instance unchanged.
		MissionConfig obj = serializer.Deserialize(XmlReader.Create(new StringReader(xml))) as MissionConfig;
		
		UpdateForType( typeof(MissionConfig) , obj , this);
	}
	
	public virtual string GetXML(){
		XmlSerializer serializer = new XmlSerializer(typeof(MissionConfig));
		// A StringWriter reports UTF-16, so the returned text declares that encoding in its XML
		// header.
		StringWriter textWriter = new StringWriter();
		serializer.Serialize(textWriter, this);
		
		return textWriter.ToString();
	}
	
	/// <summary>
	/// Reflection copy of every instance field.
	/// </summary>
	public virtual void UpdateForType(Type type , MissionConfig source , MissionConfig destination){
		FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		
		foreach (var f in fields)
			f.SetValue(destination, f.GetValue(source));
	}
}
