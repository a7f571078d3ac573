/*
 * Spawns enemy waves from per-stage data and keeps a pool of inactive units for each type and
 * level. Once GameControl reports its data loaded, Update runs SetupData once. SetupData reads the
 * stage and enemy tables, loads the prefabs and prebuilds the pools through SpawnEnemyPool. The
 * spawn timers start there, or in a later Update, once the hero's PlayTimes equals 2. SpawnUnit
 * then takes a whole wave off the pool lists every timePerWave seconds, handing over to
 * WaitAndCheckCanAddEnemy while a full wave would pass the on-screen cap, and SpawnBoss does the
 * same for the boss on its own timer. CountTime ticks each second so that a pause can cancel these
 * invokes and resume them with only the seconds still to run.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UnitEnemySpawn : MonoBehaviour
{
    /// <summary>
    /// Set by Awake to the most recently awakened spawner, so the static
    /// RemoveCntCurrentEnemyInScreen reaches that one instance.
    /// </summary>
    [NonSerialized]
    private static UnitEnemySpawn instance;
    public GameObject unitWarrior;
    public GameObject unitArcher;
    public GameObject unitArmor;
    public GameObject unitHeavy;
    public GameObject unitMage;
    public GameObject unitBoss;
    /// <summary>
    /// Half-width of the spawn area on x and z. Positions are drawn from x - spawnRange to x +
    /// spawnRange + 1, so with 5 and x = 0 the range is -5 to 6.
    /// </summary>
    public int spawnRange = 5;
    public GameControl mainGameControl;
    public int maxWave = 5;
    private int currentWave = 1;
    public int maxUnitPerWave = 4;
    public int timePerWave = 15;
    /// <summary>
    /// Units per wave for each of five levels, indexed 0 to 4. SetupData puts Unit1_3 into
    /// spawnWarrior[2], and the other four types use the same layout.
    /// </summary>
    private int[] spawnWarrior = new int[5];
    private int[] spawnArcher = new int[5];
    private int[] spawnArmor = new int[5];
    private int[] spawnHeavy = new int[5];
    private int[] spawnMage = new int[5];
    private string spawnBossName = String.Empty;
    /// <summary>
    /// Seconds between boss spawns; the first boss comes at firstTimePerWave plus this value.
    /// </summary>
    private int spawnBossTimer;
    /// <summary>
    /// Seconds counted by CountTime since the last wave. Each wave resets it to 0, and it gives the
    /// remaining delay after a pause.
    /// </summary>
    private int countTime = 0;
    /// <summary>
    /// Snapshot of countTime taken when a pause is first seen; bossCountTime and its snapshot below
    /// work the same way for the boss timer.
    /// </summary>
    private int lastCountTimeBeforePaused = 0;
    private int bossCountTime = 0;
    private int lastBossCountTimeBeforePaused = 0;
    /// <summary>
    /// Records that the current pause has been handled, so CountTime acts only when
    /// GameControl.isPaused changes.
    /// </summary>
    private bool isPaused = false;
    private int enemyIndex = 0;
    /// <summary>
    /// Stat rows for levels 0 to 4, filled by SetupData from enemy Ids 001_1 to 001_5; prefixes 002
    /// to 005 fill the other four tables. They are static, so every SetupData call overwrites them
    /// for all readers.
    /// </summary>
    [NonSerialized]
    public static Enemy[] warriorConfig = new Enemy[5];
    [NonSerialized]
    public static Enemy[] archerConfig = new Enemy[5];
    [NonSerialized]
    public static Enemy[] armorConfig = new Enemy[5];
    [NonSerialized]
    public static Enemy[] heavyConfig = new Enemy[5];
    [NonSerialized]
    public static Enemy[] mageConfig = new Enemy[5];
    /// <summary>
    /// Stat row whose Id equals the stage's BossID, used for every pooled and spawned boss.
    /// </summary>
    [NonSerialized]
    public static Enemy bossConfig;
    /// <summary>
    /// Set when SetupData first runs, so Update never calls it again.
    /// </summary>
    private bool setupData = false;
    /// <summary>
    /// Scene object named Enemies Pool that parents every pooled unit.
    /// </summary>
    private GameObject unitPool;
    private List<GameObject> warriorMember = new List<GameObject>();
    private List<GameObject> archerMember = new List<GameObject>();
    private List<GameObject> armorMember = new List<GameObject>();
    private List<GameObject> heavyMember = new List<GameObject>();
    private List<GameObject> mageMember = new List<GameObject>();
    /// <summary>
    /// Holds one List&lt;GameObject&gt; per level, added by SettingDataArrayList, with the inactive
    /// units of that type and level ready to spawn. Start fills these before the first Update,
    /// which is where SetupData and, through it, the spawns begin.
    /// </summary>
    private ArrayList warriorMemberArray = new ArrayList();
    private ArrayList archerMemberArray = new ArrayList();
    private ArrayList armorMemberArray = new ArrayList();
    private ArrayList heavyMemberArray = new ArrayList();
    private ArrayList mageMemberArray = new ArrayList();
    /// <summary>
    /// Inactive bosses waiting to spawn; SetupData adds five.
    /// </summary>
    private List<GameObject> bossMemberList = new List<GameObject>();
    /// <summary>
    /// Delay in seconds before the first wave. SetupData resets it to 4 and then replaces it with
    /// the stage value when a stage matches.
    /// </summary>
    private int firstTimePerWave = 4;
    /// <summary>
    /// Upper bound for the units on screen plus a full wave; a wave starts only when that sum is at
    /// most this value.
    /// </summary>
    private int maxEnemyInScreen;
    /// <summary>
    /// Raised once per unit in SpawnUnit and lowered only by RemoveCntCurrentEnemyInScreen. Bosses
    /// are not counted.
    /// </summary>
    private int currentEnemyInScreen;
    /// <summary>
    /// Total units in one wave: the sum of all 25 per-level counts of the stage.
    /// </summary>
    private int cntEnemyPerWave;
    /// <summary>
    /// True while a wave is held back for lack of room. The repeating SpawnUnit is cancelled then
    /// and WaitAndCheckCanAddEnemy owns the restart, so CountTime leaves SpawnUnit alone around a
    /// pause.
    /// </summary>
    private bool isMaxEnemyInScreen;
    /// <summary>
    /// True once the repeating invokes have been started, so SetupData and Update together start
    /// them only once.
    /// </summary>
    private bool onSpawn = false;
    /// <summary>
    /// Set by the first SpawnUnit that gets past its pause and state checks. CountTime uses it to
    /// choose between the first delay and the regular period when resuming.
    /// </summary>
    private bool onFirstSpawn = false;
    private int countBoss = 0;
    /// <summary>
    /// Lowers the on-screen count of the spawner in instance, which can free room for a wave that
    /// WaitAndCheckCanAddEnemy is holding. The count has no floor at zero.
    /// </summary>
    public static void RemoveCntCurrentEnemyInScreen()
    {
        instance.currentEnemyInScreen--;
    }
    public virtual void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// Needs a scene object tagged Controller that carries GameControl, then builds the empty
    /// per-level lists that SetupData and SpawnUnit index into.
    /// </summary>
    public virtual void Start()
    {
        mainGameControl = (GameControl)GameObject.FindGameObjectWithTag("Controller").GetComponent(typeof(GameControl));
        SettingDataArrayList();
    }
    /// <summary>
    /// Adds five empty lists to each type's ArrayList, one for each level index from 0 to 4.
    /// </summary>
    public virtual void SettingDataArrayList()
    {
        var i = 0;
        for (i = 0; i < 5; i += 1) {
            List<GameObject> list = new List<GameObject>();
            warriorMemberArray.Add(list);
        }
        for (i = 0; i < 5; i += 1) {
            List<GameObject> list = new List<GameObject>();
            archerMemberArray.Add(list);
        }
        for (i = 0; i < 5; i += 1) {
            List<GameObject> list2 = new List<GameObject>();
            armorMemberArray.Add(list2);
        }
        for (i = 0; i < 5; i += 1) {
            List<GameObject> list = new List<GameObject>();
            heavyMemberArray.Add(list);
        }
        for (i = 0; i < 5; i += 1) {
            List<GameObject> list = new List<GameObject>();
            mageMemberArray.Add(list);
        }
    }
    /// <summary>
    /// Copies timings, per-level counts and the boss from the stage whose Id is the current level
    /// as text, and fills the static stat tables. It then loads the unit prefabs and
    /// pre-instantiates five times each wave count into the pools. If the hero's PlayTimes is
    /// already 2 it also starts the three repeating invokes; otherwise Update starts them later.
    /// </summary>
    public virtual void SetupData()
    {
        if (!mainGameControl) mainGameControl = (GameControl)GameObject.FindGameObjectWithTag("Controller").GetComponent(typeof(GameControl));
        firstTimePerWave = 4;
        StageConfig stageConfig;
        // Only the first stage with a matching Id is used. With no match the counts keep their
        // earlier values, which are zero on a first call.
        var enumerator = UnityRuntimeServices.GetEnumerator(DataManager.npcStageConfig.stageConfigList);
        while (enumerator.MoveNext()) {
            stageConfig = (StageConfig)(RuntimeServices.Coerce(enumerator.Current, typeof(StageConfig)));
            if (stageConfig.Id == mainGameControl.Level.ToString()) {
                timePerWave = stageConfig.TimePerWave;
                firstTimePerWave = stageConfig.FirstTimePerWave;
                maxEnemyInScreen = stageConfig.MaxEnemyInScreen;
                spawnWarrior[0] = stageConfig.Enemy.Unit1_1;
                spawnWarrior[1] = stageConfig.Enemy.Unit1_2;
                spawnWarrior[2] = stageConfig.Enemy.Unit1_3;
                spawnWarrior[3] = stageConfig.Enemy.Unit1_4;
                spawnWarrior[4] = stageConfig.Enemy.Unit1_5;
                spawnArcher[0] = stageConfig.Enemy.Unit2_1;
                spawnArcher[1] = stageConfig.Enemy.Unit2_2;
                spawnArcher[2] = stageConfig.Enemy.Unit2_3;
                spawnArcher[3] = stageConfig.Enemy.Unit2_4;
                spawnArcher[4] = stageConfig.Enemy.Unit2_5;
                spawnArmor[0] = stageConfig.Enemy.Unit3_1;
                spawnArmor[1] = stageConfig.Enemy.Unit3_2;
                spawnArmor[2] = stageConfig.Enemy.Unit3_3;
                spawnArmor[3] = stageConfig.Enemy.Unit3_4;
                spawnArmor[4] = stageConfig.Enemy.Unit3_5;
                spawnHeavy[0] = stageConfig.Enemy.Unit4_1;
                spawnHeavy[1] = stageConfig.Enemy.Unit4_2;
                spawnHeavy[2] = stageConfig.Enemy.Unit4_3;
                spawnHeavy[3] = stageConfig.Enemy.Unit4_4;
                spawnHeavy[4] = stageConfig.Enemy.Unit4_5;
                spawnMage[0] = stageConfig.Enemy.Unit5_1;
                spawnMage[1] = stageConfig.Enemy.Unit5_2;
                spawnMage[2] = stageConfig.Enemy.Unit5_3;
                spawnMage[3] = stageConfig.Enemy.Unit5_4;
                spawnMage[4] = stageConfig.Enemy.Unit5_5;
                spawnBossName = stageConfig.BossID;
                spawnBossTimer = stageConfig.BossTimer;
                // The 25 counts are added onto cntEnemyPerWave, which starts at 0; counts of 2, 1
                // and 3 with all others zero give a wave of 6.
                cntEnemyPerWave = cntEnemyPerWave + stageConfig.Enemy.Unit1_1;
                cntEnemyPerWave = cntEnemyPerWave + stageConfig.Enemy.Unit1_2;
                cntEnemyPerWave = cntEnemyPerWave + stageConfig.Enemy.Unit1_3;
                cntEnemyPerWave = cntEnemyPerWave + stageConfig.Enemy.Unit1_4;
                cntEnemyPerWave = cntEnemyPerWave + stageConfig.Enemy.Unit1_5;
                cntEnemyPerWave = cntEnemyPerWave + stageConfig.Enemy.Unit2_1;
                cntEnemyPerWave = cntEnemyPerWave + stageConfig.Enemy.Unit2_2;
                cntEnemyPerWave = cntEnemyPerWave + stageConfig.Enemy.Unit2_3;
                cntEnemyPerWave = cntEnemyPerWave + stageConfig.Enemy.Unit2_4;
                cntEnemyPerWave = cntEnemyPerWave + stageConfig.Enemy.Unit2_5;
                cntEnemyPerWave = cntEnemyPerWave + stageConfig.Enemy.Unit3_1;
                cntEnemyPerWave = cntEnemyPerWave + stageConfig.Enemy.Unit3_2;
                cntEnemyPerWave = cntEnemyPerWave + stageConfig.Enemy.Unit3_3;
                cntEnemyPerWave = cntEnemyPerWave + stageConfig.Enemy.Unit3_4;
                cntEnemyPerWave = cntEnemyPerWave + stageConfig.Enemy.Unit3_5;
                cntEnemyPerWave = cntEnemyPerWave + stageConfig.Enemy.Unit4_1;
                cntEnemyPerWave = cntEnemyPerWave + stageConfig.Enemy.Unit4_2;
                cntEnemyPerWave = cntEnemyPerWave + stageConfig.Enemy.Unit4_3;
                cntEnemyPerWave = cntEnemyPerWave + stageConfig.Enemy.Unit4_4;
                cntEnemyPerWave = cntEnemyPerWave + stageConfig.Enemy.Unit4_5;
                cntEnemyPerWave = cntEnemyPerWave + stageConfig.Enemy.Unit5_1;
                cntEnemyPerWave = cntEnemyPerWave + stageConfig.Enemy.Unit5_2;
                cntEnemyPerWave = cntEnemyPerWave + stageConfig.Enemy.Unit5_3;
                cntEnemyPerWave = cntEnemyPerWave + stageConfig.Enemy.Unit5_4;
                cntEnemyPerWave = cntEnemyPerWave + stageConfig.Enemy.Unit5_5;
                break;
            }
        }
        Enemy enemy;
        string[] tmp;
        // Sorts each enemy row by its Id. The part before the underscore picks the type and the
        // number after it, minus one, picks the level slot, so 003_2 goes to armorConfig[1]. A row
        // with any other prefix is kept only when its whole Id equals the boss Id.
        var enumerator2 = UnityRuntimeServices.GetEnumerator(DataManager.enemyConfig.enemyList);
        while (enumerator2.MoveNext()) {
            enemy = (Enemy)(RuntimeServices.Coerce(enumerator2.Current, typeof(Enemy)));
            tmp = enemy.Id.Split(new [] {"_"[0]});
            if (tmp[0] == "001") {
                warriorConfig[UnityBuiltins.parseInt(tmp[1]) - 1] = enemy;
            }
            else if (tmp[0] == "002") {
                archerConfig[UnityBuiltins.parseInt(tmp[1]) - 1] = enemy;
            }
            else if (tmp[0] == "003") {
                armorConfig[UnityBuiltins.parseInt(tmp[1]) - 1] = enemy;
            }
            else if (tmp[0] == "004") {
                heavyConfig[UnityBuiltins.parseInt(tmp[1]) - 1] = enemy;
            }
            else if (tmp[0] == "005") {
                mageConfig[UnityBuiltins.parseInt(tmp[1]) - 1] = enemy;
            }
            else if (enemy.Id == spawnBossName) {
                bossConfig = enemy;
            }
        }
        // GameObject.Find returns only an active object with this name. It must exist, since every
        // pooled unit is parented to it.
        unitPool = GameObject.Find("Enemies Pool");
        unitWarrior = (GameObject)Resources.Load("Unit/UnitEnemy - Warrior", typeof(GameObject));
        unitArcher = (GameObject)Resources.Load("Unit/UnitEnemy - Archer", typeof(GameObject));
        unitArmor = (GameObject)Resources.Load("Unit/UnitEnemy - Armor", typeof(GameObject));
        unitHeavy = (GameObject)Resources.Load("Unit/UnitEnemy - Heavy", typeof(GameObject));
        unitMage = (GameObject)Resources.Load("Unit/UnitEnemy - Mage", typeof(GameObject));
        // The boss prefab path is Unit/ followed by the boss Id. With no boss Id, no boss is
        // pooled or scheduled.
        if (spawnBossName != String.Empty) unitBoss = (GameObject)Resources.Load("Unit/" + spawnBossName, typeof(GameObject));
        var m = 0;
        var j = 0;
        // Fills each pool with five waves' worth: a count of 3 at level index 2 creates 15
        // warriors at that level. SpawnUnit still creates more on demand if a pool runs dry.
        for (m = 0; m < spawnWarrior.Length; m += 1) {
            if (spawnWarrior[m] > 0) {
                for (j = 0; j < spawnWarrior[m] * 5; j += 1)
                    SpawnEnemyPool("warrior", m);
            }
        }
        for (m = 0; m < spawnArcher.Length; m += 1) {
            if (spawnArcher[m] > 0) {
                for (j = 0; j < spawnArcher[m] * 5; j += 1)
                    SpawnEnemyPool("archer", m);
            }
        }
        for (m = 0; m < spawnArmor.Length; m += 1) {
            if (spawnArmor[m] > 0) {
                for (j = 0; j < spawnArmor[m] * 5; j += 1)
                    SpawnEnemyPool("armor", m);
            }
        }
        for (m = 0; m < spawnHeavy.Length; m += 1) {
            if (spawnHeavy[m] > 0) {
                for (j = 0; j < spawnHeavy[m] * 5; j += 1)
                    SpawnEnemyPool("heavy", m);
            }
        }
        for (m = 0; m < spawnMage.Length; m += 1) {
            if (spawnMage[m] > 0) {
                for (j = 0; j < spawnMage[m] * 5; j += 1)
                    SpawnEnemyPool("mage", m);
            }
        }
        // Five bosses are pooled; the level argument only shows in their names, since all of them
        // use bossConfig.
        if (spawnBossName != String.Empty) {
            Debug.Log("SpawnBossPool");
            for (m = 0; m < 5; m += 1) SpawnEnemyPool("boss", m);
        }
        // SpawnUnit first runs after firstTimePerWave seconds and then every timePerWave.
        // CountTime runs every second from that same moment. SpawnBoss runs first after
        // firstTimePerWave plus spawnBossTimer, then every spawnBossTimer. With 4, 15 and 30,
        // waves come at 4, 19 and 34 seconds and bosses at 34 and 64.
        if (DataManager.hero.PlayTimes == 2) {
            onSpawn = true;
            Debug.Log("firstTimePerWave = " + firstTimePerWave);
            InvokeRepeating("SpawnUnit", firstTimePerWave, timePerWave);
            InvokeRepeating("CountTime", firstTimePerWave, 1);
            if (spawnBossName != String.Empty) InvokeRepeating("SpawnBoss", firstTimePerWave + spawnBossTimer, spawnBossTimer);
        }
    }
    /// <summary>
    /// Polls each frame for two one-time events. The timer block is checked before the setup block,
    /// so it is skipped on the frame SetupData runs, and later it does nothing if SetupData has
    /// already set onSpawn.
    /// </summary>
    public virtual void Update()
    {
        if (DataManager.hero.PlayTimes == 2 &&
                    !onSpawn &&
                    setupData == true) {
            onSpawn = true;
            InvokeRepeating("SpawnUnit", firstTimePerWave, timePerWave);
            InvokeRepeating("CountTime", firstTimePerWave, 1);
            if (spawnBossName != String.Empty) InvokeRepeating("SpawnBoss", firstTimePerWave + spawnBossTimer, spawnBossTimer);
        }
        if (GameControl.loadDataComplete &&
                    !setupData) {
            setupData = true;
            SetupData();
        }
    }
    /// <summary>
    /// Runs every second from the first-wave delay onward and holds the pause handling for both
    /// spawn timers. A pause is only noticed on the next tick, so the recorded counts are whole
    /// seconds.
    /// </summary>
    public virtual void CountTime()
    {
        // Entering a pause: snapshot both counters and cancel the invokes, so no wave or boss
        // comes due while paused.
        if (GameControl.isPaused == true && !isPaused) {
            isPaused = true;
            lastCountTimeBeforePaused = countTime;
            lastBossCountTimeBeforePaused = bossCountTime;
            // While a wave is held back, SpawnUnit is already cancelled and the coroutine will
            // restart it, so there is nothing to cancel.
            if (!isMaxEnemyInScreen) CancelInvoke("SpawnUnit");
            CancelInvoke("SpawnBoss");
        }
        else if (GameControl.isPaused == false && isPaused) {
            isPaused = false;
            // Before any wave has spawned, the delays still run from the start of the first-wave
            // timer. So firstTimePerWave replaces the period for waves and is added to the boss
            // period.
            if (onFirstSpawn) {
                if (!isMaxEnemyInScreen) InvokeRepeating("SpawnUnit", timePerWave - lastCountTimeBeforePaused, timePerWave);
                if (spawnBossName != String.Empty) InvokeRepeating("SpawnBoss", spawnBossTimer - lastBossCountTimeBeforePaused, spawnBossTimer);
            }
            else {
                if (!isMaxEnemyInScreen) InvokeRepeating("SpawnUnit", firstTimePerWave - lastCountTimeBeforePaused, timePerWave);
                if (spawnBossName != String.Empty) InvokeRepeating("SpawnBoss", firstTimePerWave + spawnBossTimer - lastBossCountTimeBeforePaused, spawnBossTimer);
            }
            // Both counters go on from their values at the pause, so a later pause again leaves
            // only the time still to run.
            countTime = lastCountTimeBeforePaused;
            bossCountTime = lastBossCountTimeBeforePaused;
        }
        else {
            // Also reached on every tick while still paused, since neither transition matches;
            // those extra counts are dropped when the resume branch restores the snapshots.
            countTime++;
            bossCountTime++;
        }
    }
    /// <summary>
    /// Creates one inactive unit of the given type and level, sets its stats from the matching
    /// config row, parents it to unitPool and appends it to that level's pool list. spawnType must
    /// be one of the six strings handled below, or newObj is still null when it is moved at the
    /// end. spawnLevel must be 0 to 4 with its row filled by SetupData.
    /// </summary>
    public virtual void SpawnEnemyPool(string spawnType, int spawnLevel)
    {
        GameObject newObj = null;
        // This random position is used only by Instantiate; the unit is moved to 1000, 1000 at the
        // end.
        float spawnX = UnityEngine.Random.Range(transform.position.x - spawnRange, transform.position.x + spawnRange + 1);
        float spawnZ = UnityEngine.Random.Range(transform.position.z - spawnRange, transform.position.z + spawnRange + 1);
        Vector3 spawnPos = new Vector3(spawnX, transform.position.y, spawnZ);
        EnemyScript enmScr = null;
        if (spawnType == "warrior") {
            newObj = (GameObject)Instantiate(unitWarrior, spawnPos, transform.rotation);
            enmScr = (EnemyScript)newObj.GetComponent(typeof(EnemyScript));
            // Type 1 sets rang to false and any other Type sets it to true; every unit type and
            // the boss use the same mapping.
            if (warriorConfig[spawnLevel].Type == 1) enmScr.rang = false;
            else enmScr.rang = true;
            enmScr.unitType = warriorConfig[spawnLevel].UnitType;
            enmScr.unitDMG = warriorConfig[spawnLevel].Atk;
            enmScr.unitASPD = warriorConfig[spawnLevel].Aspd;
            enmScr.enemyMaxHP = warriorConfig[spawnLevel].Hp;
            enmScr.enemyHP = warriorConfig[spawnLevel].Hp;
            enmScr.unitDEF = warriorConfig[spawnLevel].Def;
            enmScr.unitMOVE = warriorConfig[spawnLevel].Move;
            // The next line sizes the sphere collider on the child named enemyList to a sixth of
            // the attack range, so AtkRange 30 gives radius 5. Every prefab needs that child.
            enmScr.atkRange = warriorConfig[spawnLevel].AtkRange;
            ((SphereCollider)((Collider)newObj.transform.FindChild("enemyList").GetComponent(typeof(SphereCollider)))).radius = enmScr.atkRange / 6f;
            newObj.transform.parent = unitPool.transform;
            // The level index goes into the name, and SpawnUnit appends a running number each time
            // the unit spawns.
            newObj.name = "Unit Enemy ( Warrior " + spawnLevel + " )";
            (warriorMemberArray[spawnLevel] as List<GameObject>).Add(newObj);
        }
        else if (spawnType == "archer") {
            newObj = (GameObject)Instantiate(unitArcher, spawnPos, transform.rotation);
            enmScr = (EnemyScript)(newObj.GetComponent(typeof(EnemyScript)));
            if (archerConfig[spawnLevel].Type == 1) enmScr.rang = false;
            else enmScr.rang = true;
            enmScr.unitType = archerConfig[spawnLevel].UnitType;
            enmScr.unitDMG = archerConfig[spawnLevel].Atk;
            enmScr.unitASPD = archerConfig[spawnLevel].Aspd;
            enmScr.enemyMaxHP = archerConfig[spawnLevel].Hp;
            enmScr.enemyHP = archerConfig[spawnLevel].Hp;
            enmScr.unitDEF = archerConfig[spawnLevel].Def;
            enmScr.unitMOVE = archerConfig[spawnLevel].Move;
            enmScr.atkRange = archerConfig[spawnLevel].AtkRange;
            ((SphereCollider)((Collider)newObj.transform.FindChild("enemyList").GetComponent(typeof(SphereCollider)))).radius = enmScr.atkRange / 6f;
            newObj.transform.parent = unitPool.transform;
            newObj.name = "Unit Enemy ( Archer " + spawnLevel + " )";
            (archerMemberArray[spawnLevel] as List<GameObject>).Add(newObj);
        }
        else if (spawnType == "armor") {
            newObj = (GameObject)(Instantiate(unitArmor, spawnPos, transform.rotation));
            enmScr = (EnemyScript)(newObj.GetComponent(typeof(EnemyScript)));
            if (armorConfig[spawnLevel].Type == 1) enmScr.rang = false;
            else enmScr.rang = true;
            enmScr.unitType = armorConfig[spawnLevel].UnitType;
            enmScr.unitDMG = armorConfig[spawnLevel].Atk;
            enmScr.unitASPD = armorConfig[spawnLevel].Aspd;
            enmScr.enemyMaxHP = armorConfig[spawnLevel].Hp;
            enmScr.enemyHP = armorConfig[spawnLevel].Hp;
            enmScr.unitDEF = armorConfig[spawnLevel].Def;
            enmScr.unitMOVE = armorConfig[spawnLevel].Move;
            enmScr.atkRange = armorConfig[spawnLevel].AtkRange;
            ((SphereCollider)((Collider)newObj.transform.FindChild("enemyList").GetComponent(typeof(SphereCollider)))).radius = enmScr.atkRange / 6f;
            newObj.transform.parent = unitPool.transform;
            newObj.name = "Unit Enemy ( Armor " + spawnLevel + " )";
            (armorMemberArray[spawnLevel] as List<GameObject>).Add(newObj);
        }
        else if (spawnType == "heavy") {
            newObj = (GameObject)(Instantiate(unitHeavy, spawnPos, transform.rotation));
            enmScr = (EnemyScript)(newObj.GetComponent(typeof(EnemyScript)));
            if (heavyConfig[spawnLevel].Type == 1) enmScr.rang = false;
            else enmScr.rang = true;
            enmScr.unitType = heavyConfig[spawnLevel].UnitType;
            enmScr.unitDMG = heavyConfig[spawnLevel].Atk;
            enmScr.unitASPD = heavyConfig[spawnLevel].Aspd;
            enmScr.enemyMaxHP = heavyConfig[spawnLevel].Hp;
            enmScr.enemyHP = heavyConfig[spawnLevel].Hp;
            enmScr.unitDEF = heavyConfig[spawnLevel].Def;
            enmScr.unitMOVE = heavyConfig[spawnLevel].Move;
            enmScr.atkRange = heavyConfig[spawnLevel].AtkRange;
            ((SphereCollider)((Collider)newObj.transform.FindChild("enemyList").GetComponent(typeof(SphereCollider)))).radius = enmScr.atkRange / 6f;
            newObj.transform.parent = unitPool.transform;
            newObj.name = "Unit Enemy ( Heavy " + spawnLevel + " )";
            (heavyMemberArray[spawnLevel] as List<GameObject>).Add(newObj);
        }
        else if (spawnType == "mage") {
            newObj = (GameObject)Instantiate(unitMage, spawnPos, transform.rotation);
            enmScr = (EnemyScript)(newObj.GetComponent(typeof(EnemyScript)));
            if (mageConfig[spawnLevel].Type == 1) enmScr.rang = false;
            else enmScr.rang = true;
            enmScr.unitType = mageConfig[spawnLevel].UnitType;
            enmScr.unitDMG = mageConfig[spawnLevel].Atk;
            enmScr.unitASPD = mageConfig[spawnLevel].Aspd;
            enmScr.enemyMaxHP = mageConfig[spawnLevel].Hp;
            enmScr.enemyHP = mageConfig[spawnLevel].Hp;
            enmScr.unitDEF = mageConfig[spawnLevel].Def;
            enmScr.unitMOVE = mageConfig[spawnLevel].Move;
            enmScr.atkRange = mageConfig[spawnLevel].AtkRange;
            ((SphereCollider)((Collider)newObj.transform.FindChild("enemyList").GetComponent(typeof(SphereCollider)))).radius = enmScr.atkRange / 6f;
            newObj.transform.parent = unitPool.transform;
            newObj.name = "Unit Enemy ( Mage " + spawnLevel + " )";
            (mageMemberArray[spawnLevel] as List<GameObject>).Add(newObj);
        }
        else if (spawnType == "boss") {
            // Boss instances all use bossConfig and go into the single bossMemberList, whatever
            // spawnLevel is.
            newObj = (GameObject)Instantiate(unitBoss, spawnPos, transform.rotation);
            enmScr = (EnemyScript)(newObj.GetComponent(typeof(EnemyScript)));
            if (bossConfig.Type == 1) enmScr.rang = false;
            else enmScr.rang = true;
            enmScr.unitType = bossConfig.UnitType;
            enmScr.unitDMG = bossConfig.Atk;
            enmScr.unitASPD = bossConfig.Aspd;
            enmScr.enemyMaxHP = bossConfig.Hp;
            enmScr.enemyHP = bossConfig.Hp;
            enmScr.unitDEF = bossConfig.Def;
            enmScr.unitMOVE = bossConfig.Move;
            enmScr.atkRange = bossConfig.AtkRange;
            ((SphereCollider)((Collider)newObj.transform.FindChild("enemyList").GetComponent(typeof(SphereCollider)))).radius = enmScr.atkRange / 6f;
            newObj.transform.parent = unitPool.transform;
            newObj.name = "Unit Boss ( " + spawnLevel + ")";
            bossMemberList.Add(newObj);
        }
        // Parks the unit at x and z 1000, keeping its spawn height, and disables it until
        // SpawnUnit or SpawnBoss takes it from the pool.
        newObj.transform.position = new Vector3(1000, spawnPos.y, 1000);
        newObj.SetActive(false);
    }
    /// <summary>
    /// Polls every half second until currentEnemyInScreen plus cntEnemyPerWave is at most
    /// maxEnemyInScreen. With a cap of 20 and a wave of 8, it waits until at most 12 units remain
    /// counted.
    /// </summary>
    public virtual IEnumerator WaitAndCheckCanAddEnemy()
    {
        while (currentEnemyInScreen + cntEnemyPerWave > maxEnemyInScreen) {
            yield return new WaitForSeconds(0.5f);
        }
        // Clears the hold, restarts the wave clock, spawns at once and rearms the regular period,
        // replacing the invoke that SpawnUnit cancelled.
        isMaxEnemyInScreen = false;
        countTime = 0;
        SpawnUnit();
        InvokeRepeating("SpawnUnit", timePerWave, timePerWave);
    }
    /// <summary>
    /// Spawns one full wave from the pools when the game is playing and there is room; otherwise it
    /// hands over to WaitAndCheckCanAddEnemy. Each unit is removed from its pool list, placed at a
    /// random spot near this transform, activated and counted on screen.
    /// </summary>
    public virtual void SpawnUnit()
    {
        // A paused or non-playing state skips the wave without resetting countTime.
        if (GameControl.isPaused) return;
        if (GameControl.state != GameControl.PLAYSTATE) return;
        onFirstSpawn = true;
        // Not enough room for the whole wave, as with 15 on screen plus a wave of 8 against a cap
        // of 20. The repeating call is cancelled and the coroutine spawns later, so a wave is
        // never spawned in part.
        if (currentEnemyInScreen + cntEnemyPerWave > maxEnemyInScreen) {
            isMaxEnemyInScreen = true;
            StartCoroutine(WaitAndCheckCanAddEnemy());
            CancelInvoke("SpawnUnit");
            countTime = 0;
        }
        else if (GameControl.state != GameControl.WINSTATE) {
            countTime = 0;
            SoundController.PlaySoundEffect(SoundType.EnemySpawn, Camera.main.transform.position);
            GameObject newObj = null;
            float spawnX;
            float spawnZ;
            Vector3 spawnPos;
            EnemyScript enmScr = null;
            List<GameObject> warriorMList = null;
            List<GameObject> archerMList = null;
            List<GameObject> armorMList = null;
            List<GameObject> heavyMList = null;
            List<GameObject> mageMList = null;
            var i = 0;
            var j = 0;
            // Warriors go first, levels 0 to 4, then archers, armor, heavy and mage in the same
            // order; each level spawns its configured count.
            for (i = 0; i < spawnWarrior.Length; i += 1) {
                if (spawnWarrior[i] > 0) {
                    for (j = 0; j < spawnWarrior[i]; j += 1) {
                        spawnX = UnityEngine.Random.Range(transform.position.x - spawnRange, transform.position.x + spawnRange + 1);
                        spawnZ = UnityEngine.Random.Range(transform.position.z - spawnRange, transform.position.z + spawnRange + 1);
                        spawnPos = new Vector3(spawnX, transform.position.y, spawnZ);
                        // Takes the front of this level's pool. When the pool is empty, a new
                        // instance with this level's stats is pooled and removed again on the next
                        // line, so the list ends empty. An object on screen is never in the list.
                        if ((warriorMemberArray[i] as List<GameObject>).Count > 0) newObj = (warriorMemberArray[i] as List<GameObject>)[0];
                        else {
                            SpawnEnemyPool("warrior", i);
                            newObj = (warriorMemberArray[i] as List<GameObject>)[0];
                        }
                        (warriorMemberArray[i] as List<GameObject>).RemoveAt(0);
                        // Appends the running enemyIndex, shared by all types, so each spawn gets
                        // a distinct suffix.
                        newObj.name = newObj.name + " " + enemyIndex;
                        enmScr = (EnemyScript)newObj.GetComponent(typeof(EnemyScript));
                        // This is the list the unit was just removed from; ActiveThisUnit receives
                        // it below, so the EnemyScript gets its own level's pool.
                        warriorMList = warriorMemberArray[i] as List<GameObject>;
                        newObj.transform.position = spawnPos;
                        newObj.SetActive(true);
                        enemyIndex++;
                        enmScr.ActiveThisUnit(warriorMList);
                        // Counted after activation; RemoveCntCurrentEnemyInScreen is the only
                        // place this count goes down.
                        currentEnemyInScreen++;
                    }
                }
            }
            // Same steps as the warrior loop, using the archer lists.
            for (i = 0; i < spawnArcher.Length; i += 1) {
                if (spawnArcher[i] > 0) {
                    for (j = 0; j < spawnArcher[i]; j += 1) {
                        spawnX = UnityEngine.Random.Range(transform.position.x - spawnRange, transform.position.x + spawnRange + 1);
                        spawnZ = UnityEngine.Random.Range(transform.position.z - spawnRange, transform.position.z + spawnRange + 1);
                        spawnPos = new Vector3(spawnX, transform.position.y, spawnZ);
                        if ((archerMemberArray[i] as List<GameObject>).Count > 0) newObj = (archerMemberArray[i] as List<GameObject>)[0];
                        else {
                            SpawnEnemyPool("archer", i);
                            newObj = (archerMemberArray[i] as List<GameObject>)[0];
                        }
                        (archerMemberArray[i] as List<GameObject>).RemoveAt(0);
                        newObj.name = newObj.name + " " + enemyIndex;
                        enmScr = (EnemyScript)(newObj.GetComponent(typeof(EnemyScript)));
                        archerMList = archerMemberArray[i] as List<GameObject>;
                        newObj.transform.position = spawnPos;
                        newObj.SetActive(true);
                        enemyIndex++;
                        enmScr.ActiveThisUnit(archerMList);
                        currentEnemyInScreen++;
                    }
                }
            }
            for (i = 0; i < spawnArmor.Length; i += 1) {
                if (spawnArmor[i] > 0) {
                    for (j = 0; j < spawnArmor[i]; j += 1) {
                        spawnX = UnityEngine.Random.Range(transform.position.x - spawnRange, transform.position.x + spawnRange + 1);
                        spawnZ = UnityEngine.Random.Range(transform.position.z - spawnRange, transform.position.z + spawnRange + 1);
                        spawnPos = new Vector3(spawnX, transform.position.y, spawnZ);
                        if ((armorMemberArray[i] as List<GameObject>).Count > 0) newObj = (armorMemberArray[i] as List<GameObject>)[0];
                        else {
                            SpawnEnemyPool("armor", i);
                            newObj = (armorMemberArray[i] as List<GameObject>)[0];
                        }
                        (armorMemberArray[i] as List<GameObject>).RemoveAt(0);
                        newObj.name = newObj.name + " " + enemyIndex;
                        enmScr = (EnemyScript)(newObj.GetComponent(typeof(EnemyScript)));
                        armorMList = armorMemberArray[i] as List<GameObject>;
                        newObj.transform.position = spawnPos;
                        newObj.SetActive(true);
                        enemyIndex++;
                        enmScr.ActiveThisUnit(armorMList);
                        currentEnemyInScreen++;
                    }
                }
            }
            for (i = 0; i < spawnHeavy.Length; i += 1) {
                if (spawnHeavy[i] > 0) {
                    for (j = 0; j < spawnHeavy[i]; j += 1) {
                        spawnX = UnityEngine.Random.Range(transform.position.x - spawnRange, transform.position.x + spawnRange + 1);
                        spawnZ = UnityEngine.Random.Range(transform.position.z - spawnRange, transform.position.z + spawnRange + 1);
                        spawnPos = new Vector3(spawnX, transform.position.y, spawnZ);
                        if ((heavyMemberArray[i] as List<GameObject>).Count > 0) newObj = (heavyMemberArray[i] as List<GameObject>)[0];
                        else {
                            SpawnEnemyPool("heavy", i);
                            newObj = (heavyMemberArray[i] as List<GameObject>)[0];
                        }
                        (heavyMemberArray[i] as List<GameObject>).RemoveAt(0);
                        newObj.name = newObj.name + " " + enemyIndex;
                        enmScr = (EnemyScript)(newObj.GetComponent(typeof(EnemyScript)));
                        heavyMList = heavyMemberArray[i] as List<GameObject>;
                        newObj.transform.position = spawnPos;
                        newObj.SetActive(true);
                        enemyIndex++;
                        enmScr.ActiveThisUnit(heavyMList);
                        currentEnemyInScreen++;
                    }
                }
            }
            // Same steps again for mages, the last type in the wave.
            for (i = 0; i < spawnMage.Length; i += 1) {
                if (spawnMage[i] > 0) {
                    for (j = 0; j < spawnMage[i]; j += 1) {
                        spawnX = UnityEngine.Random.Range(transform.position.x - spawnRange, transform.position.x + spawnRange + 1);
                        spawnZ = UnityEngine.Random.Range(transform.position.z - spawnRange, transform.position.z + spawnRange + 1);
                        spawnPos = new Vector3(spawnX, transform.position.y, spawnZ);
                        if ((mageMemberArray[i] as List<GameObject>).Count > 0) newObj = (mageMemberArray[i] as List<GameObject>)[0];
                        else {
                            SpawnEnemyPool("mage", i);
                            newObj = (mageMemberArray[i] as List<GameObject>)[0];
                        }
                        (mageMemberArray[i] as List<GameObject>).RemoveAt(0);
                        newObj.name = newObj.name + " " + enemyIndex;
                        enmScr = (EnemyScript)(newObj.GetComponent(typeof(EnemyScript)));
                        mageMList = mageMemberArray[i] as List<GameObject>;
                        newObj.transform.position = spawnPos;
                        newObj.SetActive(true);
                        enemyIndex++;
                        enmScr.ActiveThisUnit(mageMList);
                        currentEnemyInScreen++;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Spawns one boss on its own invoke, outside the on-screen cap. It takes the front of
    /// bossMemberList or, when the list is empty, instantiates a new boss, which is added and then
    /// removed so the list keeps its size. Stats are reapplied from bossConfig each time, so a
    /// reused boss starts at full HP.
    /// </summary>
    public virtual void SpawnBoss()
    {
        if (GameControl.isPaused) return;
        if (GameControl.state != GameControl.PLAYSTATE) return;
        // Restarts the boss clock that CountTime uses to resume after a pause.
        bossCountTime = 0;
        Debug.Log("SpawnBoss");
        float spawnX = UnityEngine.Random.Range(transform.position.x - spawnRange, transform.position.x + spawnRange + 1);
        float spawnZ = UnityEngine.Random.Range(transform.position.z - spawnRange, transform.position.z + spawnRange + 1);
        Vector3 spawnPos = new Vector3(spawnX, transform.position.y, spawnZ);
        GameObject newObj = null;
        EnemyScript enmScr = null;
        if (bossMemberList.Count > 0) newObj = bossMemberList[0];
        else {
            // A boss made here skips SpawnEnemyPool, so it gets its stats and parent only from the
            // lines below.
            newObj = (GameObject)(Instantiate(unitBoss, spawnPos, transform.rotation));
            bossMemberList.Add(newObj);
        }
        bossMemberList.RemoveAt(0);
        enmScr = (EnemyScript)(newObj.GetComponent(typeof(EnemyScript)));
        if (bossConfig.Type == 1) enmScr.rang = false;
        else enmScr.rang = true;
        enmScr.unitType = bossConfig.UnitType;
        enmScr.unitDMG = bossConfig.Atk;
        enmScr.unitASPD = bossConfig.Aspd;
        enmScr.enemyMaxHP = bossConfig.Hp;
        enmScr.enemyHP = bossConfig.Hp;
        enmScr.unitDEF = bossConfig.Def;
        enmScr.unitMOVE = bossConfig.Move;
        enmScr.atkRange = bossConfig.AtkRange;
        ((SphereCollider)((Collider)newObj.transform.FindChild("enemyList").GetComponent(typeof(SphereCollider)))).radius = enmScr.atkRange / 6f;
        newObj.transform.parent = unitPool.transform;
        newObj.name = "Unit Boss : " + countBoss;
        newObj.transform.position = spawnPos;
        newObj.SetActive(true);
        // Like units, the boss receives the list it came from; only bosses also get
        // SetupProgressBarForBoss.
        enmScr.ActiveThisUnit(bossMemberList);
        enmScr.SetupProgressBarForBoss();
        countBoss++;
        // Sends StartWarning to the object named Panel(Warning), which must be active for
        // GameObject.Find to return it.
        GameObject.Find("Panel(Warning)").SendMessage("StartWarning");
    }
}
