using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System;
using System.IO;
using System.Reflection;

/// <summary>
/// Root is ItemConfig with an Items list of Item entries (equipment and sets).
/// </summary>
[Serializable]
[XmlRoot("ItemConfig")]
public class ItemConfig
{
	[XmlArray("Items"), XmlArrayItem("Item")]
	public List<Item> itemList;

	//===============================
	public ItemConfig()
	{
		itemList = new List<Item>(); //Initilize in constructor..
	}

	public virtual void Init(){
		
	}
	
	/// <summary>
	/// Loads into a temporary object and copies all fields onto this instance.
	/// </summary>
	public virtual void Init(string xml){
		XmlSerializer serializer = new XmlSerializer(typeof(ItemConfig));
		ItemConfig obj = serializer.Deserialize(XmlReader.Create(new StringReader(xml))) as ItemConfig;
		
		UpdateForType( typeof(ItemConfig) , obj , this);
	}
	
	public virtual string GetXML(){
		XmlSerializer serializer = new XmlSerializer(typeof(ItemConfig));
		StringWriter textWriter = new StringWriter();
		serializer.Serialize(textWriter, this);
		
		return textWriter.ToString();
	}
	
	/// <summary>
	/// Reflection copy of every instance field.
	/// </summary>
	public virtual void UpdateForType(Type type , ItemConfig source , ItemConfig destination){
		FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		
		foreach (var f in fields)
			f.SetValue(destination, f.GetValue(source));
	}
}
