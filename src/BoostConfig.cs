/*
 * Wraps a list of boost entries serialized as a Boosts element of Boost items. Init(string) parses
 * XML into a throwaway BoostConfig and copies its fields here by reflection. GetXML writes the
 * current list back out through a StringWriter, so the XML declaration names UTF-16.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Reflection;

[System.Serializable]
[XmlRoot("BoostConfig")]
public class BoostConfig {
	[XmlArray("Boosts")]
	[XmlArrayItem("Boost")]
	public List<BoostObject> BoostList;
	
	/// <summary>
	/// Starting with an empty list means callers see an empty list, not null, before any load.
	/// </summary>
	public BoostConfig() {
		BoostList = new List<BoostObject>();
	}
	
	public virtual void Init() {
	}

	public virtual void Init(string xml) {		
		var serializer = new XmlSerializer(typeof(BoostConfig));
		
		var dummy = serializer.Deserialize(XmlReader.Create(new StringReader(xml), new XmlReaderSettings { XmlResolver = null })) as BoostConfig;
		
		UpdateForType(typeof(BoostConfig), dummy, this);
	}
	
	public virtual string GetXML() {
		var serializer = new XmlSerializer(typeof(BoostConfig));
		var sw = new StringWriter();
		
		serializer.Serialize(sw, this);
		
		return sw.ToString();
	}
	
	public virtual void UpdateForType(Type type, BoostConfig source, BoostConfig destination) {
		FieldInfo[] objArr = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		
		foreach (FieldInfo obj in objArr) {
			obj.SetValue(destination, obj.GetValue(source));
		}
	}
}
