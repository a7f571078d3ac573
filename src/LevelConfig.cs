using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System;
using System.IO;
using System.Reflection;

/// <summary>
/// Root is LevelConfig with a Levels list of Level entries, one per stage.
/// </summary>
[Serializable]
[XmlRoot("LevelConfig")]
public class LevelConfig
{
	[XmlArray("Levels"), XmlArrayItem("Level")]
	public List<Level> levelList;

	//===============================
	public LevelConfig()
	{
		levelList = new List<Level>(); //Initilize in constructor..
	}

	public virtual void Init(){
		
	}
	
	/// <summary>
	/// Loads into a temporary object and copies all fields onto this instance.
	/// </summary>
	public virtual void Init(string xml){
		XmlSerializer serializer = new XmlSerializer(typeof(LevelConfig));
		LevelConfig obj = serializer.Deserialize(XmlReader.Create(new StringReader(xml))) as LevelConfig;
		
		UpdateForType( typeof(LevelConfig) , obj , this);
	}
	
	public virtual string GetXML(){
		XmlSerializer serializer = new XmlSerializer(typeof(LevelConfig));
		StringWriter textWriter = new StringWriter();
		serializer.Serialize(textWriter, this);
		
		return textWriter.ToString();
	}
	
	/// <summary>
	/// Reflection copy of every instance field.
	/// </summary>
	public virtual void UpdateForType(Type type , LevelConfig source , LevelConfig destination){
		FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		
		foreach (var f in fields)
			f.SetValue(destination, f.GetValue(source));
	}
}
