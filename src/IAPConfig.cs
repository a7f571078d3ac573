using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System;
using System.IO;
using System.Reflection;

/// <summary>
/// Root is IAPConfig with an Items list of IAPItem entries, in the order of the shop buttons.
/// </summary>
[Serializable]
[XmlRoot("IAPConfig")]
public class IAPConfig
{
	[XmlArray("Items"), XmlArrayItem("Item")]
	public List<IAPItem> items;

	//===============================
	public IAPConfig()
	{
		items = new List<IAPItem>(); //Initilize in constructor..
	}

	public virtual void Init(){
		
	}
	
	/// <summary>
	/// Loads into a temporary object and copies all fields onto this instance.
	/// </summary>
	public virtual void Init(string xml){
		XmlSerializer serializer = new XmlSerializer(typeof(IAPConfig));
		IAPConfig obj = serializer.Deserialize(XmlReader.Create(new StringReader(xml))) as IAPConfig;
		
		UpdateForType( typeof(IAPConfig) , obj , this);
	}
	
	public virtual string GetXML(){
		XmlSerializer serializer = new XmlSerializer(typeof(IAPConfig));
		StringWriter textWriter = new StringWriter();
		serializer.Serialize(textWriter, this);
		
		return textWriter.ToString();
	}
	
	/// <summary>
	/// Reflection copy of every instance field.
	/// </summary>
	public virtual void UpdateForType(Type type , IAPConfig source , IAPConfig destination){
		FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		
		foreach (var f in fields)
			f.SetValue(destination, f.GetValue(source));
	}
}
