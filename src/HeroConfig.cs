using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System;
using System.IO;
using System.Reflection;

/// <summary>
/// Root is HeroConfig with a Heroes list of Hero entries, one per hero level ("100_<level>").
/// </summary>
[Serializable]
[XmlRoot("HeroConfig")]
public class HeroConfig
{
	[XmlArray("Heroes"), XmlArrayItem("Hero")]
	public List<Hero> heroList;

	//===============================
	public HeroConfig()
	{
		heroList = new List<Hero>(); //Initilize in constructor..
	}

	public virtual void Init(){
		
	}
	
	/// <summary>
	/// Loads into a temporary object and copies all fields onto this instance.
	/// </summary>
	public virtual void Init(string xml){
		XmlSerializer serializer = new XmlSerializer(typeof(HeroConfig));
		HeroConfig obj = serializer.Deserialize(XmlReader.Create(new StringReader(xml))) as HeroConfig;
		
		UpdateForType( typeof(HeroConfig) , obj , this);
	}
	
	public virtual string GetXML(){
		XmlSerializer serializer = new XmlSerializer(typeof(HeroConfig));
		StringWriter textWriter = new StringWriter();
		serializer.Serialize(textWriter, this);
		
		return textWriter.ToString();
	}
	
	/// <summary>
	/// Reflection copy of every instance field.
	/// </summary>
	public virtual void UpdateForType(Type type , HeroConfig source , HeroConfig destination){
		FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		
		foreach (var f in fields)
			f.SetValue(destination, f.GetValue(source));
	}
}
