/*
 * Holds app identifiers, keys and a server URL that round-trip through XML. GetXML serializes the
 * current fields. Init(string) deserializes a string into a temporary instance, then copies every
 * instance field from it into this one by reflection, so callers keep the same object after a
 * reload.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Reflection;

[System.Serializable]
[XmlRoot("AppConfig")]
public class AppConfig {
	public string bundleID;
	public string appKey;
	public string appSecret;
	public string pushKey;
	public string pushSecret;
	public string serverURL;

	public AppConfig() {
		bundleID = string.Empty;
		appKey = string.Empty;
		appSecret = string.Empty;
		pushKey = string.Empty;
		pushSecret = string.Empty;
		serverURL = string.Empty;
	}

	public virtual void Init() {
	}

	public virtual void Init(string xml) {		
		var serializer = new XmlSerializer(typeof(AppConfig));
		
		// With no resolver the reader cannot fetch external DTDs or entities; a root element other
		// than AppConfig makes Deserialize throw before any field is copied.
		var dummy = serializer.Deserialize(XmlReader.Create(new StringReader(xml), new XmlReaderSettings { XmlResolver = null })) as AppConfig;
		
		UpdateForType(typeof(AppConfig), dummy, this);
	}
	
	public virtual string GetXML() {
		var serializer = new XmlSerializer(typeof(AppConfig));
		var sw = new StringWriter();
		
		serializer.Serialize(sw, this);
		
		return sw.ToString();
	}
	
	public virtual void UpdateForType(Type type, AppConfig source, AppConfig destination) {
		FieldInfo[] objArr = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		
		foreach (FieldInfo obj in objArr) {
			obj.SetValue(destination, obj.GetValue(source));
		}
	}
}
