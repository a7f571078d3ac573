/*
 * Keeps the list of promotion codes and converts it to and from XML text whose root is
 * PromoConfig, with each code written as a Promo element inside Promos. Init(string) deserializes
 * a separate PromoConfig, and UpdateForType then copies every instance field from it onto this
 * object by reflection. GetXML serializes the current state, and Init() takes no action.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System;
using System.IO;
using System.Reflection;

[Serializable]
[XmlRoot("PromoConfig")]
public class PromoConfig
{
	[XmlArray("Promos"), XmlArrayItem("Promo")]
	public List<PromotionCode> promos;

	//===============================
	public PromoConfig()
	{
		promos = new List<PromotionCode>(); //Initilize in constructor..
	}

	public virtual void Init(){

	}

	public virtual void Init(string xml){
		XmlSerializer serializer = new XmlSerializer(typeof(PromoConfig));
		PromoConfig obj = serializer.Deserialize(XmlReader.Create(new StringReader(xml))) as PromoConfig;
		
		UpdateForType( typeof(PromoConfig) , obj , this);
	}

	public virtual string GetXML(){
		XmlSerializer serializer = new XmlSerializer(typeof(PromoConfig));
		StringWriter textWriter = new StringWriter();
		serializer.Serialize(textWriter, this);
		
		return textWriter.ToString();
	}

	public virtual void UpdateForType(Type type , PromoConfig source , PromoConfig destination){
		// Fields are chosen from the type argument, not from the runtime type of source.
		FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		
		foreach (var f in fields)
			f.SetValue(destination, f.GetValue(source));
	}
}
