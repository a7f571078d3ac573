/*
 * Describes one hardware tier for XML: Index is an attribute, and the two counts are child
 * elements.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

[System.Serializable()]
public class HardwardLevel {
	[XmlAttribute("Index")]
	public int Index;
	
	public int ProcesserCount;
	public int GraphicMemory;
}
