using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// One stage. Id is the stage number as text and an attribute; NameStage is the scene name.
/// </summary>
[System.Serializable()]
public class Level {
	[XmlAttribute("Id")]
	public string Id;

	public string NameStage;
	public int Waypoint;
	public int Star;
	public string PositionButton;
	public int LevelTime;
	public int Exp;
	public int Money;
	public int ReviveM;
	public int ReviveG;
	public int HP_Base;
	public int ATK_Base;
	public int DEF_Base;
	public float ASPD_Base;

	public Level(){
	}
}
