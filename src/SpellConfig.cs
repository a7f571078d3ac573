/*
 * Holds the spell list and converts it to and from XML text, with each spell written as a Spell
 * element inside Spells. Init(string) parses the text into a new SpellConfig and copies its fields
 * onto this instance with UpdateForType, which replaces spellList. GetXML writes the current list
 * out.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System;
using System.IO;
using System.Reflection;

[Serializable]
[XmlRoot("SpellConfig")]
public class SpellConfig
{
	[XmlArray("Spells"), XmlArrayItem("Spell")]
	public List<Spell> spellList;
	
	//===============================
	public SpellConfig()
	{
	    spellList = new List<Spell>(); //Initilize in constructor..
	}
	
	public virtual void Init(){
		
	}
	
	public virtual void Init(string xml){
		XmlSerializer serializer = new XmlSerializer(typeof(SpellConfig));
		SpellConfig obj = serializer.Deserialize(XmlReader.Create(new StringReader(xml))) as SpellConfig;
		
		UpdateForType( typeof(SpellConfig) , obj , this);
	}
	
	public virtual string GetXML(){
		XmlSerializer serializer = new XmlSerializer(typeof(SpellConfig));
		StringWriter textWriter = new StringWriter();
		// StringWriter reports UTF-16, so the XML declaration in the returned text names utf-16 as
		// its encoding.
		serializer.Serialize(textWriter, this);
		
		return textWriter.ToString();
	}
	
	public virtual void UpdateForType(Type type , SpellConfig source , SpellConfig destination){
		FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		
		foreach (var f in fields)
			f.SetValue(destination, f.GetValue(source));
	}
}
