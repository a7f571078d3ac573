using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System;
using System.IO;
using System.Reflection;

/// <summary>
/// Root is LevelProfile with a Levels list of LevelStar entries (best stars per stage).
/// </summary>
[Serializable]
[XmlRoot("LevelProfile")]
public class LevelProfile
{
	[XmlArray("Levels"), XmlArrayItem("Level")]
	public List<LevelStar> levelList;

	//===============================
	public LevelProfile()
	{
		levelList = new List<LevelStar>(); //Initilize in constructor..
	}

	public virtual void Init(){
		
	}
	
	/// <summary>
	/// Loads into a temporary object and copies all fields onto this instance.
	/// </summary>
	public virtual void Init(string xml){
		XmlSerializer serializer = new XmlSerializer(typeof(LevelProfile));
		LevelProfile obj = serializer.Deserialize(XmlReader.Create(new StringReader(xml))) as LevelProfile;
		
		UpdateForType( typeof(LevelProfile) , obj , this);
	}
	
	public virtual string GetXML(){
		XmlSerializer serializer = new XmlSerializer(typeof(LevelProfile));
		StringWriter textWriter = new StringWriter();
		serializer.Serialize(textWriter, this);
		
		return textWriter.ToString();
	}
	
	/// <summary>
	/// Reflection copy of every instance field.
	/// </summary>
	public virtual void UpdateForType(Type type , LevelProfile source , LevelProfile destination){
		FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		
		foreach (var f in fields)
			f.SetValue(destination, f.GetValue(source));
	}
}
