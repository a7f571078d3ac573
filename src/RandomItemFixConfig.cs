/*
 * Stores per-stage item limits and converts them to and from XML text rooted at
 * RandomItemFixConfig. Init(string) deserializes the text into a separate object and copies every
 * instance field onto this one through UpdateForType. GetXML returns the current state as XML.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System;
using System.IO;
using System.Reflection;

[Serializable]
[XmlRoot("RandomItemFixConfig")]
public class RandomItemFixConfig
{
	/// <summary>
	/// Written as a Stages element that holds one Stage element per RandomItemFix, with each
	/// LimitRandomItems list nested inside its Stage.
	/// </summary>
	[XmlArray("Stages"), XmlArrayItem("Stage")]
	public List<RandomItemFix> StageList;
	
	//===============================
	public RandomItemFixConfig()
	{
		StageList = new List<RandomItemFix>(); //Initilize in constructor..
	}
	
	public virtual void Init(){
		
	}
	
	public virtual void Init(string xml){
		XmlSerializer serializer = new XmlSerializer(typeof(RandomItemFixConfig));
		RandomItemFixConfig obj = serializer.Deserialize(XmlReader.Create(new StringReader(xml))) as RandomItemFixConfig;
		
		UpdateForType( typeof(RandomItemFixConfig) , obj , this);
	}
	
	public virtual string GetXML(){
		XmlSerializer serializer = new XmlSerializer(typeof(RandomItemFixConfig));
		StringWriter textWriter = new StringWriter();
		serializer.Serialize(textWriter, this);
		
		return textWriter.ToString();
	}
	
	public virtual void UpdateForType(Type type , RandomItemFixConfig source , RandomItemFixConfig destination){
		FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		
		foreach (var f in fields)
			f.SetValue(destination, f.GetValue(source));
	}
}
