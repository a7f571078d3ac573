/*
 * Holds a list of ShareObject entries and a leaderboard ID, converted to and from XML under a
 * ShareConfig root. Init(string) deserializes the text into a new object and copies both fields
 * onto this one by reflection. GetXML serializes what this object currently holds.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System;
using System.IO;
using System.Reflection;

[Serializable]
[XmlRoot("ShareConfig")]
public class ShareConfig
{
	[XmlArray("ShareObjects"), XmlArrayItem("ShareObject")]
	public List<ShareObject> objects;
	
	/// <summary>
	/// This field has no XML attribute, so it is read and written as a LeaderboardID child element,
	/// and UpdateForType copies it along with objects.
	/// </summary>
	public String LeaderboardID;

	//===============================
	public ShareConfig()
	{
		objects = new List<ShareObject>(); //Initilize in constructor..
	}

	public virtual void Init(){

	}

	public virtual void Init(string xml){
		XmlSerializer serializer = new XmlSerializer(typeof(ShareConfig));
		ShareConfig obj = serializer.Deserialize(XmlReader.Create(new StringReader(xml))) as ShareConfig;
		
		UpdateForType( typeof(ShareConfig) , obj , this);
	}

	public virtual string GetXML(){
		XmlSerializer serializer = new XmlSerializer(typeof(ShareConfig));
		StringWriter textWriter = new StringWriter();
		serializer.Serialize(textWriter, this);
		
		return textWriter.ToString();
	}

	public virtual void UpdateForType(Type type , ShareConfig source , ShareConfig destination){
		FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		
		foreach (var f in fields)
			f.SetValue(destination, f.GetValue(source));
	}
}
