/*
 * One Unit element in a battlefield's Units list, storing a unit ID and an amount as XML
 * attributes; the private init flag is not serialized.
 */
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
public class BattleUnitObject {
	[XmlAttribute("ID")]
	public string ID;
	
	[XmlAttribute("Amount")]
	public int Amount;
	
	private bool init = false;
	
	public BattleUnitObject() {
		if (init == true)
			return;
		
		ID = string.Empty;
		
		init = true;
	}
	
	public BattleUnitObject(string id, int amount) {
		if (init == true) {
		}
		else {
			ID = string.Empty;
			
			init = true;
		}
		
		ID = id;
		Amount = amount;
	}
}
