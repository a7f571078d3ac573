using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// Enemy waves of one stage; Enemy holds the count per kind and level (Unit1_1..Unit5_5 = kind_level), BossID is an Enemy Id and a "Unit/" prefab.
/// </summary>
[System.Serializable()]
public class StageConfig {
	[XmlAttribute("Id")]
	public string Id;

	public int TimePerWave;
	public int FirstTimePerWave;
	public int MaxEnemyInScreen;

	public EnemyConfig Enemy;

	public string BossID;
	public int BossTimer;

	public StageConfig(){
		Enemy = new EnemyConfig();
		BossID = string.Empty;
	}
}
