using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// One in-app product. Price starts with a currency sign ("$0.99"); Gem 0 marks the remove-ads product.
/// </summary>
[System.Serializable()]
public class IAPItem {
	[XmlAttribute("ID")]
	public string ID;

	public string Title;
	public string Description;
	public string Price;
	public int Credit;
	public int Gem;

	public IAPItem(){
	}
}
