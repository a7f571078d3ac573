using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

/// <summary>
/// One achievement. Title and Condition are text keys; levels hold the targets and rewards.
/// </summary>
[System.Serializable()]
public class MissionObject {
	[XmlAttribute("ID")]
	public string ID;

	public string Title;
	public string Condition;

	[XmlArray("Levels"), XmlArrayItem("Level")]
	public List<MissionLevel> levels;

	public MissionObject(){
		levels = new List<MissionLevel>();
	}
}
