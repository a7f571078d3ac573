/*
 * Pairs an item ID with an integer limit, both stored as XML attributes.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

[System.Serializable()]
public class LimitItem {
	[XmlAttribute("ItemID")]
	public string ItemID;
	
	[XmlAttribute("Limit")]
	public int Limit;

	bool init;
	
	public LimitItem(){
		if (init)
			return;

		ItemID = string.Empty;
		
		init = true;
	}
	
	public LimitItem( string itemID , int limit){
		
		// init is false on any new object, so ItemID is reset here before the arguments overwrite
		// it.
		if (!init){
			ItemID = string.Empty;
			
			init = true;
		}
		
		this.ItemID = itemID;
		this.Limit = limit;
	}
}
