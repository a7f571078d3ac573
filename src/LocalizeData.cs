using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System;
using System.IO;
using System.Reflection;

/// <summary>
/// Root is LocalizeData with a Texts list of Text entries (one file under Resources/Text).
/// </summary>
[Serializable]
[XmlRoot("LocalizeData")]
public class LocalizeData
{
	[XmlArray("Texts"), XmlArrayItem("Text")]
	public List<Text> textList;
	
	//===============================
	public LocalizeData()
	{
		textList = new List<Text>(); //Initilize in constructor..
	}
	
	public virtual void Init(){
		
	}
	
	/// <summary>
	/// Loads into a temporary object and copies all fields onto this instance.
	/// </summary>
	public virtual void Init(string xml){
		XmlSerializer serializer = new XmlSerializer(typeof(LocalizeData));
		LocalizeData obj = serializer.Deserialize(XmlReader.Create(new StringReader(xml))) as LocalizeData;
		
		UpdateForType( typeof(LocalizeData) , obj , this);
	}
	
	public virtual string GetXML(){
		XmlSerializer serializer = new XmlSerializer(typeof(LocalizeData));
		StringWriter textWriter = new StringWriter();
		serializer.Serialize(textWriter, this);
		
		return textWriter.ToString();
	}
	
	/// <summary>
	/// Reflection copy of every instance field, replacing textList.
	/// </summary>
	public virtual void UpdateForType(Type type , LocalizeData source , LocalizeData destination){
		FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		
		foreach (var f in fields)
			f.SetValue(destination, f.GetValue(source));
	}
}
