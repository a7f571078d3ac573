/*
 * One Fortress element in a battlefield profile, carrying an integer ID and a Set number as XML
 * attributes.
 */
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
public class FortressObject {
	[XmlAttribute("ID")]
	public int ID;
	
	[XmlAttribute("Set")]
	public int Set;
	
	private bool init = false;
	
	public FortressObject() {
		if (init == true)
			return;
		
		init = true;
	}
	
	public FortressObject(int id, int nSet) {
		if (init == true) {
		}
		else {
			init = true;
		}
		
		ID = id;
		Set = nSet;
	}
}
