/*
 * Ties a stage number, stored as the StageId attribute, to a list of LimitItem entries that are
 * serialized as child elements.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

[System.Serializable()]
public class RandomItemFix {
	[XmlAttribute("StageId")]
	public int StageId;

	public List<LimitItem> LimitRandomItems;

	bool init;
	
	public RandomItemFix(){
		if (init)
			return;

		LimitRandomItems = new List<LimitItem>();
		
		init = true;
	}
	
	public RandomItemFix( int stageId , List<LimitItem> limitRandomItems){
		
		if (!init){
			LimitRandomItems = new List<LimitItem>();
			
			init = true;
		}
		
		this.StageId = stageId;
		// This replaces the list built above with the caller's list, which is kept by reference
		// rather than copied.
		this.LimitRandomItems = limitRandomItems;
	}
}
