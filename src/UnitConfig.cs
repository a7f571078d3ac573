/*
 * Holds the unit list and converts it to and from XML text, with each unit written as a Unit
 * element under Units. Init(string) deserializes the text into a separate UnitConfig, and
 * UpdateForType copies its fields onto this instance. GetXML serializes the current list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System;
using System.IO;
using System.Reflection;

[Serializable]
[XmlRoot("UnitConfig")]
public class UnitConfig
{
	[XmlArray("Units"), XmlArrayItem("Unit")]
	public List<Unit> unitList;
	
	//===============================
	public UnitConfig()
	{
		unitList = new List<Unit>(); //Initilize in constructor..
	}
	
	public virtual void Init(){
		
	}
	
	public virtual void Init(string xml){
		XmlSerializer serializer = new XmlSerializer(typeof(UnitConfig));
		UnitConfig obj = serializer.Deserialize(XmlReader.Create(new StringReader(xml))) as UnitConfig;
		
		UpdateForType( typeof(UnitConfig) , obj , this);
	}
	
	public virtual string GetXML(){
		XmlSerializer serializer = new XmlSerializer(typeof(UnitConfig));
		StringWriter textWriter = new StringWriter();
		serializer.Serialize(textWriter, this);
		
		return textWriter.ToString();
	}
	
	public virtual void UpdateForType(Type type , UnitConfig source , UnitConfig destination){
		// BindingFlags.NonPublic would include private fields, but UnitConfig declares only
		// unitList, so that list reference is all that gets copied.
		FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		
		foreach (var f in fields)
			f.SetValue(destination, f.GetValue(source));
	}
}
