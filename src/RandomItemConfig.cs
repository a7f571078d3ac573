/*
 * Stores the random item table and converts it to and from XML text, with each item written as an
 * Item element under Items. Init(string) reads the text into a new RandomItemConfig and copies its
 * fields onto this object through UpdateForType. GetXML returns the current list serialized as
 * XML.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System;
using System.IO;
using System.Reflection;

[Serializable]
[XmlRoot("RandomItemConfig")]
public class RandomItemConfig
{
	[XmlArray("Items"), XmlArrayItem("Item")]
	public List<RandomItem> RandomItemList;
	
	//===============================
	public RandomItemConfig()
	{
		// Init(string) replaces this list with the deserialized one, so code that kept a reference
		// to the old list will not see the loaded items.
		RandomItemList = new List<RandomItem>(); //Initilize in constructor..
	}
	
	public virtual void Init(){
		
	}
	
	public virtual void Init(string xml){
		XmlSerializer serializer = new XmlSerializer(typeof(RandomItemConfig));
		RandomItemConfig obj = serializer.Deserialize(XmlReader.Create(new StringReader(xml))) as RandomItemConfig;
		
		UpdateForType( typeof(RandomItemConfig) , obj , this);
	}
	
	public virtual string GetXML(){
		XmlSerializer serializer = new XmlSerializer(typeof(RandomItemConfig));
		StringWriter textWriter = new StringWriter();
		serializer.Serialize(textWriter, this);
		
		return textWriter.ToString();
	}
	
	public virtual void UpdateForType(Type type , RandomItemConfig source , RandomItemConfig destination){
		FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		
		foreach (var f in fields)
			f.SetValue(destination, f.GetValue(source));
	}
}
