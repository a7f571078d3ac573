/*
 * Keeps a pool of inactive allied unit objects for each of five unit kinds and hands them out at a
 * random point around this object. Once GameControl.loadDataComplete is set, Update runs a
 * one-time setup. SetupData picks each kind's config row and prefab for its current level, and
 * SpawnUnitPool then fills each pool, parking every object inactive and far away under the "Allies
 * Pool" object. Later, SpawnUnit takes the first pooled object of a kind, or creates one if that
 * pool is empty, reapplies the config stats, places and activates it, and passes the kind's pool
 * list to UnitScript.ActiveThisUnit. The configs are static, so every UnitSpawn instance shares
 * whatever the last SetupData call wrote.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class UnitSpawn : MonoBehaviour {
	/// <summary>
	/// Prefab for each unit kind. When a matching config row is found, SetupData replaces any
	/// reference assigned here with one loaded from Resources for the current level.
	/// </summary>
	public GameObject warriorPFObj;
	public GameObject archerPFObj;
	public GameObject heavyPFObj;
	public GameObject rangerPFObj;
	public GameObject knightPFObj;
/// <summary>
/// Half-width of the square spawn area on X and Z. The upper bound gets an extra 1, so with 5 and x
/// at 10, Random.Range picks X between 5 and 16.
/// </summary>
public int spawnRange = 5;
/// <summary>
/// Counter appended to the names of units handed out by SpawnUnit; it starts at 1, grows by one per
/// call and is never reset here.
/// </summary>
int countSpawn = 1;
	
/// <summary>
/// Stats rows that SetupData chose for each kind's current level. They are static, so all instances
/// share them, and each stays null until a matching row is found; Update then skips the archer
/// through knight pools.
/// </summary>
[System.NonSerialized]
public static Unit unitWarriorConfig;
[System.NonSerialized]
public static Unit unitArcherConfig;
[System.NonSerialized]
public static Unit unitHeavyConfig;
[System.NonSerialized]
public static Unit unitRangerConfig;
[System.NonSerialized]
public static Unit unitKnightConfig;

/// <summary>
/// Set before SetupData runs, so the setup block in Update happens only once per component.
/// </summary>
bool setupData;
/// <summary>
/// Parent of every pooled object; Update overwrites any inspector value with the scene object named
/// "Allies Pool".
/// </summary>
public GameObject unitPool;				
	
/// <summary>
/// Objects ready for SpawnUnit, one list per kind. SpawnUnit takes from index 0, and the same list
/// is passed to ActiveThisUnit.
/// </summary>
private List<GameObject> warriorMember = new List<GameObject>();
private List<GameObject> archerMember = new List<GameObject>();
private List<GameObject> heavyMember = new List<GameObject>();
private List<GameObject> rangerMember = new List<GameObject>();
private List<GameObject> knightMember = new List<GameObject>();

    /// <summary>
    /// Budget that is divided by a kind's Food value to size its initial pool.
    /// </summary>
    int poolAmount = 25;
	
	/// <summary>
	/// Empties the pools before Update can fill them.
	/// </summary>
	public virtual void Start () {
		warriorMember.Clear();		archerMember.Clear();		heavyMember.Clear();		rangerMember.Clear();		knightMember.Clear();
	}
	
	/// <summary>
	/// For each of the five kinds, picks the config row whose id prefix is the kind code and whose
	/// suffix is that kind's current level in GameControl, then loads the prefab named with that
	/// level. If several rows match one kind, the last one in the list wins.
	/// </summary>
	public virtual void SetupData()
	{		
		foreach(Unit config in DataManager.unitConfig.unitList){
			// An Id like "002_3" splits into "002" and "3". An Id without '_' leaves only id[0],
			// so every row needs the separator.
			string[] id = config.Id.Split('_');
			// The level is compared as text, so a GameControl.lvWarrior of 3 matches "3" but not
			// "03".
			if(id[0] == "001" && id[1] == GameControl.lvWarrior.ToString()){
				unitWarriorConfig = config;
				// The level is appended to the path, so level 2 loads "Unit/UnitAllies - Warrior
				// 2" from a Resources folder.
				warriorPFObj = (GameObject)Resources.Load("Unit/UnitAllies - Warrior " + GameControl.lvWarrior, typeof(GameObject));
			}else if(id[0] == "002" && id[1] == GameControl.lvArcher.ToString()){
				unitArcherConfig = config;
				archerPFObj = (GameObject)Resources.Load("Unit/UnitAllies - Archer " + GameControl.lvArcher, typeof(GameObject));
			}else if(id[0] == "003" && id[1] == GameControl.lvHeavy.ToString()){
				unitHeavyConfig = config;
				heavyPFObj = (GameObject)Resources.Load("Unit/UnitAllies - Heavy " + GameControl.lvHeavy, typeof(GameObject));
			}else if(id[0] == "004" && id[1] == GameControl.lvRanger.ToString()){
				unitRangerConfig = config;
				rangerPFObj = (GameObject)Resources.Load("Unit/UnitAllies - Ranger " + GameControl.lvRanger, typeof(GameObject));
			}else if(id[0] == "005" && id[1] == GameControl.lvKnight.ToString()){
				unitKnightConfig = config;
				knightPFObj = (GameObject)Resources.Load("Unit/UnitAllies - Knight " + GameControl.lvKnight, typeof(GameObject));
			}
		}
	}
	/// <summary>
	/// Waits until data loading finishes, then builds all pools in the same frame. SetupData must
	/// run first, because the pool sizes and SpawnUnitPool read the static configs and prefabs it
	/// sets.
	/// </summary>
	public virtual void Update () {
		if(GameControl.loadDataComplete && !setupData){
			setupData = true;
			SetupData();
			// Must be found before SpawnUnitPool runs, because each new object is parented under
			// it.
			unitPool = GameObject.Find("Allies Pool");
			
			// Pool size is poolAmount / Food, rounded. Food 5 gives 5 objects, Food 3 gives 8.33
			// rounded to 8, and Food 2 gives 12.5, which Mathf.RoundToInt rounds to the even 12.
			// The warrior config is read without a null check, so a warrior row must match.
			int numSpawn = Mathf.RoundToInt(poolAmount * 1.0f/unitWarriorConfig.Food);
			for(int i = 0; i < numSpawn; i++){
				SpawnUnitPool("warrior");
			}
			// Kinds without a matching row get no pool, and their config stays null for SpawnUnit.
			if(unitArcherConfig != null){
				numSpawn = Mathf.RoundToInt(poolAmount * 1.0f/unitArcherConfig.Food);
				for(int i = 0; i < numSpawn; i++){
					SpawnUnitPool("archer");
				}
			}
			if(unitHeavyConfig != null){	
				numSpawn = Mathf.RoundToInt(poolAmount * 1.0f/unitHeavyConfig.Food);
				for(int i = 0; i < numSpawn; i++){
					SpawnUnitPool("heavy");
				}
			}
			if(unitRangerConfig != null){
				numSpawn = Mathf.RoundToInt(poolAmount * 1.0f/unitRangerConfig.Food);
				for(int i = 0; i < numSpawn; i++){
					SpawnUnitPool("ranger");
				}
			}
			if(unitKnightConfig != null){
				numSpawn = Mathf.RoundToInt(poolAmount * 1.0f/unitKnightConfig.Food);
				for(int i = 0; i < numSpawn; i++){
					SpawnUnitPool("knight");
				}
			}
		}
	}

	/// <summary>
	/// Creates one inactive object of the given kind, copies its config stats into its UnitScript
	/// and appends it to that kind's pool. The type must be one of the exact strings "warrior",
	/// "archer", "heavy", "ranger" or "knight".
	/// </summary>
	public virtual void SpawnUnitPool(string type){
		GameObject enemy = null;
		UnitScript unitScript = null;
		
		// This random point is used only as the instantiate position, because the shared steps
		// below move the object away.
		float randX = Random.Range(transform.position.x - spawnRange, transform.position.x + spawnRange + 1);
		float randZ = Random.Range(transform.position.z - spawnRange, transform.position.z + spawnRange + 1);
		Vector3 spawnPos = new Vector3(randX, transform.position.y, randZ);
		
		if(type == "warrior"){
			enemy = (GameObject)Instantiate(warriorPFObj, spawnPos, transform.rotation);
			unitScript = (UnitScript)enemy.GetComponent(typeof(UnitScript));
			// Type 1 sets range false; any other value sets it true.
			if(unitWarriorConfig.Type == 1) unitScript.range = false;
			else unitScript.range = true;
			unitScript.unitType = unitWarriorConfig.UnitType;
			unitScript.unitDMG = unitWarriorConfig.Atk;
			unitScript.unitASPD = unitWarriorConfig.Aspd;
			unitScript.unitMaxHP = unitWarriorConfig.Hp;
			// HP starts at the maximum.
			unitScript.unitHP = unitWarriorConfig.Hp;
			unitScript.unitDEF = unitWarriorConfig.Def;
			unitScript.unitMOVE = unitWarriorConfig.Move;
			unitScript.atkRange = unitWarriorConfig.AtkRange;
			// The prefab needs a child named "enemyList" with a SphereCollider. Its radius is the
			// attack range divided by 6, so an AtkRange of 12 gives a radius of 2.
			SphereCollider unitClw = (SphereCollider)enemy.transform.FindChild("enemyList").GetComponent(typeof(SphereCollider));
				unitClw.radius = unitScript.atkRange/6.0f;
			// Records this kind's food cost in slot 0 of GameControl.foodPerUnit; slots 1 to 4
			// hold archer, heavy, ranger and knight. The same value is written again for each
			// pooled object.
			GameControl.foodPerUnit[0] = unitWarriorConfig.Food;					
			warriorMember.Add(enemy);
		}else if(type == "archer"){
			enemy = (GameObject)Instantiate(archerPFObj, spawnPos, transform.rotation);
			unitScript = (UnitScript)enemy.GetComponent(typeof(UnitScript));
			if(unitArcherConfig.Type == 1) unitScript.range = false;
			else unitScript.range = true;
			unitScript.unitType = unitArcherConfig.UnitType;
			unitScript.unitDMG = unitArcherConfig.Atk;
			unitScript.unitASPD = unitArcherConfig.Aspd;
			unitScript.unitMaxHP = unitArcherConfig.Hp;
			unitScript.unitHP = unitArcherConfig.Hp;
			unitScript.unitDEF = unitArcherConfig.Def;
			unitScript.unitMOVE = unitArcherConfig.Move;
			unitScript.atkRange = unitArcherConfig.AtkRange;
			SphereCollider unitClw = (SphereCollider)enemy.transform.FindChild("enemyList").GetComponent(typeof(SphereCollider));
				unitClw.radius = unitScript.atkRange/6.0f;
			GameControl.foodPerUnit[1] = unitArcherConfig.Food;		
			archerMember.Add(enemy);
		}else if(type == "heavy"){
			enemy = (GameObject)Instantiate(heavyPFObj, spawnPos, transform.rotation);
			unitScript = (UnitScript)enemy.GetComponent(typeof(UnitScript));
			if(unitHeavyConfig.Type == 1) unitScript.range = false;
			else unitScript.range = true;
			unitScript.unitType = unitHeavyConfig.UnitType;
			unitScript.unitDMG = unitHeavyConfig.Atk;
			unitScript.unitASPD = unitHeavyConfig.Aspd;
			unitScript.unitMaxHP = unitHeavyConfig.Hp;
			unitScript.unitHP = unitHeavyConfig.Hp;
			unitScript.unitDEF = unitHeavyConfig.Def;
			unitScript.unitMOVE = unitHeavyConfig.Move;
			unitScript.atkRange = unitHeavyConfig.AtkRange;
			SphereCollider unitClw = (SphereCollider)enemy.transform.FindChild("enemyList").GetComponent(typeof(SphereCollider));
				unitClw.radius = unitScript.atkRange/6.0f;
			GameControl.foodPerUnit[2] = unitHeavyConfig.Food;	
			heavyMember.Add(enemy);
		}else if(type == "ranger"){
			enemy = (GameObject)Instantiate(rangerPFObj, spawnPos, transform.rotation);
			unitScript = (UnitScript)enemy.GetComponent(typeof(UnitScript));
			if(unitRangerConfig.Type == 1) unitScript.range = false;
			else unitScript.range = true;
			unitScript.unitType = unitRangerConfig.UnitType;
			unitScript.unitDMG = unitRangerConfig.Atk;
			unitScript.unitASPD = unitRangerConfig.Aspd;
			unitScript.unitMaxHP = unitRangerConfig.Hp;
			unitScript.unitHP = unitRangerConfig.Hp;
			unitScript.unitDEF = unitRangerConfig.Def;
			unitScript.unitMOVE = unitRangerConfig.Move;
			unitScript.atkRange = unitRangerConfig.AtkRange;
			SphereCollider unitClw = (SphereCollider)enemy.transform.FindChild("enemyList").GetComponent(typeof(SphereCollider));
				unitClw.radius = unitScript.atkRange/6.0f;
			GameControl.foodPerUnit[3] = unitRangerConfig.Food;	
			rangerMember.Add(enemy);
		}else if(type == "knight"){
			enemy = (GameObject)Instantiate(knightPFObj, spawnPos, transform.rotation);
			unitScript = (UnitScript)enemy.GetComponent(typeof(UnitScript));
			if(unitKnightConfig.Type == 1) unitScript.range = false;
			else unitScript.range = true;
			unitScript.unitType = unitKnightConfig.UnitType;
			unitScript.unitDMG = unitKnightConfig.Atk;
			unitScript.unitASPD = unitKnightConfig.Aspd;
			unitScript.unitMaxHP = unitKnightConfig.Hp;
			unitScript.unitHP = unitKnightConfig.Hp;
			unitScript.unitDEF = unitKnightConfig.Def;
			unitScript.unitMOVE = unitKnightConfig.Move;
			unitScript.atkRange = unitKnightConfig.AtkRange;
			SphereCollider unitClw = (SphereCollider)enemy.transform.FindChild("enemyList").GetComponent(typeof(SphereCollider));
				unitClw.radius = unitScript.atkRange/6.0f;
			GameControl.foodPerUnit[4] = unitKnightConfig.Food;	
			knightMember.Add(enemy);
		}
		
		// Steps shared by every kind: name the object, parent it under the pool, move it to x and
		// z 1000 at the spawn height, and deactivate it until SpawnUnit takes it.
		enemy.name = "Unit Allies ( " + type + " )";
		enemy.transform.parent = unitPool.transform;
		enemy.transform.position = new Vector3(1000, spawnPos.y, 1000);
		enemy.SetActive(false);
	}
	
	/// <summary>
	/// Hands out one unit of the given kind at a random point near this object. The stats are
	/// copied again on every call, so a reused object comes back with full HP and the current
	/// config values. The type must be one of the five names that SpawnUnitPool accepts.
	/// </summary>
	public virtual void SpawnUnit(string type){
		GameObject enemy = null;
		UnitScript unitScript = null;
		List<GameObject> activeList = null;
		
		float randX = Random.Range(transform.position.x - spawnRange, transform.position.x + spawnRange + 1);
		float randZ = Random.Range(transform.position.z - spawnRange, transform.position.z + spawnRange + 1);
		Vector3 spawnPos = new Vector3(randX, transform.position.y, randZ);
		
		if(type == "warrior"){
			// Reuses the oldest pooled object if any remain.
			if(warriorMember.Count > 0) enemy = warriorMember[0];
			else{
				// With an empty pool, the new object is added here and then removed by the
				// RemoveAt below, so the list ends up empty either way.
				enemy = (GameObject)Instantiate(warriorPFObj, spawnPos, transform.rotation);
				warriorMember.Add(enemy);
				enemy.transform.parent = unitPool.transform;
			}
			// Removing index 0 takes the object out of the pool while it is in play.
			warriorMember.RemoveAt(0);
			unitScript = (UnitScript)enemy.GetComponent(typeof(UnitScript));
			if(unitWarriorConfig.Type == 1) unitScript.range = false;
			else unitScript.range = true;
			unitScript.unitType = unitWarriorConfig.UnitType;
			unitScript.unitDMG = unitWarriorConfig.Atk;
			unitScript.unitASPD = unitWarriorConfig.Aspd;
			unitScript.unitMaxHP = unitWarriorConfig.Hp;
			unitScript.unitHP = unitWarriorConfig.Hp;
			unitScript.unitDEF = unitWarriorConfig.Def;
			unitScript.unitMOVE = unitWarriorConfig.Move;
			unitScript.atkRange = unitWarriorConfig.AtkRange;
			SphereCollider unitClw = (SphereCollider)enemy.transform.FindChild("enemyList").GetComponent(typeof(SphereCollider));
				unitClw.radius = unitScript.atkRange/6.0f;
			// This pool list is what ActiveThisUnit receives.
			activeList = warriorMember;
		}else if(type == "archer"){
			if(archerMember.Count > 0) enemy = archerMember[0];
			else{
				enemy = (GameObject)Instantiate(archerPFObj, spawnPos, transform.rotation);
				archerMember.Add(enemy);
				enemy.transform.parent = unitPool.transform;
			}
			archerMember.RemoveAt(0);
			unitScript = (UnitScript)enemy.GetComponent(typeof(UnitScript));
			if(unitArcherConfig.Type == 1) unitScript.range = false;
			else unitScript.range = true;
			unitScript.unitType = unitArcherConfig.UnitType;
			unitScript.unitDMG = unitArcherConfig.Atk;
			unitScript.unitASPD = unitArcherConfig.Aspd;
			unitScript.unitMaxHP = unitArcherConfig.Hp;
			unitScript.unitHP = unitArcherConfig.Hp;
			unitScript.unitDEF = unitArcherConfig.Def;
			unitScript.unitMOVE = unitArcherConfig.Move;
			unitScript.atkRange = unitArcherConfig.AtkRange;
			SphereCollider unitClw = (SphereCollider)enemy.transform.FindChild("enemyList").GetComponent(typeof(SphereCollider));
				unitClw.radius = unitScript.atkRange/6.0f;
			activeList = archerMember;
		}else if(type == "heavy"){
			if(heavyMember.Count > 0) enemy = heavyMember[0];
			else{
				enemy = (GameObject)Instantiate(heavyPFObj, spawnPos, transform.rotation);
				heavyMember.Add(enemy);
				enemy.transform.parent = unitPool.transform;
			}
			heavyMember.RemoveAt(0);
			unitScript = (UnitScript)enemy.GetComponent(typeof(UnitScript));
			if(unitHeavyConfig.Type == 1) unitScript.range = false;
			else unitScript.range = true;
			unitScript.unitType = unitHeavyConfig.UnitType;
			unitScript.unitDMG = unitHeavyConfig.Atk;
			unitScript.unitASPD = unitHeavyConfig.Aspd;
			unitScript.unitMaxHP = unitHeavyConfig.Hp;
			unitScript.unitHP = unitHeavyConfig.Hp;
			unitScript.unitDEF = unitHeavyConfig.Def;
			unitScript.unitMOVE = unitHeavyConfig.Move;
			unitScript.atkRange = unitHeavyConfig.AtkRange;
			SphereCollider unitClw = (SphereCollider)enemy.transform.FindChild("enemyList").GetComponent(typeof(SphereCollider));
				unitClw.radius = unitScript.atkRange/6.0f;
			activeList = heavyMember;
		}else if(type == "ranger"){
			if(rangerMember.Count > 0) enemy = rangerMember[0];
			else{
				enemy = (GameObject)Instantiate(rangerPFObj, spawnPos, transform.rotation);
				rangerMember.Add(enemy);
				enemy.transform.parent = unitPool.transform;
			}
			rangerMember.RemoveAt(0);
			unitScript = (UnitScript)enemy.GetComponent(typeof(UnitScript));
			if(unitRangerConfig.Type == 1) unitScript.range = false;
			else unitScript.range = true;
			unitScript.unitType = unitRangerConfig.UnitType;
			unitScript.unitDMG = unitRangerConfig.Atk;
			unitScript.unitASPD = unitRangerConfig.Aspd;
			unitScript.unitMaxHP = unitRangerConfig.Hp;
			unitScript.unitHP = unitRangerConfig.Hp;
			unitScript.unitDEF = unitRangerConfig.Def;
			unitScript.unitMOVE = unitRangerConfig.Move;
			unitScript.atkRange = unitRangerConfig.AtkRange;
			SphereCollider unitClw = (SphereCollider)enemy.transform.FindChild("enemyList").GetComponent(typeof(SphereCollider));
				unitClw.radius = unitScript.atkRange/6.0f;
			activeList = rangerMember;
		}else if(type == "knight"){
			if(knightMember.Count > 0) enemy = knightMember[0];
			else{
				enemy = (GameObject)Instantiate(knightPFObj, spawnPos, transform.rotation);
				knightMember.Add(enemy);
				enemy.transform.parent = unitPool.transform;
			}
			knightMember.RemoveAt(0);
			unitScript = (UnitScript)enemy.GetComponent(typeof(UnitScript));
			if(unitKnightConfig.Type == 1) unitScript.range = false;
			else unitScript.range = true;
			unitScript.unitType = unitKnightConfig.UnitType;
			unitScript.unitDMG = unitKnightConfig.Atk;
			unitScript.unitASPD = unitKnightConfig.Aspd;
			unitScript.unitMaxHP = unitKnightConfig.Hp;
			unitScript.unitHP = unitKnightConfig.Hp;
			unitScript.unitDEF = unitKnightConfig.Def;
			unitScript.unitMOVE = unitKnightConfig.Move;
			unitScript.atkRange = unitKnightConfig.AtkRange;
			SphereCollider unitClw = (SphereCollider)enemy.transform.FindChild("enemyList").GetComponent(typeof(SphereCollider));
				unitClw.radius = unitScript.atkRange/6.0f;
			activeList = knightMember;
		}
		
		// Positioning, activation, naming and the ActiveThisUnit call all come after the stats are
		// set, so the unit is enabled with the new values already in place.
		enemy.transform.position = spawnPos;
		enemy.SetActive(true);
		// The name ends with the running count, so the fourth unit handed out by this component is
		// named, for example, "Unit Allies ( archer ) 4".
		enemy.name = "Unit Allies ( " + type + " ) " + countSpawn;
		unitScript.ActiveThisUnit(activeList);
		countSpawn++;
	}
}
