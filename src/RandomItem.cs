/*
 * Describes one random item for XML: Id and Name are attributes, while Chance and Detail are child
 * elements.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

[System.Serializable()]
public class RandomItem {
	[XmlAttribute("Id")]
	public string Id;

	[XmlAttribute("Name")]
	public string Name;

	public int Chance;

	public string Detail;

	bool init;
	
	/// <summary>
	/// XmlSerializer runs this constructor before reading the XML, so an Item element without an Id
	/// or Name attribute keeps "NA".
	/// </summary>
	public RandomItem(){
		if (init)
			return;
		
		Id = "NA";
		Name = "NA";
		Detail = string.Empty;
		
		init = true;
	}
	
	public RandomItem( string id , string name , int chance , string detail){
		
		if (!init){
			Id = "NA";
			Name = "NA";
			Detail = string.Empty;
			
			init = true;
		}
		
		this.Id = id;
		this.Name = name;
		this.Chance = chance;
		this.Detail = detail;
	}
}
