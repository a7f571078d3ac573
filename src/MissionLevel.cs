using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

/// <summary>
/// One level of an achievement: the total Target (an attribute) and its rewards.
/// </summary>
[System.Serializable()]
public class MissionLevel {
	[XmlAttribute("Target")]
	public int Target;

	[XmlArray("Rewards"), XmlArrayItem("Reward")]
	public List<MissionReward> rewards;

	public MissionLevel(){
		rewards = new List<MissionReward>();
	}
}
