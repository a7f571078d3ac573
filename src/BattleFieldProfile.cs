/*
 * Describes one battlefield: an ID, a wave delay, and lists of unit and fortress entries. It loads
 * or saves itself as XML, writing Units and Fortresses as wrapper elements that hold Unit and
 * Fortress items.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Reflection;

[System.Serializable]
[XmlRoot("BattleFieldProfile")]
public class BattleFieldProfile {
	public int WaveDelay;
	[XmlArray("Units")]
	[XmlArrayItem("Unit")]
	public List<BattleUnitObject> Units;
	public string BattleFieldID;
	[XmlArray("Fortresses")]
	[XmlArrayItem("Fortress")]
	public List<FortressObject> Fortresses;
	
	/// <summary>
	/// Lists start empty rather than null, so GetXML on a new profile writes empty wrappers, and
	/// WaveDelay stays 0.
	/// </summary>
	public BattleFieldProfile() {
		Units = new List<BattleUnitObject>();
		BattleFieldID = string.Empty;
		Fortresses = new List<FortressObject>();
	}

	public virtual void Init() {
	}

	public virtual void Init(string xml) {		
		var serializer = new XmlSerializer(typeof(BattleFieldProfile));
		
		var dummy = serializer.Deserialize(XmlReader.Create(new StringReader(xml), new XmlReaderSettings { XmlResolver = null })) as BattleFieldProfile;
		
		UpdateForType(typeof(BattleFieldProfile), dummy, this);
	}
	
	public virtual string GetXML() {
		var serializer = new XmlSerializer(typeof(BattleFieldProfile));
		var sw = new StringWriter();
		
		serializer.Serialize(sw, this);
		
		return sw.ToString();
	}
	
	/// <summary>
	/// The copy is shallow: destination receives the source's list references, not copies, and
	/// private fields are included.
	/// </summary>
	public virtual void UpdateForType(Type type, BattleFieldProfile source, BattleFieldProfile destination) {
		FieldInfo[] objArr = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		
		foreach (FieldInfo obj in objArr) {
			obj.SetValue(destination, obj.GetValue(source));
		}
	}
}
