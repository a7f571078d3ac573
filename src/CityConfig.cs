using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System;
using System.IO;
using System.Reflection;

/// <summary>
/// Root is CityConfig with a LevelCities list of LevelCity entries (stage needed per building level).
/// </summary>
[Serializable]
[XmlRoot("CityConfig")]
public class CityConfig
{
	[XmlArray("LevelCities"), XmlArrayItem("LevelCity")]
	public List<LevelCity> levelCityList;

	//===============================
	public CityConfig()
	{
		levelCityList = new List<LevelCity>(); //Initilize in constructor..
	}

	public virtual void Init(){
		
	}
	
	/// <summary>
	/// Loads into a temporary object and copies all fields onto this instance.
	/// </summary>
	public virtual void Init(string xml){
		XmlSerializer serializer = new XmlSerializer(typeof(CityConfig));
		CityConfig obj = serializer.Deserialize(XmlReader.Create(new StringReader(xml))) as CityConfig;
		
		UpdateForType( typeof(CityConfig) , obj , this);
	}
	
	public virtual string GetXML(){
		XmlSerializer serializer = new XmlSerializer(typeof(CityConfig));
		StringWriter textWriter = new StringWriter();
		serializer.Serialize(textWriter, this);
		
		return textWriter.ToString();
	}
	
	/// <summary>
	/// Reflection copy of every instance field.
	/// </summary>
	public virtual void UpdateForType(Type type , CityConfig source , CityConfig destination){
		FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		
		foreach (var f in fields)
			f.SetValue(destination, f.GetValue(source));
	}
}
