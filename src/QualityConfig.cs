/*
 * Keeps a list of hardware tiers and moves it between objects and XML text, using HardwardLevels
 * and HardwardLevel as the list and item element names. Loading parses the text into a new
 * QualityConfig and copies its fields onto this one by reflection. GetXML writes the current list
 * back out.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System;
using System.IO;
using System.Reflection;

[Serializable]
[XmlRoot("QualityConfig")]
public class QualityConfig
{
	[XmlArray("HardwardLevels"), XmlArrayItem("HardwardLevel")]
	public List<HardwardLevel> levels;

	//===============================
	public QualityConfig()
	{
		levels = new List<HardwardLevel>(); //Initilize in constructor..
	}

	public virtual void Init(){

	}

	public virtual void Init(string xml){
		XmlSerializer serializer = new XmlSerializer(typeof(QualityConfig));
		// Deserialize throws on malformed XML before any field is copied, so a failed Init leaves
		// this object as it was.
		QualityConfig obj = serializer.Deserialize(XmlReader.Create(new StringReader(xml))) as QualityConfig;
		
		UpdateForType( typeof(QualityConfig) , obj , this);
	}

	public virtual string GetXML(){
		XmlSerializer serializer = new XmlSerializer(typeof(QualityConfig));
		StringWriter textWriter = new StringWriter();
		serializer.Serialize(textWriter, this);
		
		return textWriter.ToString();
	}

	public virtual void UpdateForType(Type type , QualityConfig source , QualityConfig destination){
		FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		
		foreach (var f in fields)
			f.SetValue(destination, f.GetValue(source));
	}
}
