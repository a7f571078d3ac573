/*
 * Holds the enemy wave settings for each stage, loaded from XML. Init(xml) deserializes a fresh
 * NpcStageConfig and UpdateForType moves its fields onto this object, while GetXML does the
 * reverse.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System;
using System.IO;
using System.Reflection;

/// <summary>
/// Root is NpcStageConfig with a Stages list of StageConfig entries (enemy waves per stage).
/// </summary>
[Serializable]
[XmlRoot("NpcStageConfig")]
public class NpcStageConfig
{
	[XmlArray("Stages"), XmlArrayItem("Stage")]
	public List<StageConfig> stageConfigList;

	//===============================
	public NpcStageConfig()
	{
		// Starting with an empty list means that GetXML called before any load writes an empty
		// Stages element rather than omitting it.
		stageConfigList = new List<StageConfig>(); //Initilize in constructor..
	}

	public virtual void Init(){
		
	}
	
	public virtual void Init(string xml){
		XmlSerializer serializer = new XmlSerializer(typeof(NpcStageConfig));
		NpcStageConfig obj = serializer.Deserialize(XmlReader.Create(new StringReader(xml))) as NpcStageConfig;
		
		UpdateForType( typeof(NpcStageConfig) , obj , this);
	}
	
	public virtual string GetXML(){
		XmlSerializer serializer = new XmlSerializer(typeof(NpcStageConfig));
		StringWriter textWriter = new StringWriter();
		serializer.Serialize(textWriter, this);
		
		return textWriter.ToString();
	}
	
	/// <summary>
	/// Reflection copy of every instance field.
	/// </summary>
	public virtual void UpdateForType(Type type , NpcStageConfig source , NpcStageConfig destination){
		// Both public and private instance fields are picked up, so any field declared on the
		// class is copied, whether or not it is serialized.
		FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		
		foreach (var f in fields)
			f.SetValue(destination, f.GetValue(source));
	}
}
