using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System;
using System.IO;
using System.Reflection;

/// <summary>
/// Root is EnemyConfigData with an Enemies list of Enemy entries (units, towers, traps, bosses).
/// </summary>
[Serializable]
[XmlRoot("EnemyConfigData")]
public class EnemyConfigData
{
	[XmlArray("Enemies"), XmlArrayItem("Enemy")]
	public List<Enemy> enemyList;

	//===============================
	public EnemyConfigData()
	{
		enemyList = new List<Enemy>(); //Initilize in constructor..
	}

	public virtual void Init(){
		
	}
	
	/// <summary>
	/// Loads into a temporary object and copies all fields onto this instance.
	/// </summary>
	public virtual void Init(string xml){
		XmlSerializer serializer = new XmlSerializer(typeof(EnemyConfigData));
		EnemyConfigData obj = serializer.Deserialize(XmlReader.Create(new StringReader(xml))) as EnemyConfigData;
		
		UpdateForType( typeof(EnemyConfigData) , obj , this);
	}
	
	public virtual string GetXML(){
		XmlSerializer serializer = new XmlSerializer(typeof(EnemyConfigData));
		StringWriter textWriter = new StringWriter();
		serializer.Serialize(textWriter, this);
		
		return textWriter.ToString();
	}
	
	/// <summary>
	/// Reflection copy of every instance field.
	/// </summary>
	public virtual void UpdateForType(Type type , EnemyConfigData source , EnemyConfigData destination){
		FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		
		foreach (var f in fields)
			f.SetValue(destination, f.GetValue(source));
	}
}
