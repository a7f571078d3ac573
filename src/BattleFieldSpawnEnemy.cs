/*
 * Drives enemy waves on a battlefield. Once GameControl reports its data loaded, SetupData reads
 * per-wave counts for five unit kinds from DataManager.battleField and picks each kind's stats and
 * prefab by the GameControl level for that kind. It then fills five per-kind lists with inactive
 * enemies built from ally prefabs. After that, two repeating invokes run: SpawnUnit takes the
 * front object of each list, places it near this transform and activates it, and CountTime counts
 * seconds since the last wave so a pause can resume with only the remaining delay. An on-screen
 * cap, which the static RemoveCntCurrentEnemyInScreen lowers, makes SpawnUnit stop its timer and
 * hand over to a coroutine that waits for room, while SpawnNewEnemy builds another enemy whenever
 * a list runs dry.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BattleFieldSpawnEnemy : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and read only by the static RemoveCntCurrentEnemyInScreen, so the counter that
	/// method lowers belongs to whichever spawner ran Awake last.
	/// </summary>
	[System.NonSerialized]
	private static BattleFieldSpawnEnemy instance;

	/// <summary>
	/// Prefab slots per unit kind. SetupData replaces each one with a prefab loaded from Resources
	/// when unitList has an entry for that kind at the matching GameControl level; otherwise the
	/// Inspector value stays.
	/// </summary>
	public GameObject unitWarrior;
	public GameObject unitArcher;
	public GameObject unitKnight;
	public GameObject unitHeavy;
	public GameObject unitRanger;

	/// <summary>
	/// Seconds between waves after the first. SetupData overwrites this with
	/// DataManager.battleField.WaveDelay, and CountTime and WaitAndCheckCanAddEnemy use it to
	/// rebuild the repeating SpawnUnit call.
	/// </summary>
	public  int timePerWave = 15;

	/// <summary>
	/// Half-width of the square around this transform where enemies appear. Random.Range with
	/// floats includes both ends, so with spawnRange 1 and a transform at x = 10 the x value falls
	/// in 9 to 12, one unit wider on the positive side; z works the same way.
	/// </summary>
	public  int spawnRange = 1;

	/// <summary>
	/// How many of each kind one wave puts on screen, taken from the Amount of the matching
	/// BattleUnitObject; zero skips the kind both when pooling and when spawning.
	/// </summary>
	private int spawnWarrior;

	private int spawnArcher;

	private int spawnKnight;

	private int spawnHeavy;

	private int spawnRanger;

	/// <summary>
	/// Whole seconds since the last wave, raised once a second by CountTime and reset to 0 by
	/// SpawnUnit and WaitAndCheckCanAddEnemy; the resume branch of CountTime subtracts it from the
	/// wave delay.
	/// </summary>
	private int countTime;

	/// <summary>
	/// Copy of countTime taken when a pause starts and restored on resume, so any ticks counted
	/// during the pause are dropped.
	/// </summary>
	private int lastCountTimeBeforePaused;

	/// <summary>
	/// CountTime's own copy of GameControl.isPaused as last seen; comparing the two detects the
	/// tick on which a pause starts or ends.
	/// </summary>
	private bool isPaused;

	/// <summary>
	/// Running counter appended to each activated enemy's name, so every activation gets a
	/// different suffix.
	/// </summary>
	private int enemyIndex;

	/// <summary>
	/// Stats for each kind at the matching GameControl level, found in
	/// DataManager.unitConfig.unitList by SetupData. These are static, so every spawner shares
	/// them. SpawnEnemyPool and SpawnNewEnemy read them for every enemy they build, so any kind
	/// with a nonzero wave amount needs its entry set first.
	/// </summary>
	[System.NonSerialized]
	public static Unit warriorConfig;

	[System.NonSerialized]
	public static Unit archerConfig;

	[System.NonSerialized]
	public static Unit knightConfig;

	[System.NonSerialized]
	public static Unit heavyConfig;

	[System.NonSerialized]
	public static Unit rangerConfig;

	/// <summary>
	/// Scene object named "Enemies Pool" that parents every pooled enemy. GameObject.Find returns
	/// null when no active object has that name, so the scene must contain it before SetupData
	/// runs.
	/// </summary>
	private GameObject unitPool;

	/// <summary>
	/// Inactive, ready enemies of each kind. SpawnUnit always takes index 0 and removes it, while
	/// SpawnEnemyPool and SpawnNewEnemy append at the end.
	/// </summary>
	private List<GameObject> warriorMember = new List<GameObject>();

	private List<GameObject> archerMember = new List<GameObject>();

	private List<GameObject> knightMember = new List<GameObject>();

	private List<GameObject> heavyMember = new List<GameObject>();

	private List<GameObject> rangerMember = new List<GameObject>();

	/// <summary>
	/// Cap on enemies counted as on screen. A wave goes out only if currentEnemyInScreen plus
	/// cntEnemyPerWave stays at or below it: with 4 on screen and 7 per wave, 11 &gt; 10 and the
	/// wave waits.
	/// </summary>
	private int maxEnemyInScreen = 10;

	/// <summary>
	/// Raised by one for each enemy SpawnUnit activates and lowered through
	/// RemoveCntCurrentEnemyInScreen.
	/// </summary>
	private int currentEnemyInScreen;

	/// <summary>
	/// Sum of Amount over every BattleUnitObject, including any whose ID matches none of the five
	/// kinds; such an entry enlarges the cap check without adding enemies to the wave.
	/// </summary>
	private int cntEnemyPerWave;

	/// <summary>
	/// True from the moment SpawnUnit hits the cap until WaitAndCheckCanAddEnemy finds room. While
	/// it is set, CountTime leaves SpawnUnit alone across pauses because the coroutine owns the
	/// restart.
	/// </summary>
	private bool isMaxEnemyInScreen;

	/// <summary>
	/// Delay in seconds before the first SpawnUnit and CountTime calls.
	/// </summary>
	private int firstTimePerWave = 4;

	/// <summary>
	/// Set when the repeating invokes start; the check in Update starts them only while this is
	/// false.
	/// </summary>
	private bool onSpawn;

	/// <summary>
	/// Set by the first SpawnUnit call that passes the pause and state checks; CountTime uses it to
	/// choose between the first delay and timePerWave when resuming.
	/// </summary>
	private bool onFirstSpawn;

	/// <summary>
	/// Guards SetupData so that Update calls it only once.
	/// </summary>
	private bool setupData;

	/// <summary>
	/// Goes through the static instance, so it works only after Awake has run on some spawner.
	/// </summary>
	public static void RemoveCntCurrentEnemyInScreen()
	{
		instance.currentEnemyInScreen--;
	}

	public virtual void Awake()
	{
		// Assigned in Awake so the static counter method works before Start or SetupData run.
		instance = this;
	}

	public virtual void Start()
	{
	}

	/// <summary>
	/// Runs once, from Update, after GameControl.loadDataComplete. The order matters: wave counts
	/// come first, then configs and prefabs, then pooling, which needs both. Only then do the
	/// repeating invokes start, and the first SpawnUnit comes firstTimePerWave seconds later.
	/// </summary>
	public virtual void SetupData()
	{
		timePerWave = DataManager.battleField.WaveDelay;
		// Maps each battle unit ID to its wave count, with "MaceMan" feeding spawnHeavy. IDs are
		// compared exactly, case included.
		System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(DataManager.battleField.Units);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (!(current is BattleUnitObject))
			{
				current = Boo.Lang.Runtime.RuntimeServices.Coerce(current, typeof(BattleUnitObject));
			}
			BattleUnitObject battleUnitObject = (BattleUnitObject)current;
			if (battleUnitObject.ID == "Warrior")
			{
				spawnWarrior = battleUnitObject.Amount;
				UnityScript.Lang.UnityRuntimeServices.Update(enumerator, battleUnitObject);
			}
			else if (battleUnitObject.ID == "Archer")
			{
				spawnArcher = battleUnitObject.Amount;
				UnityScript.Lang.UnityRuntimeServices.Update(enumerator, battleUnitObject);
			}
			else if (battleUnitObject.ID == "MaceMan")
			{
				spawnHeavy = battleUnitObject.Amount;
				UnityScript.Lang.UnityRuntimeServices.Update(enumerator, battleUnitObject);
				Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("Heavy = ", (object)battleUnitObject.Amount));
				UnityScript.Lang.UnityRuntimeServices.Update(enumerator, battleUnitObject);
			}
			else if (battleUnitObject.ID == "Ranger")
			{
				spawnRanger = battleUnitObject.Amount;
				UnityScript.Lang.UnityRuntimeServices.Update(enumerator, battleUnitObject);
			}
			else if (battleUnitObject.ID == "Knight")
			{
				spawnKnight = battleUnitObject.Amount;
				UnityScript.Lang.UnityRuntimeServices.Update(enumerator, battleUnitObject);
			}
			// This sits outside the ID chain, so every entry's Amount counts toward the per-wave
			// total.
			cntEnemyPerWave += battleUnitObject.Amount;
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, battleUnitObject);
		}
		Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("allenemy per wave = ", (object)cntEnemyPerWave));
		System.Collections.IEnumerator enumerator2 = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(DataManager.unitConfig.unitList);
		while (enumerator2.MoveNext())
		{
			object current2 = enumerator2.Current;
			if (!(current2 is Unit))
			{
				current2 = Boo.Lang.Runtime.RuntimeServices.Coerce(current2, typeof(Unit));
			}
			Unit unit = (Unit)current2;
			// Splits the Id on '_': an Id of "001_2" gives the prefix "001" and the level text
			// "2".
			string[] collection = unit.Id.Split(new char[] { "_"[0] });
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator2, unit);
			// The prefix picks the kind (001 warrior, 002 archer, 003 heavy, 004 ranger, 005
			// knight), and the entry is used only when its level part equals the GameControl level
			// for that kind. Because of the &&, collection[1] is read only for those five
			// prefixes, so their Ids need an underscore part. With several matching entries, the
			// last one wins.
			if (collection[0] == "001" && UnityScript.Lang.UnityBuiltins.parseInt(collection[1]) == GameControl.lvWarrior)
			{
				warriorConfig = unit;
				UnityScript.Lang.UnityRuntimeServices.Update(enumerator2, unit);
				// The prefab path joins the kind and the level: with lvWarrior 2 it loads
				// "Unit/UnitAllies - Warrior 2". Resources.Load returns null when no such asset
				// exists.
				unitWarrior = (GameObject)Resources.Load(Boo.Lang.Runtime.RuntimeServices.op_Addition("Unit/UnitAllies - Warrior ", (object)GameControl.lvWarrior), typeof(GameObject));
			}
			else if (collection[0] == "002" && UnityScript.Lang.UnityBuiltins.parseInt(collection[1]) == GameControl.lvArcher)
			{
				archerConfig = unit;
				UnityScript.Lang.UnityRuntimeServices.Update(enumerator2, unit);
				unitArcher = (GameObject)Resources.Load(Boo.Lang.Runtime.RuntimeServices.op_Addition("Unit/UnitAllies - Archer ", (object)GameControl.lvArcher), typeof(GameObject));
			}
			else if (collection[0] == "003" && UnityScript.Lang.UnityBuiltins.parseInt(collection[1]) == GameControl.lvHeavy)
			{
				heavyConfig = unit;
				UnityScript.Lang.UnityRuntimeServices.Update(enumerator2, unit);
				unitHeavy = (GameObject)Resources.Load(Boo.Lang.Runtime.RuntimeServices.op_Addition("Unit/UnitAllies - Heavy ", (object)GameControl.lvHeavy), typeof(GameObject));
			}
			else if (collection[0] == "004" && UnityScript.Lang.UnityBuiltins.parseInt(collection[1]) == GameControl.lvRanger)
			{
				rangerConfig = unit;
				UnityScript.Lang.UnityRuntimeServices.Update(enumerator2, unit);
				unitRanger = (GameObject)Resources.Load(Boo.Lang.Runtime.RuntimeServices.op_Addition("Unit/UnitAllies - Ranger ", (object)GameControl.lvRanger), typeof(GameObject));
			}
			else if (collection[0] == "005" && UnityScript.Lang.UnityBuiltins.parseInt(collection[1]) == GameControl.lvKnight)
			{
				knightConfig = unit;
				UnityScript.Lang.UnityRuntimeServices.Update(enumerator2, unit);
				unitKnight = (GameObject)Resources.Load(Boo.Lang.Runtime.RuntimeServices.op_Addition("Unit/UnitAllies - Knight ", (object)GameControl.lvKnight), typeof(GameObject));
			}
		}
		// Looked up here, before pooling, because every pooled enemy is parented under it.
		unitPool = GameObject.Find("Enemies Pool");
		int num = 0;
		// Pre-builds five times the per-wave amount of each kind: spawnWarrior 2 gives 10 inactive
		// warriors, enough for five waves before SpawnNewEnemy has to make more.
		if (spawnWarrior > 0)
		{
			num = 0;
			for (; num < spawnWarrior * 5; num++)
			{
				SpawnEnemyPool("warrior");
			}
		}
		if (spawnArcher > 0)
		{
			num = 0;
			for (; num < spawnArcher * 5; num++)
			{
				SpawnEnemyPool("archer");
			}
		}
		if (spawnKnight > 0)
		{
			num = 0;
			for (; num < spawnKnight * 5; num++)
			{
				SpawnEnemyPool("knight");
			}
		}
		if (spawnHeavy > 0)
		{
			num = 0;
			for (; num < spawnHeavy * 5; num++)
			{
				SpawnEnemyPool("heavy");
			}
		}
		if (spawnRanger > 0)
		{
			num = 0;
			for (; num < spawnRanger * 5; num++)
			{
				SpawnEnemyPool("ranger");
			}
		}
		Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("TimePerWave = ", (object)timePerWave));
		// Marks the timers as running so that Update's PlayTimes check does not start a second
		// pair.
		onSpawn = true;
		// The first wave comes after firstTimePerWave (4) seconds, then one every timePerWave.
		// CountTime ticks each second from the same start, so countTime measures time since the
		// last wave.
		InvokeRepeating("SpawnUnit", firstTimePerWave, timePerWave);
		InvokeRepeating("CountTime", firstTimePerWave, 1f);
	}

	/// <summary>
	/// Starts SetupData on the first frame GameControl.loadDataComplete is true. setupData is set
	/// before the call, so the call is not repeated.
	/// </summary>
	public virtual void Update()
	{
		bool flag = true;
		if (DataManager.hero.PlayTimes == 2 && !onSpawn && setupData == flag)
		{
			onSpawn = true;
			InvokeRepeating("SpawnUnit", firstTimePerWave, timePerWave);
			InvokeRepeating("CountTime", firstTimePerWave, 1f);
		}
		if (GameControl.loadDataComplete && !setupData)
		{
			Debug.Log("SetupData");
			setupData = true;
			SetupData();
		}
	}

	/// <summary>
	/// Builds one inactive enemy of the given kind from an ally prefab and appends it to that
	/// kind's list. Only the five lowercase names are valid: any other string matches no branch,
	/// gameObject stays null, and the shared lines after the chain throw.
	/// </summary>
	public virtual void SpawnEnemyPool(string type)
	{
		GameObject gameObject = null;
		UnitScript unitScript = null;
		EnemyScript enemyScript = null;
		int num = 0;
		// A random spot near this transform, used only as the Instantiate position; the object is
		// moved to the parking spot before the method ends.
		float x = Random.Range(base.transform.position.x - (float)spawnRange, base.transform.position.x + (float)spawnRange + 1f);
		float z = Random.Range(base.transform.position.z - (float)spawnRange, base.transform.position.z + (float)spawnRange + 1f);
		Vector3 vector = default(Vector3);
		vector = new Vector3(x, base.transform.position.y, z);
		if (type == "warrior")
		{
			// Turns the ally prefab into an enemy: it swaps UnitScript for EnemyScript, retags and
			// relayers the root, and swaps the sensor component on the "enemyList" child.
			gameObject = (GameObject)Object.Instantiate(unitWarrior, vector, base.transform.rotation);
			unitScript = (UnitScript)gameObject.GetComponent(typeof(UnitScript));
			enemyScript = (EnemyScript)gameObject.AddComponent(typeof(EnemyScript));
			gameObject.tag = "Enemy";
			gameObject.layer = LayerMask.NameToLayer("Enemies Unit");
			gameObject.transform.FindChild("enemyList").gameObject.AddComponent(typeof(EnemySensorTarget));
			Object.Destroy((UnitSensorTarget)gameObject.transform.FindChild("enemyList").gameObject.GetComponent(typeof(UnitSensorTarget)));
			// Object.Destroy takes effect at the end of the frame, so unitScript's fields are
			// still readable below, where EnemyScript copies them.
			Object.Destroy(unitScript);
			num = 0;
			// Only direct children are retagged: "enemyList" becomes "SensorEnemy" and every other
			// child becomes "Untagged".
			while (num < gameObject.transform.childCount)
			{
				if (gameObject.transform.GetChild(num).name == "enemyList")
				{
					gameObject.transform.GetChild(num).tag = "SensorEnemy";
				}
				else
				{
					gameObject.transform.GetChild(num).tag = "Untagged";
				}
				num++;
			}
			enemyScript.modelOnUse = unitScript.modelOnUse;
			enemyScript.animIdle = unitScript.animIdle;
			enemyScript.animMove = unitScript.animMove;
			enemyScript.animAttack = unitScript.animAttack;
			enemyScript.animDie = unitScript.animDie;
			enemyScript.offsetUp = unitScript.offsetUp;
			// Type 1 clears rang, and any other Type value sets it.
			if (warriorConfig.Type == 1)
			{
				enemyScript.rang = false;
			}
			else
			{
				enemyScript.rang = true;
			}
			enemyScript.unitType = warriorConfig.UnitType;
			enemyScript.unitDMG = warriorConfig.Atk;
			enemyScript.unitASPD = warriorConfig.Aspd;
			// enemyHP starts equal to enemyMaxHP, so each new enemy begins at full health.
			enemyScript.enemyMaxHP = warriorConfig.Hp;
			enemyScript.enemyHP = warriorConfig.Hp;
			enemyScript.unitDEF = warriorConfig.Def;
			enemyScript.unitMOVE = warriorConfig.Move;
			// The next line sizes the sensor sphere at one sixth of the attack range: an AtkRange
			// of 30 gives a radius of 5.
			enemyScript.atkRange = warriorConfig.AtkRange;
			((SphereCollider)gameObject.transform.FindChild("enemyList").GetComponent(typeof(SphereCollider))).radius = enemyScript.atkRange / 6f;
			// Appended at the end; because SpawnUnit takes from the front, pooled enemies go out
			// in the order they were built.
			warriorMember.Add(gameObject);
		}
		else if (type == "archer")
		{
			// Same conversion as the warrior branch using archerConfig, except that this branch
			// also disables UnitScript before destroying it.
			gameObject = (GameObject)Object.Instantiate(unitArcher, vector, base.transform.rotation);
			unitScript = (UnitScript)gameObject.GetComponent(typeof(UnitScript));
			enemyScript = (EnemyScript)gameObject.AddComponent(typeof(EnemyScript));
			gameObject.tag = "Enemy";
			gameObject.layer = LayerMask.NameToLayer("Enemies Unit");
			gameObject.transform.FindChild("enemyList").gameObject.AddComponent(typeof(EnemySensorTarget));
			Object.Destroy((UnitSensorTarget)gameObject.transform.FindChild("enemyList").gameObject.GetComponent(typeof(UnitSensorTarget)));
			unitScript.enabled = false;
			Object.Destroy(unitScript);
			num = 0;
			while (num < gameObject.transform.childCount)
			{
				if (gameObject.transform.GetChild(num).name == "enemyList")
				{
					gameObject.transform.GetChild(num).tag = "SensorEnemy";
				}
				else
				{
					gameObject.transform.GetChild(num).tag = "Untagged";
				}
				num++;
			}
			enemyScript.modelOnUse = unitScript.modelOnUse;
			enemyScript.animIdle = unitScript.animIdle;
			enemyScript.animMove = unitScript.animMove;
			enemyScript.animAttack = unitScript.animAttack;
			enemyScript.animDie = unitScript.animDie;
			enemyScript.offsetUp = unitScript.offsetUp;
			if (archerConfig.Type == 1)
			{
				enemyScript.rang = false;
			}
			else
			{
				enemyScript.rang = true;
			}
			enemyScript.unitType = archerConfig.UnitType;
			enemyScript.unitDMG = archerConfig.Atk;
			enemyScript.unitASPD = archerConfig.Aspd;
			enemyScript.enemyMaxHP = archerConfig.Hp;
			enemyScript.enemyHP = archerConfig.Hp;
			enemyScript.unitDEF = archerConfig.Def;
			enemyScript.unitMOVE = archerConfig.Move;
			enemyScript.atkRange = archerConfig.AtkRange;
			((SphereCollider)gameObject.transform.FindChild("enemyList").GetComponent(typeof(SphereCollider))).radius = enemyScript.atkRange / 6f;
			archerMember.Add(gameObject);
		}
		else if (type == "heavy")
		{
			// Same conversion using heavyConfig, filling heavyMember.
			gameObject = (GameObject)Object.Instantiate(unitHeavy, vector, base.transform.rotation);
			unitScript = (UnitScript)gameObject.GetComponent(typeof(UnitScript));
			enemyScript = (EnemyScript)gameObject.AddComponent(typeof(EnemyScript));
			gameObject.tag = "Enemy";
			gameObject.layer = LayerMask.NameToLayer("Enemies Unit");
			gameObject.transform.FindChild("enemyList").gameObject.AddComponent(typeof(EnemySensorTarget));
			Object.Destroy((UnitSensorTarget)gameObject.transform.FindChild("enemyList").gameObject.GetComponent(typeof(UnitSensorTarget)));
			Object.Destroy(unitScript);
			num = 0;
			while (num < gameObject.transform.childCount)
			{
				if (gameObject.transform.GetChild(num).name == "enemyList")
				{
					gameObject.transform.GetChild(num).tag = "SensorEnemy";
				}
				else
				{
					gameObject.transform.GetChild(num).tag = "Untagged";
				}
				num++;
			}
			enemyScript.modelOnUse = unitScript.modelOnUse;
			enemyScript.animIdle = unitScript.animIdle;
			enemyScript.animMove = unitScript.animMove;
			enemyScript.animAttack = unitScript.animAttack;
			enemyScript.animDie = unitScript.animDie;
			enemyScript.offsetUp = unitScript.offsetUp;
			if (heavyConfig.Type == 1)
			{
				enemyScript.rang = false;
			}
			else
			{
				enemyScript.rang = true;
			}
			enemyScript.unitType = heavyConfig.UnitType;
			enemyScript.unitDMG = heavyConfig.Atk;
			enemyScript.unitASPD = heavyConfig.Aspd;
			enemyScript.enemyMaxHP = heavyConfig.Hp;
			enemyScript.enemyHP = heavyConfig.Hp;
			enemyScript.unitDEF = heavyConfig.Def;
			enemyScript.unitMOVE = heavyConfig.Move;
			enemyScript.atkRange = heavyConfig.AtkRange;
			((SphereCollider)gameObject.transform.FindChild("enemyList").GetComponent(typeof(SphereCollider))).radius = enemyScript.atkRange / 6f;
			heavyMember.Add(gameObject);
		}
		else if (type == "ranger")
		{
			// Same conversion using rangerConfig, filling rangerMember.
			gameObject = (GameObject)Object.Instantiate(unitRanger, vector, base.transform.rotation);
			unitScript = (UnitScript)gameObject.GetComponent(typeof(UnitScript));
			enemyScript = (EnemyScript)gameObject.AddComponent(typeof(EnemyScript));
			gameObject.tag = "Enemy";
			gameObject.layer = LayerMask.NameToLayer("Enemies Unit");
			gameObject.transform.FindChild("enemyList").gameObject.AddComponent(typeof(EnemySensorTarget));
			Object.Destroy((UnitSensorTarget)gameObject.transform.FindChild("enemyList").gameObject.GetComponent(typeof(UnitSensorTarget)));
			Object.Destroy(unitScript);
			num = 0;
			while (num < gameObject.transform.childCount)
			{
				if (gameObject.transform.GetChild(num).name == "enemyList")
				{
					gameObject.transform.GetChild(num).tag = "SensorEnemy";
				}
				else
				{
					gameObject.transform.GetChild(num).tag = "Untagged";
				}
				num++;
			}
			enemyScript.modelOnUse = unitScript.modelOnUse;
			enemyScript.animIdle = unitScript.animIdle;
			enemyScript.animMove = unitScript.animMove;
			enemyScript.animAttack = unitScript.animAttack;
			enemyScript.animDie = unitScript.animDie;
			enemyScript.offsetUp = unitScript.offsetUp;
			if (rangerConfig.Type == 1)
			{
				enemyScript.rang = false;
			}
			else
			{
				enemyScript.rang = true;
			}
			enemyScript.unitType = rangerConfig.UnitType;
			enemyScript.unitDMG = rangerConfig.Atk;
			enemyScript.unitASPD = rangerConfig.Aspd;
			enemyScript.enemyMaxHP = rangerConfig.Hp;
			enemyScript.enemyHP = rangerConfig.Hp;
			enemyScript.unitDEF = rangerConfig.Def;
			enemyScript.unitMOVE = rangerConfig.Move;
			enemyScript.atkRange = rangerConfig.AtkRange;
			((SphereCollider)gameObject.transform.FindChild("enemyList").GetComponent(typeof(SphereCollider))).radius = enemyScript.atkRange / 6f;
			rangerMember.Add(gameObject);
		}
		else if (type == "knight")
		{
			// Same conversion using knightConfig, filling knightMember.
			gameObject = (GameObject)Object.Instantiate(unitKnight, vector, base.transform.rotation);
			unitScript = (UnitScript)gameObject.GetComponent(typeof(UnitScript));
			enemyScript = (EnemyScript)gameObject.AddComponent(typeof(EnemyScript));
			gameObject.tag = "Enemy";
			gameObject.layer = LayerMask.NameToLayer("Enemies Unit");
			gameObject.transform.FindChild("enemyList").gameObject.AddComponent(typeof(EnemySensorTarget));
			Object.Destroy((UnitSensorTarget)gameObject.transform.FindChild("enemyList").gameObject.GetComponent(typeof(UnitSensorTarget)));
			Object.Destroy(unitScript);
			num = 0;
			while (num < gameObject.transform.childCount)
			{
				if (gameObject.transform.GetChild(num).name == "enemyList")
				{
					gameObject.transform.GetChild(num).tag = "SensorEnemy";
				}
				else
				{
					gameObject.transform.GetChild(num).tag = "Untagged";
				}
				num++;
			}
			enemyScript.modelOnUse = unitScript.modelOnUse;
			enemyScript.animIdle = unitScript.animIdle;
			enemyScript.animMove = unitScript.animMove;
			enemyScript.animAttack = unitScript.animAttack;
			enemyScript.animDie = unitScript.animDie;
			enemyScript.offsetUp = unitScript.offsetUp;
			if (knightConfig.Type == 1)
			{
				enemyScript.rang = false;
			}
			else
			{
				enemyScript.rang = true;
			}
			enemyScript.unitType = knightConfig.UnitType;
			enemyScript.unitDMG = knightConfig.Atk;
			enemyScript.unitASPD = knightConfig.Aspd;
			enemyScript.enemyMaxHP = knightConfig.Hp;
			enemyScript.enemyHP = knightConfig.Hp;
			enemyScript.unitDEF = knightConfig.Def;
			enemyScript.unitMOVE = knightConfig.Move;
			enemyScript.atkRange = knightConfig.AtkRange;
			((SphereCollider)gameObject.transform.FindChild("enemyList").GetComponent(typeof(SphereCollider))).radius = enemyScript.atkRange / 6f;
			knightMember.Add(gameObject);
		}
		// Base name such as "Unit Enemy ( warrior )"; SpawnUnit appends a space and enemyIndex on
		// activation.
		gameObject.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Unit Enemy ( ", type), " )");
		gameObject.transform.parent = unitPool.transform;
		// Parked far off at x and z 1000 and deactivated, so pooled enemies stay out of play until
		// SpawnUnit moves them and calls SetActive(true).
		gameObject.transform.position = new Vector3(1000f, vector.y, 1000f);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Called once a second. Each call handles one of three cases: a pause has just started, a
	/// pause has just ended, or neither, in which case countTime rises.
	/// </summary>
	public virtual void CountTime()
	{
		if (GameControl.isPaused && !isPaused)
		{
			isPaused = true;
			lastCountTimeBeforePaused = countTime;
			// When capped, SpawnUnit is already cancelled and WaitAndCheckCanAddEnemy will restart
			// it, so nothing is cancelled here.
			if (!isMaxEnemyInScreen)
			{
				CancelInvoke("SpawnUnit");
			}
		}
		else if (!GameControl.isPaused && isPaused)
		{
			isPaused = false;
			if (onFirstSpawn)
			{
				if (!isMaxEnemyInScreen)
				{
					// Resumes with the time left in the current interval: timePerWave 15 and 6
					// seconds counted before the pause give a first call after 9 seconds.
					InvokeRepeating("SpawnUnit", timePerWave - lastCountTimeBeforePaused, timePerWave);
				}
			}
			else if (!isMaxEnemyInScreen)
			{
				// Before any wave has gone out, the remaining time is counted from
				// firstTimePerWave instead.
				InvokeRepeating("SpawnUnit", firstTimePerWave - lastCountTimeBeforePaused, timePerWave);
			}
			// countTime goes on from its value at the pause, so a later pause again leaves only the
			// time still to run.
			countTime = lastCountTimeBeforePaused;
		}
		else
		{
			// Also reached on every tick during a pause, since both flags are then true; the
			// restore on resume throws those extra counts away.
			countTime++;
		}
	}

	/// <summary>
	/// Sends one wave. It skips quietly while paused or outside PLAYSTATE. When a whole wave would
	/// push the count past maxEnemyInScreen, it stops its own repeating call and leaves the restart
	/// to WaitAndCheckCanAddEnemy. Kinds go out in the order warrior, archer, knight, heavy,
	/// ranger.
	/// </summary>
	public virtual void SpawnUnit()
	{
		if (GameControl.isPaused)
		{
			return;
		}
		if (GameControl.state != GameControl.PLAYSTATE)
		{
			return;
		}
		// Set before the cap check, so a capped first call still counts as the first wave for
		// CountTime's resume delay.
		onFirstSpawn = true;
		if (currentEnemyInScreen + cntEnemyPerWave > maxEnemyInScreen)
		{
			isMaxEnemyInScreen = true;
			StartCoroutine(WaitAndCheckCanAddEnemy());
			CancelInvoke("SpawnUnit");
			countTime = 0;
			Debug.Log("Cancel SpawnUnit");
		}
		else if (GameControl.state != GameControl.WINSTATE)
		{
			// Reaching here needs room under the cap and a state other than WINSTATE; countTime
			// restarts for the new interval.
			countTime = 0;
			SoundController.PlaySoundEffect(SoundType.EnemySpawn, Camera.main.transform.position);
			GameObject gameObject = null;
			float num = default(float);
			float num2 = default(float);
			Vector3 position = default(Vector3);
			EnemyScript enemyScript = null;
			List<GameObject> list = null;
			int num3 = 0;
			// Each enemy gets its own random spot in the spawn square.
			if (spawnWarrior > 0)
			{
				for (num3 = 0; num3 < spawnWarrior; num3++)
				{
					num = Random.Range(base.transform.position.x - (float)spawnRange, base.transform.position.x + (float)spawnRange + 1f);
					num2 = Random.Range(base.transform.position.z - (float)spawnRange, base.transform.position.z + (float)spawnRange + 1f);
					position = new Vector3(num, base.transform.position.y, num2);
					// Takes the front of the pool, or builds a new enemy when the pool is empty.
					// SpawnNewEnemy appends its new object to warriorMember, so in both cases
					// index 0 holds the chosen object and the RemoveAt below takes it out of the
					// pool.
					if (warriorMember.Count > 0)
					{
						gameObject = warriorMember[0];
					}
					else
					{
						gameObject = SpawnNewEnemy("warrior");
						gameObject.transform.parent = unitPool.transform;
					}
					warriorMember.RemoveAt(0);
					// Adds a unique suffix, for example "Unit Enemy ( warrior ) 3" for enemyIndex
					// 3.
					gameObject.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(gameObject.name, " "), (object)enemyIndex);
					enemyScript = (EnemyScript)gameObject.GetComponent(typeof(EnemyScript));
					list = warriorMember;
					// Positioned before SetActive, so the enemy is never active at the parking
					// spot.
					gameObject.transform.position = position;
					gameObject.SetActive(true);
					enemyIndex++;
					// ActiveThisUnit receives the pool list for its kind, which the enemy has just
					// been removed from.
					enemyScript.ActiveThisUnit(list);
					// One per enemy; RemoveCntCurrentEnemyInScreen is the counterpart.
					currentEnemyInScreen++;
				}
			}
			// Archers follow the same steps using archerMember.
			if (spawnArcher > 0)
			{
				for (num3 = 0; num3 < spawnArcher; num3++)
				{
					num = Random.Range(base.transform.position.x - (float)spawnRange, base.transform.position.x + (float)spawnRange + 1f);
					num2 = Random.Range(base.transform.position.z - (float)spawnRange, base.transform.position.z + (float)spawnRange + 1f);
					position = new Vector3(num, base.transform.position.y, num2);
					if (archerMember.Count > 0)
					{
						gameObject = archerMember[0];
					}
					else
					{
						gameObject = SpawnNewEnemy("archer");
						gameObject.transform.parent = unitPool.transform;
					}
					archerMember.RemoveAt(0);
					gameObject.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(gameObject.name, " "), (object)enemyIndex);
					enemyScript = (EnemyScript)gameObject.GetComponent(typeof(EnemyScript));
					list = archerMember;
					gameObject.transform.position = position;
					gameObject.SetActive(true);
					enemyIndex++;
					enemyScript.ActiveThisUnit(list);
					currentEnemyInScreen++;
				}
			}
			// Knights follow the same steps using knightMember.
			if (spawnKnight > 0)
			{
				for (num3 = 0; num3 < spawnKnight; num3++)
				{
					num = Random.Range(base.transform.position.x - (float)spawnRange, base.transform.position.x + (float)spawnRange + 1f);
					num2 = Random.Range(base.transform.position.z - (float)spawnRange, base.transform.position.z + (float)spawnRange + 1f);
					position = new Vector3(num, base.transform.position.y, num2);
					if (knightMember.Count > 0)
					{
						gameObject = knightMember[0];
					}
					else
					{
						gameObject = SpawnNewEnemy("knight");
						gameObject.transform.parent = unitPool.transform;
					}
					knightMember.RemoveAt(0);
					gameObject.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(gameObject.name, " "), (object)enemyIndex);
					enemyScript = (EnemyScript)gameObject.GetComponent(typeof(EnemyScript));
					list = knightMember;
					gameObject.transform.position = position;
					gameObject.SetActive(true);
					enemyIndex++;
					enemyScript.ActiveThisUnit(list);
					currentEnemyInScreen++;
				}
			}
			// Heavies follow the same steps using heavyMember.
			if (spawnHeavy > 0)
			{
				for (num3 = 0; num3 < spawnHeavy; num3++)
				{
					num = Random.Range(base.transform.position.x - (float)spawnRange, base.transform.position.x + (float)spawnRange + 1f);
					num2 = Random.Range(base.transform.position.z - (float)spawnRange, base.transform.position.z + (float)spawnRange + 1f);
					position = new Vector3(num, base.transform.position.y, num2);
					if (heavyMember.Count > 0)
					{
						gameObject = heavyMember[0];
					}
					else
					{
						gameObject = SpawnNewEnemy("heavy");
						gameObject.transform.parent = unitPool.transform;
					}
					heavyMember.RemoveAt(0);
					gameObject.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(gameObject.name, " "), (object)enemyIndex);
					enemyScript = (EnemyScript)gameObject.GetComponent(typeof(EnemyScript));
					list = heavyMember;
					gameObject.transform.position = position;
					gameObject.SetActive(true);
					enemyIndex++;
					enemyScript.ActiveThisUnit(list);
					currentEnemyInScreen++;
				}
			}
			// Rangers follow the same steps using rangerMember.
			if (spawnRanger > 0)
			{
				for (num3 = 0; num3 < spawnRanger; num3++)
				{
					num = Random.Range(base.transform.position.x - (float)spawnRange, base.transform.position.x + (float)spawnRange + 1f);
					num2 = Random.Range(base.transform.position.z - (float)spawnRange, base.transform.position.z + (float)spawnRange + 1f);
					position = new Vector3(num, base.transform.position.y, num2);
					if (rangerMember.Count > 0)
					{
						gameObject = rangerMember[0];
					}
					else
					{
						gameObject = SpawnNewEnemy("ranger");
						gameObject.transform.parent = unitPool.transform;
					}
					rangerMember.RemoveAt(0);
					gameObject.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(gameObject.name, " "), (object)enemyIndex);
					enemyScript = (EnemyScript)gameObject.GetComponent(typeof(EnemyScript));
					list = rangerMember;
					gameObject.transform.position = position;
					gameObject.SetActive(true);
					enemyIndex++;
					enemyScript.ActiveThisUnit(list);
					currentEnemyInScreen++;
				}
			}
		}
	}

	/// <summary>
	/// Started by SpawnUnit when the cap is hit. When the loop ends, it clears the flag, sends a
	/// wave right away and restarts the repeating SpawnUnit with a full timePerWave delay.
	/// </summary>
	public virtual System.Collections.IEnumerator WaitAndCheckCanAddEnemy()
	{
		// The check runs every half second until a full wave fits under the cap, or, for a wave
		// larger than the cap, until the screen is clear.
		while (currentEnemyInScreen + cntEnemyPerWave > maxEnemyInScreen && currentEnemyInScreen > 0)
		{
			// Half-second polling; with a cap of 10 and 7 per wave, the loop continues until at
			// most 3 enemies remain.
			yield return new WaitForSeconds(0.5f);
		}
		isMaxEnemyInScreen = false;
		countTime = 0;
		// The direct call still goes through SpawnUnit's pause and state checks, so it may send
		// nothing; the InvokeRepeating below starts either way.
		SpawnUnit();
		InvokeRepeating("SpawnUnit", timePerWave, timePerWave);
	}

	/// <summary>
	/// Builds one enemy exactly as SpawnEnemyPool does, also appending it to its kind's list, and
	/// returns it. SpawnUnit calls this only when that list is empty, so the returned object is
	/// then the list's only entry.
	/// </summary>
	public virtual GameObject SpawnNewEnemy(string type)
	{
		GameObject gameObject = null;
		UnitScript unitScript = null;
		EnemyScript enemyScript = null;
		int num = 0;
		float x = Random.Range(base.transform.position.x - (float)spawnRange, base.transform.position.x + (float)spawnRange + 1f);
		float z = Random.Range(base.transform.position.z - (float)spawnRange, base.transform.position.z + (float)spawnRange + 1f);
		Vector3 vector = default(Vector3);
		vector = new Vector3(x, base.transform.position.y, z);
		if (type == "warrior")
		{
			gameObject = (GameObject)Object.Instantiate(unitWarrior, vector, base.transform.rotation);
			unitScript = (UnitScript)gameObject.GetComponent(typeof(UnitScript));
			enemyScript = (EnemyScript)gameObject.AddComponent(typeof(EnemyScript));
			gameObject.tag = "Enemy";
			gameObject.layer = LayerMask.NameToLayer("Enemies Unit");
			gameObject.transform.FindChild("enemyList").gameObject.AddComponent(typeof(EnemySensorTarget));
			Object.Destroy((UnitSensorTarget)gameObject.transform.FindChild("enemyList").gameObject.GetComponent(typeof(UnitSensorTarget)));
			// Destroy is deferred to the end of the frame, which keeps unitScript readable for the
			// copies below.
			Object.Destroy(unitScript);
			num = 0;
			while (num < gameObject.transform.childCount)
			{
				if (gameObject.transform.GetChild(num).name == "enemyList")
				{
					gameObject.transform.GetChild(num).tag = "SensorEnemy";
				}
				else
				{
					gameObject.transform.GetChild(num).tag = "Untagged";
				}
				num++;
			}
			enemyScript.modelOnUse = unitScript.modelOnUse;
			enemyScript.animIdle = unitScript.animIdle;
			enemyScript.animMove = unitScript.animMove;
			enemyScript.animAttack = unitScript.animAttack;
			enemyScript.animDie = unitScript.animDie;
			enemyScript.offsetUp = unitScript.offsetUp;
			// Type 1 clears rang and every other value sets it, as in SpawnEnemyPool.
			if (warriorConfig.Type == 1)
			{
				enemyScript.rang = false;
			}
			else
			{
				enemyScript.rang = true;
			}
			enemyScript.unitType = warriorConfig.UnitType;
			enemyScript.unitDMG = warriorConfig.Atk;
			enemyScript.unitASPD = warriorConfig.Aspd;
			enemyScript.enemyMaxHP = warriorConfig.Hp;
			enemyScript.enemyHP = warriorConfig.Hp;
			enemyScript.unitDEF = warriorConfig.Def;
			enemyScript.unitMOVE = warriorConfig.Move;
			// The sensor radius on the next line is AtkRange / 6.
			enemyScript.atkRange = warriorConfig.AtkRange;
			((SphereCollider)gameObject.transform.FindChild("enemyList").GetComponent(typeof(SphereCollider))).radius = enemyScript.atkRange / 6f;
			// Appended like a pooled enemy; SpawnUnit then removes it with RemoveAt(0).
			warriorMember.Add(gameObject);
		}
		else if (type == "archer")
		{
			// Same conversion as the warrior branch using archerConfig.
			gameObject = (GameObject)Object.Instantiate(unitArcher, vector, base.transform.rotation);
			unitScript = (UnitScript)gameObject.GetComponent(typeof(UnitScript));
			enemyScript = (EnemyScript)gameObject.AddComponent(typeof(EnemyScript));
			gameObject.tag = "Enemy";
			gameObject.layer = LayerMask.NameToLayer("Enemies Unit");
			gameObject.transform.FindChild("enemyList").gameObject.AddComponent(typeof(EnemySensorTarget));
			Object.Destroy((UnitSensorTarget)gameObject.transform.FindChild("enemyList").gameObject.GetComponent(typeof(UnitSensorTarget)));
			Object.Destroy(unitScript);
			num = 0;
			while (num < gameObject.transform.childCount)
			{
				if (gameObject.transform.GetChild(num).name == "enemyList")
				{
					gameObject.transform.GetChild(num).tag = "SensorEnemy";
				}
				else
				{
					gameObject.transform.GetChild(num).tag = "Untagged";
				}
				num++;
			}
			enemyScript.modelOnUse = unitScript.modelOnUse;
			enemyScript.animIdle = unitScript.animIdle;
			enemyScript.animMove = unitScript.animMove;
			enemyScript.animAttack = unitScript.animAttack;
			enemyScript.animDie = unitScript.animDie;
			enemyScript.offsetUp = unitScript.offsetUp;
			if (archerConfig.Type == 1)
			{
				enemyScript.rang = false;
			}
			else
			{
				enemyScript.rang = true;
			}
			enemyScript.unitType = archerConfig.UnitType;
			enemyScript.unitDMG = archerConfig.Atk;
			enemyScript.unitASPD = archerConfig.Aspd;
			enemyScript.enemyMaxHP = archerConfig.Hp;
			enemyScript.enemyHP = archerConfig.Hp;
			enemyScript.unitDEF = archerConfig.Def;
			enemyScript.unitMOVE = archerConfig.Move;
			enemyScript.atkRange = archerConfig.AtkRange;
			((SphereCollider)gameObject.transform.FindChild("enemyList").GetComponent(typeof(SphereCollider))).radius = enemyScript.atkRange / 6f;
			archerMember.Add(gameObject);
		}
		else if (type == "heavy")
		{
			// Same conversion using heavyConfig.
			gameObject = (GameObject)Object.Instantiate(unitHeavy, vector, base.transform.rotation);
			unitScript = (UnitScript)gameObject.GetComponent(typeof(UnitScript));
			enemyScript = (EnemyScript)gameObject.AddComponent(typeof(EnemyScript));
			gameObject.tag = "Enemy";
			gameObject.layer = LayerMask.NameToLayer("Enemies Unit");
			gameObject.transform.FindChild("enemyList").gameObject.AddComponent(typeof(EnemySensorTarget));
			Object.Destroy((UnitSensorTarget)gameObject.transform.FindChild("enemyList").gameObject.GetComponent(typeof(UnitSensorTarget)));
			Object.Destroy(unitScript);
			num = 0;
			while (num < gameObject.transform.childCount)
			{
				if (gameObject.transform.GetChild(num).name == "enemyList")
				{
					gameObject.transform.GetChild(num).tag = "SensorEnemy";
				}
				else
				{
					gameObject.transform.GetChild(num).tag = "Untagged";
				}
				num++;
			}
			enemyScript.modelOnUse = unitScript.modelOnUse;
			enemyScript.animIdle = unitScript.animIdle;
			enemyScript.animMove = unitScript.animMove;
			enemyScript.animAttack = unitScript.animAttack;
			enemyScript.animDie = unitScript.animDie;
			enemyScript.offsetUp = unitScript.offsetUp;
			if (heavyConfig.Type == 1)
			{
				enemyScript.rang = false;
			}
			else
			{
				enemyScript.rang = true;
			}
			enemyScript.unitType = heavyConfig.UnitType;
			enemyScript.unitDMG = heavyConfig.Atk;
			enemyScript.unitASPD = heavyConfig.Aspd;
			enemyScript.enemyMaxHP = heavyConfig.Hp;
			enemyScript.enemyHP = heavyConfig.Hp;
			enemyScript.unitDEF = heavyConfig.Def;
			enemyScript.unitMOVE = heavyConfig.Move;
			enemyScript.atkRange = heavyConfig.AtkRange;
			((SphereCollider)gameObject.transform.FindChild("enemyList").GetComponent(typeof(SphereCollider))).radius = enemyScript.atkRange / 6f;
			heavyMember.Add(gameObject);
		}
		else if (type == "ranger")
		{
			// Same conversion using rangerConfig.
			gameObject = (GameObject)Object.Instantiate(unitRanger, vector, base.transform.rotation);
			unitScript = (UnitScript)gameObject.GetComponent(typeof(UnitScript));
			enemyScript = (EnemyScript)gameObject.AddComponent(typeof(EnemyScript));
			gameObject.tag = "Enemy";
			gameObject.layer = LayerMask.NameToLayer("Enemies Unit");
			gameObject.transform.FindChild("enemyList").gameObject.AddComponent(typeof(EnemySensorTarget));
			Object.Destroy((UnitSensorTarget)gameObject.transform.FindChild("enemyList").gameObject.GetComponent(typeof(UnitSensorTarget)));
			Object.Destroy(unitScript);
			num = 0;
			while (num < gameObject.transform.childCount)
			{
				if (gameObject.transform.GetChild(num).name == "enemyList")
				{
					gameObject.transform.GetChild(num).tag = "SensorEnemy";
				}
				else
				{
					gameObject.transform.GetChild(num).tag = "Untagged";
				}
				num++;
			}
			enemyScript.modelOnUse = unitScript.modelOnUse;
			enemyScript.animIdle = unitScript.animIdle;
			enemyScript.animMove = unitScript.animMove;
			enemyScript.animAttack = unitScript.animAttack;
			enemyScript.animDie = unitScript.animDie;
			enemyScript.offsetUp = unitScript.offsetUp;
			if (rangerConfig.Type == 1)
			{
				enemyScript.rang = false;
			}
			else
			{
				enemyScript.rang = true;
			}
			enemyScript.unitType = rangerConfig.UnitType;
			enemyScript.unitDMG = rangerConfig.Atk;
			enemyScript.unitASPD = rangerConfig.Aspd;
			enemyScript.enemyMaxHP = rangerConfig.Hp;
			enemyScript.enemyHP = rangerConfig.Hp;
			enemyScript.unitDEF = rangerConfig.Def;
			enemyScript.unitMOVE = rangerConfig.Move;
			enemyScript.atkRange = rangerConfig.AtkRange;
			((SphereCollider)gameObject.transform.FindChild("enemyList").GetComponent(typeof(SphereCollider))).radius = enemyScript.atkRange / 6f;
			rangerMember.Add(gameObject);
		}
		else if (type == "knight")
		{
			// Same conversion using knightConfig.
			gameObject = (GameObject)Object.Instantiate(unitKnight, vector, base.transform.rotation);
			unitScript = (UnitScript)gameObject.GetComponent(typeof(UnitScript));
			enemyScript = (EnemyScript)gameObject.AddComponent(typeof(EnemyScript));
			gameObject.tag = "Enemy";
			gameObject.layer = LayerMask.NameToLayer("Enemies Unit");
			gameObject.transform.FindChild("enemyList").gameObject.AddComponent(typeof(EnemySensorTarget));
			Object.Destroy((UnitSensorTarget)gameObject.transform.FindChild("enemyList").gameObject.GetComponent(typeof(UnitSensorTarget)));
			Object.Destroy(unitScript);
			num = 0;
			while (num < gameObject.transform.childCount)
			{
				if (gameObject.transform.GetChild(num).name == "enemyList")
				{
					gameObject.transform.GetChild(num).tag = "SensorEnemy";
				}
				else
				{
					gameObject.transform.GetChild(num).tag = "Untagged";
				}
				num++;
			}
			enemyScript.modelOnUse = unitScript.modelOnUse;
			enemyScript.animIdle = unitScript.animIdle;
			enemyScript.animMove = unitScript.animMove;
			enemyScript.animAttack = unitScript.animAttack;
			enemyScript.animDie = unitScript.animDie;
			enemyScript.offsetUp = unitScript.offsetUp;
			if (knightConfig.Type == 1)
			{
				enemyScript.rang = false;
			}
			else
			{
				enemyScript.rang = true;
			}
			enemyScript.unitType = knightConfig.UnitType;
			enemyScript.unitDMG = knightConfig.Atk;
			enemyScript.unitASPD = knightConfig.Aspd;
			enemyScript.enemyMaxHP = knightConfig.Hp;
			enemyScript.enemyHP = knightConfig.Hp;
			enemyScript.unitDEF = knightConfig.Def;
			enemyScript.unitMOVE = knightConfig.Move;
			enemyScript.atkRange = knightConfig.AtkRange;
			((SphereCollider)gameObject.transform.FindChild("enemyList").GetComponent(typeof(SphereCollider))).radius = enemyScript.atkRange / 6f;
			knightMember.Add(gameObject);
		}
		gameObject.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Unit Enemy ( ", type), " )");
		// SpawnUnit sets the same parent again after this returns.
		gameObject.transform.parent = unitPool.transform;
		gameObject.transform.position = new Vector3(1000f, vector.y, 1000f);
		// Returned inactive and parked; SpawnUnit then moves and activates it.
		gameObject.SetActive(false);
		return gameObject;
	}

	public virtual void Main()
	{
	}
}
