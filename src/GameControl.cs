/*
 * Runs one battle scene. Awake resets the shared static state and reads the hero's unit cap. Start
 * loads the level's time limit, rewards and revive prices, along with the hero's unit and spell
 * levels. Update then fills a food gauge that GetFood spends to spawn units through the spawn
 * point. A win goes through PrepareWinning and Winner, and a loss through PrepareLosing, Lose and
 * ShowDefeatDialog; each scores the battle, plays the result window and ends in SaveProfile, which
 * writes stars, experience, money and gems back to DataManager. The static win and lose helpers
 * reach inspector fields through the instance set in Awake, so Awake must have run before any of
 * them is called.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Start and Update fetch CutSceneController, Tutorial_Gameplay and UiControl with GetComponent on
/// this same object, so those components are expected beside it.
/// </summary>
public class GameControl : MonoBehaviour {
	
	/// <summary>
	/// Set back to PLAYSTATE in Awake and Revive, to WINSTATE in PrepareWinning, and to LOSESTATE
	/// in PrepareLosing and Lose.
	/// </summary>
	public static int state = PLAYSTATE;
	/// <summary>
	/// PLAYSTATE has no initializer, so it is 0, and the three states are 0, 1 and 2.
	/// </summary>
	public static int PLAYSTATE, WINSTATE = 1, LOSESTATE = 2;
	
	/// <summary>
	/// Copied from LevelSetup.levelIndexToSet in Start, then compared as a string against level,
	/// star and stage ids.
	/// </summary>
	public int Level;
	/// <summary>
	/// Copied from the hero profile in Start. A unit level of 0 hides that unit's button, and
	/// lvFarm both raises the food cap and speeds filling.
	/// </summary>
	public static int lvFarm, lvWarrior = 1, lvArcher, lvHeavy, lvRanger, lvKnight;
	/// <summary>
	/// Unit costs in tenths of a full gauge, in the order of buttons 1 to 5: warrior, archer,
	/// heavy, ranger, knight.
	/// </summary>
	public static int[] foodPerUnit = new int[5]{1,1,1,1,1};
	public static string[] nameOfUnit = new string[5]{"warrior","archer","heavy","ranger","knight"};
	/// <summary>
	/// Starts at 0. Update only adds to it while it is at most 1, so it can end slightly above 1;
	/// GetFood subtracts from it.
	/// </summary>
	float foodValue;
	/// <summary>
	/// The ratio foodUpgradeMax / foodCurrentMax scales both the fill rate and every unit cost;
	/// with the defaults and lvFarm 0 it is 10 / 5 = 2.
	/// </summary>
	public float foodCurrentMax = 5, foodUpgradeMax = 10;
	public GameObject soawnPoint;
	/// <summary>
	/// Divides the fill rate, so a larger weight fills the gauge more slowly; Start lowers it by
	/// farm level.
	/// </summary>
	public float weight = 50;

	/// <summary>
	/// The result code treats 1000000 as a marker: when expToNextLevel equals it, the experience
	/// bar is not animated.
	/// </summary>
	public static int expToThisLevel = 1000000, expToNextLevel = 1000000, expToNextLevel_2 = 1000000;

	GameObject map;

	public GameObject warriorUnitBT, archerUnitBT, heavyUnitBT, rangerUnitBT, knightUnitBT;
	/// <summary>
	/// Holds the last enabled state applied to each button, so setUseableUnitBT only changes a
	/// button and fires its EnableToUse trigger on a transition, not every frame.
	/// </summary>
	bool canUseWarriorBT = true;
	bool canUseArcherBT = true;
	bool canUseHeavyUnitBT = true;
	bool canUseRangerUnitBT = true;
	bool canUseKnightUnitBT = true;

    /// <summary>
    /// Set in Awake; the static win, lose and pause helpers reach inspector fields through it.
    /// </summary>
    [NonSerialized]
    public static GameControl instance = null;

    [NonSerialized]
    public static bool isWin = false;
    public GameObject loseText;
    public GameObject HPUIObj;
    /// <summary>
    /// This and the other static copies of inspector references are filled in Awake, so other
    /// scripts can use them without holding a GameControl.
    /// </summary>
    [NonSerialized]
    public static GameObject HPUI;
    public GameObject HPUIObj_2;
    [NonSerialized]
    public static GameObject HPUI_2;
    public GameObject castUIObj;
    [NonSerialized]
    public static GameObject castUI;
    public Material gMat;
    [NonSerialized]
    public static Material GMAT;
    public Material orangeMat;
    [NonSerialized]
    public static Material OMAT;

    // Result //
    public GameObject resultPanelObj;
    public UILabel starLabel, expLabel, moneyLabel;
    public GameObject resultTestStrikePanel;

    // Lose //
    public GameObject losePanelObj;
    public UIImageButton reviveMBT, reviveGBT;

    [NonSerialized]
    public static bool isPaused = false;
    /// <summary>
    /// Whole seconds of Time.time when the pause began; UnPaused moves startTime forward by the
    /// time elapsed since then.
    /// </summary>
    [NonSerialized]
    public static int pausedTime;

    [NonSerialized]
    public static Hero heroProperties;

    /// <summary>
    /// Read from the level config in Start. resultMoney and resultExp are the star-scaled shares of
    /// these that CalculateBonus computes.
    /// </summary>
    [NonSerialized]
    public static int moneyReward, expReward;
    [NonSerialized]
    public static int moneyRevive;
    [NonSerialized]
    public static int gemRevive;
    [NonSerialized]
    public static int levelTime;
    [NonSerialized]
    public static float startTime;
    /// <summary>
    /// Unpaused play time summed in Update; it is the only time CalculateStar uses.
    /// </summary>
    [NonSerialized]
    public static float lastTime;
    [NonSerialized]
    public static int resultMoney, resultExp;
    /// <summary>
    /// Money and gems picked up during the battle, added on top of the reward in the result window
    /// and in SaveProfile.
    /// </summary>
    [NonSerialized]
    public static int keepInGameMoney, keepInGameGem;
    /// <summary>
    /// Set by CalculateStar on a win; SaveProfile may replace it with the higher star already
    /// stored for the level.
    /// </summary>
    [NonSerialized]
    public static int star;
    [NonSerialized]
    public static bool isUseRevive;

    /// <summary>
    /// Raised at the end of Start, once the hero data has been copied.
    /// </summary>
    [NonSerialized]
    public static bool loadDataComplete;

    // Spell //
    public GameObject spell_1_Object, spell_2_Object, spell_3_Object, spell_4_Object;
    [NonSerialized]
    public static int lvSpell1, lvSpell2, lvSpell3, lvSpell4;
    public GameObject aoeAreaObj;
    [NonSerialized]
    public static GameObject aoeArea;
    public GameObject damageSpellEffectObj;
    [NonSerialized]
    public static GameObject damageSpellEffect;

    // Wizard //
    public UISprite wizardPotrait;

	// Pause //
	public GameObject pausePanel;

    public GameObject redPanel;
    /// <summary>
    /// True while the red panel flashes; SetDanger uses it to ignore repeated requests.
    /// </summary>
    private bool isDanger = false;

    public GameObject[] progessSliderUIObj;
    [NonSerialized]
    public static GameObject[] progessSliderUI;

	public GameObject winEffect;

    /// <summary>
    /// True while Anim_ResultWindow runs. During that time a LoadScene button press skips the
    /// animation instead of leaving the scene.
    /// </summary>
    private bool onResultAnim = false;

    /// <summary>
    /// Keeps the running RiseMoney coroutine so DialogHandler can stop that one alone.
    /// </summary>
    private IEnumerator riseMoneyRoutine;

    public UIImageButton sharedBT;
    /// <summary>
    /// True when the stored profile already holds at least one star for this level. It trims the
    /// star sprite names and blocks the first-clear gem bonus.
    /// </summary>
    private bool hasPlayThisLevel;

    /// <summary>
    /// Set once DelayAndLoadScene begins, so further presses do not start a second load.
    /// </summary>
    private bool onLoadScene = false;

    private CutSceneController cutSceneController;

    private Tutorial_Gameplay tutorialGameplay;

    [NonSerialized]
    public static bool freezePlayerMove = false;
    [NonSerialized]
    public static bool onlyPlayerCanMove = false;
	[NonSerialized]
	public static bool stopEnemiesMove = false;

	/// <summary>
	/// Random drop items grouped by their Chance value; chanceList holds the distinct Chance
	/// values, sorted ascending.
	/// </summary>
	private Dictionary<int, List<RandomItem>> chanceToRandomItem = new Dictionary<int, List<RandomItem>>();
	private List<int> chanceList = new List<int>();
	/// <summary>
	/// Remaining drops allowed for each item id on this stage; RandomItem decrements it.
	/// </summary>
	private Dictionary<string, int> idToLimit = new Dictionary<string, int>();

	[NonSerialized]
	public static bool onTutorial = false;
	[NonSerialized]
	public static int tutorialStep = 0;

	public UILabel unitLB;
	/// <summary>
	/// The cap on living units comes from the hero config; unitCreated counts spawns minus the
	/// removals reported to DeleteUnitCreatedAndCheckEnableUnit.
	/// </summary>
	int maxUnitCreated;
	int unitCreated;

    /// <summary>
    /// Static fields keep their values across scene loads, so every per-battle static is reset here
    /// before any Start runs.
    /// </summary>
    public virtual void Awake()
    {
        freezePlayerMove = false;
        onlyPlayerCanMove = false;
		stopEnemiesMove = false;

        pausePanel.SetActive(false);


        instance = this;
        state = PLAYSTATE;
        isWin = false;
        HPUI = HPUIObj;
        HPUI_2 = HPUIObj_2;
        castUI = castUIObj;
        GMAT = gMat;
        OMAT = orangeMat;
        progessSliderUI = progessSliderUIObj;
        aoeArea = aoeAreaObj;
        damageSpellEffect = damageSpellEffectObj;
        startTime = 0;
        lastTime = 0;
        star = 0;
        isUseRevive = false;
        resultMoney = 0;
        resultExp = 0;
        keepInGameMoney = 0;
        keepInGameGem = 0;
        isPaused = false;
        pausedTime = 0;
		unitCreated = 0;

		// Any hero entry whose second '_' segment equals the hero's level sets the cap, and the
		// last match wins. For example, "100_3" splits into "100" and "3".
		foreach(Hero hero in DataManager.heroConfig.heroList)
		{
			string[] id = hero.Id.Split(new char[]{'_'});
			if(DataManager.hero.Level == int.Parse(id[1]))
			{
				maxUnitCreated = hero.MaxUnitCreate;
				unitLB.text = "0/"+maxUnitCreated;
			}
		}

		// Both panels start hidden and appear only through the result and lose flows.
		resultPanelObj.SetActive(false);
		losePanelObj.SetActive(false);
	}

	/// <summary>
	/// Button handler that toggles between paused and running.
	/// </summary>
	public virtual void PauseGame(GameObject button)
	{
		Debug.Log("PauseGame");

		if (isPaused == true) {

			EventManager.OnUnpause();

			// Adds layer 16 back to the camera's culling mask. If nothing else changed the mask
			// while paused, it now holds layers 16 and 17.
			GameObject.Find("Camera").GetComponent<Camera>().cullingMask |= 1 << 16;
            UnPaused();
			pausePanel.SetActive(false);
            Time.timeScale = 1;

		} else {

            EventManager.OnPause();

			// Replaces the whole culling mask, so only layer 17 is drawn while paused.
			GameObject.Find("Camera").GetComponent<Camera>().cullingMask = 1 << 17;
			Paused();
			pausePanel.SetActive(true);
            Time.timeScale = 0;
		}
        // Clears the NGUI highlight left on the pressed button.
        UICamera.Highlight(button, false);
    }

    /// <summary>
    /// Leaves Time.timeScale alone; Lose calls it on its own so that logic gated on isPaused stops
    /// while the lose popup is up.
    /// </summary>
    public static void Paused()
    {
        isPaused = true;
        // Truncated to whole seconds. Paused at 12.7 and resumed at 20.0, startTime moves by 20.0
        // - 12 = 8.
        pausedTime = (int)Time.time;
    }
    public static void UnPaused()
    {
        isPaused = false;
        startTime += (Time.time - pausedTime);
        pausedTime = 0;
    }
		
	/// <summary>
	/// Runs after every Awake, so the statics reset there are filled here with this level's data.
	/// </summary>
	public virtual void Start () {

		Level = LevelSetup.levelIndexToSet;

        cutSceneController = (CutSceneController) gameObject.GetComponent(typeof(CutSceneController));

		tutorialGameplay = (Tutorial_Gameplay) gameObject.GetComponent(typeof(Tutorial_Gameplay));
        
        EventManager.OnEnterGameplay();

        soawnPoint = GameObject.FindWithTag("SpawnPoint");

        // Level ids are stored as strings; if several entries match, the last one sets the values.
        foreach (Level level in DataManager.levelConfig.levelList)
        {
            if (level.Id == Level.ToString())
            {
                levelTime = level.LevelTime;
                expReward = level.Exp;
                moneyReward = level.Money;
                moneyRevive = level.ReviveM;
                gemRevive = level.ReviveG;
            }
        }

		lvFarm = DataManager.hero.LevelFarm;
		// Each farm level adds one to the food cap and removes lvFarm / 7.5 of weight. With lvFarm
		// 3, foodCurrentMax becomes 8 and weight becomes 50 - round(0.4 * 50) = 30.
		foodCurrentMax += lvFarm;
		weight -= Mathf.Round((lvFarm/7.5f)*weight); 

		lvWarrior = DataManager.hero.LevelWarrior;
		lvArcher = DataManager.hero.LevelArcher;
		lvHeavy = DataManager.hero.LevelHeavy;
		lvRanger = DataManager.hero.LevelRanger;
		lvKnight = DataManager.hero.LevelKnight;

		lvSpell1 = DataManager.hero.Spell1;
		lvSpell2 = DataManager.hero.Spell2;
		lvSpell3 = DataManager.hero.Spell3;
		lvSpell4 = DataManager.hero.Spell4;

		((UILabel)reviveGBT.transform.Find("Label").GetComponent(typeof(UILabel))).text = string.Empty + gemRevive;
		((UILabel)reviveMBT.transform.Find("Label").GetComponent(typeof(UILabel))).text = string.Empty + moneyRevive;
		
		// Timing begins here; UnPaused shifts it forward by each paused span.
		startTime = Time.time;
		HeroSetup();
		loadDataComplete = true;

		// A unit level of 0 hides its button, and the warrior button is always kept. The enable
		// checks skip hidden buttons through activeSelf.
		if(lvArcher == 0)
			archerUnitBT.SetActive(false);
		if(lvHeavy == 0)
			heavyUnitBT.SetActive(false);
		if(lvRanger == 0)
			rangerUnitBT.SetActive(false);
		if(lvKnight == 0)
			knightUnitBT.SetActive(false);

        // Any stored entry for this level with at least one star marks the level as already
        // played.
        foreach (LevelStar level in DataManager.level.levelList)
        {
            if (level.Id == Level.ToString() && level.Star >0)
            {
                hasPlayThisLevel = true;
            }
        }

        BlackAlphaController.FadeIn(3f);

		SetupRandomItem();

		// The panel stays active and is hidden by moving it to y 10000; DangerTime flashes it by
		// moving it between 10000 and 0.
		redPanel.SetActive(true);
		redPanel.transform.localPosition = new Vector3(redPanel.transform.localPosition.x,10000,redPanel.transform.localPosition.z);
	}

    /// <summary>
    /// In BattleField scenes the cut scene panel is switched off. Elsewhere, a PlayTimes of exactly
    /// 2 plays the cut scene; any other count starts the tutorial, sets onTutorial and saves the
    /// profile.
    /// </summary>
    public virtual void PlayCutScene()
    {
		if (Application.loadedLevelName.Contains("BattleField"))
			GameObject.Find("Panel ( Cut Scene )").SetActive(false);
		else {
			int playTimes = DataManager.hero.PlayTimes;
			
			if (playTimes == 2) {
				cutSceneController.CutSceneActive();
			}
			else
			{
				onTutorial = true;
				tutorialGameplay.ActiveTutorial();

				DataManager.SaveProfile();
			}
		}
    }


    public virtual void HeroSetup()
    {
        foreach (Hero hero in DataManager.heroConfig.heroList)
        {
            string[] id = hero.Id.Split(new char[]{'_'});
            // Only ids whose first segment is "100" and whose second is the hero's level qualify,
            // for example "100_4" at level 4.
            if(id[0] == "100" && id[1] == DataManager.hero.Level.ToString())
            {
                heroProperties = hero;
            }        
        }
        
		// The string "null" means no body is set. Otherwise the last character is read as a digit
		// by subtracting 48, the code of '0': a body ending in '2' selects sprite FaceLv3.
		if(DataManager.hero.Body != "null")
		{
			int temp = (int)DataManager.hero.Body[DataManager.hero.Body.Length-1] - 48;
			wizardPotrait.spriteName = "FaceLv" + (temp + 1); 
		}
    }
		
	public virtual void Update () {

		if (isPaused)
			return;

		// The fill per second is (1 / weight) * (foodUpgradeMax / foodCurrentMax). With lvFarm 0
		// that is 0.02 * 2 = 0.04 against a cost-1 unit price of 0.2, so one unit every 5 s; with
		// lvFarm 3 it is (1/30) * 1.25 ≈ 0.042 against 0.125, about 3 s.
		if (foodValue <= 1) {
			foodValue += (Time.deltaTime / weight) * (foodUpgradeMax / foodCurrentMax);

			// Buttons are only refreshed while the gauge is filling; once it passes 1 they keep
			// their state until spending brings it back to 1 or below.
			setUseableUnitBT();
		}
		
		((UiControl)gameObject.GetComponent(typeof(UiControl))).SetFood(foodValue);

        // Only unpaused frames reach this line, so lastTime excludes paused time.
        lastTime += Time.deltaTime;
	}
	
	/// <summary>
	/// Button handler: names "Button Unit 1" to "Button Unit 5" pick a foodPerUnit entry and the
	/// unit to spawn.
	/// </summary>
	public virtual void GetFood(GameObject getfood)
    {
		// At the cap nothing spawns, and the buttons are disabled again.
		if(unitCreated >= maxUnitCreated)
		{
			CheckEnabledUnit();
			return;
		}

        float foodPerThisUnit = 0.0f;

		if(getfood.name == "Button Unit 1")
			foodPerThisUnit = foodPerUnit[0] / 10f;		
		else if(getfood.name == "Button Unit 2")
			foodPerThisUnit = foodPerUnit[1] / 10f;		
		else if(getfood.name == "Button Unit 3")
			foodPerThisUnit = foodPerUnit[2] / 10f;
		else if(getfood.name == "Button Unit 4")
			foodPerThisUnit = foodPerUnit[3] / 10f;
		else if(getfood.name == "Button Unit 5")
			foodPerThisUnit = foodPerUnit[4] / 10f;

		// Uses the same scaling as the fill rate, so farm levels make units cheaper: a cost of 1
		// becomes 0.1 * 10 / 8 = 0.125 at lvFarm 3.
		foodPerThisUnit *= (foodUpgradeMax / foodCurrentMax);

		// The gauge must exceed the cost strictly; food exactly equal to the cost does not buy the
		// unit.
		if(foodPerThisUnit < foodValue)
		{
			if(getfood.name == "Button Unit 1")
				((UnitSpawn) soawnPoint.GetComponent(typeof(UnitSpawn))).SpawnUnit("warrior");	
			else if(getfood.name == "Button Unit 2")
				((UnitSpawn) soawnPoint.GetComponent(typeof(UnitSpawn))).SpawnUnit("archer");
			else if(getfood.name == "Button Unit 3")
				((UnitSpawn) soawnPoint.GetComponent(typeof(UnitSpawn))).SpawnUnit("heavy");
			else if(getfood.name == "Button Unit 4")
				((UnitSpawn) soawnPoint.GetComponent(typeof(UnitSpawn))).SpawnUnit("ranger");
			else if(getfood.name == "Button Unit 5")
				((UnitSpawn) soawnPoint.GetComponent(typeof(UnitSpawn))).SpawnUnit("knight");	

			foodValue -= foodPerThisUnit;

			unitCreated++;
			unitLB.text = unitCreated + "/" + maxUnitCreated;

			// Disables every visible button if this spawn reached the cap.
			CheckEnabledUnit();

			MissionController.AddCreateSoldierCount();
		}
	}

	/// <summary>
	/// Called when a unit is gone. It lowers the count, then setUseableUnitBT can enable buttons
	/// again now that the count is below the cap.
	/// </summary>
	public virtual void DeleteUnitCreatedAndCheckEnableUnit()
	{
		unitCreated--;

		unitLB.text = unitCreated + "/" + maxUnitCreated;
		
		setUseableUnitBT();
	}

	/// <summary>
	/// At or above the cap, disables the warrior button and each visible unit button. Below the cap
	/// it does nothing and leaves the decision to setUseableUnitBT.
	/// </summary>
	public virtual void CheckEnabledUnit()
	{
		bool active = true;

		if(unitCreated >= maxUnitCreated)
		{
			warriorUnitBT.GetComponent<UIImageButton>().isEnabled = false;
			canUseWarriorBT = false;
			
			if(archerUnitBT.activeSelf == active)
			{
				archerUnitBT.GetComponent<UIImageButton>().isEnabled = false;
				canUseArcherBT = false;
			}
			if(heavyUnitBT.activeSelf == active)
			{
				heavyUnitBT.GetComponent<UIImageButton>().isEnabled = false;
				canUseHeavyUnitBT = false;
			}
			if(rangerUnitBT.activeSelf == active)
			{
				rangerUnitBT.GetComponent<UIImageButton>().isEnabled = false;
				canUseRangerUnitBT = false;
			}
			if(knightUnitBT.activeSelf == active)
			{
				knightUnitBT.GetComponent<UIImageButton>().isEnabled = false;
				canUseKnightUnitBT = false;
			}
		}
	}
	
	/// <summary>
	/// Compares each visible button's scaled cost with the gauge and enables or disables it.
	/// Returning at the cap keeps it from re-enabling what CheckEnabledUnit disabled.
	/// </summary>
	public virtual void setUseableUnitBT()
	{
		bool active = true;

		if(unitCreated >= maxUnitCreated)
			return;

		float value = 0.0f;

		value = (foodPerUnit[0] / 10f);
		value *= (foodUpgradeMax / foodCurrentMax);
		if (value < foodValue) {
			if (!canUseWarriorBT) {
				warriorUnitBT.GetComponent<UIImageButton>().isEnabled = true;
				// Fired only on the change from disabled to enabled.
				warriorUnitBT.GetComponent<Animator>().SetTrigger("EnableToUse");
				canUseWarriorBT = true;
			}
		} else {
			if (canUseWarriorBT) {
				warriorUnitBT.GetComponent<UIImageButton>().isEnabled = false;
				canUseWarriorBT = false;
			}
		}

		// Hidden buttons, for units at level 0, are skipped.
		if(archerUnitBT.activeSelf == active)
		{
			value = (foodPerUnit[1] / 10f);
			value *= (foodUpgradeMax / foodCurrentMax);
			if (value < foodValue) {
				if (!canUseArcherBT) {
					archerUnitBT.GetComponent<UIImageButton>().isEnabled = true;
					archerUnitBT.GetComponent<Animator>().SetTrigger("EnableToUse");
					canUseArcherBT = true;
				}
			} else {
				if (canUseArcherBT) {
					archerUnitBT.GetComponent<UIImageButton>().isEnabled = false;
					canUseArcherBT = false;
				}
			}
		}

		if(heavyUnitBT.activeSelf == active)
		{
			value = (foodPerUnit[2] / 10f);
			value *= (foodUpgradeMax / foodCurrentMax);
			if (value < foodValue) {
				if (!canUseHeavyUnitBT) {
					heavyUnitBT.GetComponent<UIImageButton>().isEnabled = true;
					heavyUnitBT.GetComponent<Animator>().SetTrigger("EnableToUse");
					canUseHeavyUnitBT = true;
				}
			} else {
				if (canUseHeavyUnitBT) {
					heavyUnitBT.GetComponent<UIImageButton>().isEnabled = false;
					canUseHeavyUnitBT = false;
				}
			}
		}

		if(rangerUnitBT.activeSelf == active)
		{
			value = (foodPerUnit[3] / 10f);
			value *= (foodUpgradeMax / foodCurrentMax);
			if (value < foodValue) {
				if (!canUseRangerUnitBT) {
					rangerUnitBT.GetComponent<UIImageButton>().isEnabled = true;
					rangerUnitBT.GetComponent<Animator>().SetTrigger("EnableToUse");
					canUseRangerUnitBT = true;
				}
			} else {
				if (canUseRangerUnitBT) {
					rangerUnitBT.GetComponent<UIImageButton>().isEnabled = false;
					canUseRangerUnitBT = false;
				}
			}
		}

		if(knightUnitBT.activeSelf == active)
		{
			value = (foodPerUnit[4] / 10f);
			value *= (foodUpgradeMax / foodCurrentMax);
			if (value < foodValue) {
				if (!canUseKnightUnitBT) {
					knightUnitBT.GetComponent<UIImageButton>().isEnabled = true;
					knightUnitBT.GetComponent<Animator>().SetTrigger("EnableToUse");
					canUseKnightUnitBT = true;
				}
			} else {
				if (canUseKnightUnitBT) {
					knightUnitBT.GetComponent<UIImageButton>().isEnabled = false;
					canUseKnightUnitBT = false;
				}
			}
		}
	}

    /// <summary>
    /// Static, so instance must already exist. Switches to the win state, stops the danger flash
    /// and sets every tagged enemy's HP to -1.
    /// </summary>
    public static void PrepareWinning()
    {
        SoundBGMController.PlaySound(SoundBGMType.Victory);
        SoundController.PlaySound(SoundType.AllyVictory);

        state = WINSTATE;
        instance.SetDanger(false);
		isWin = true;

		EnemyScript e = null;
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		for(int a = 0; a < enemies.Length; a++)
		{
			e = enemies[a].GetComponent<EnemyScript>();
			if(e != null)
				e.enemyHP = -1;
		}

		GameObject p = GameObject.FindGameObjectWithTag("Player");
		Vector3 pPos = p.transform.position;
		// The win effect appears 1 unit below the player and offset by 5 times the main camera's
		// forward x and z.
		GameObject effect = (GameObject)Instantiate
			(
				instance.winEffect,
				pPos + new Vector3(Camera.main.transform.forward.x * 5, -1, Camera.main.transform.forward.z * 5),
				instance.winEffect.transform.rotation
			);
    }

    public static void Winner()
    {
        // Rounding lastTime first means the star thresholds are checked against whole seconds.
        lastTime = Mathf.RoundToInt(lastTime);     
		// Order matters: CalculateBonus scales rewards by the star that CalculateStar just set.
		instance.CalculateStar ();
		instance.CalculateBonus ();

        EventManager.OnShowResult();

		// In BattleField scenes only test strike mode shows a panel; other BattleField modes show
		// no result window here and report no missions.
		if (Application.loadedLevelName.Contains ("BattleField"))
        {
            if (BattleFieldController.state == BattleFieldController.TestStrikeMode)
            {
                instance.resultTestStrikePanel.SetActive(true);
            }
        }
        else
        {
            instance.StartCoroutine(instance.Anim_ResultWindow());
            MissionController.ReportGamePlayMission();

            
        }

        // Sharing is offered after a win; ShowLoseResult disables the button and greys its label.
        instance.sharedBT.isEnabled = true;
        instance.sharedBT.transform.FindChild("Label").GetComponent<UILabel>().color = new Color(0.654f, 0.384f, 0f);
	}

    /// <summary>
    /// Hides the lose popup and plays the lose cut scene, waiting for it to end before showing the
    /// result.
    /// </summary>
    public virtual void ShowDefeatDialog()
    {
        PrepareLosing();
        cutSceneController.LoseCutSceneActive();
        losePanelObj.SetActive(false);
        loseText.SetActive(false);
        StartCoroutine(WaitForCutSceneThenShowResult());
    }

    public virtual IEnumerator WaitForCutSceneThenShowResult()
    {
        // Checks once per frame until the cut scene reports it has finished.
        while (cutSceneController.IsOnLoseCutScene() == true)
            yield return null;

        ShowLoseResult();
    }

    /// <summary>
    /// Unlike Winner, this skips CalculateStar, so the reward uses star as it stands; at 0 that
    /// pays 10 percent of the level rewards.
    /// </summary>
    public virtual void ShowLoseResult()
    {
        instance.CalculateBonus();

        EventManager.OnShowResult();

        instance.StartCoroutine(instance.Anim_ResultWindow());
        MissionController.ReportGamePlayMission();

        losePanelObj.SetActive(false);
        loseText.SetActive(false);

        sharedBT.isEnabled = false;
        sharedBT.transform.FindChild("Label").GetComponent<UILabel>().color = new Color(0.286f, 0.286f, 0.286f);
    }

    /// <summary>
    /// Reveals stars one by one, raises the money counter and fills the experience bar with a
    /// possible level-up, then saves. onResultAnim stays true until the end so LoadScene can skip
    /// to ResultSkip.
    /// </summary>
    public virtual IEnumerator Anim_ResultWindow()
    {
        onResultAnim = true;

        instance.resultPanelObj.SetActive(true);

        Animation anim = instance.resultPanelObj.GetComponent<Animation>();
        anim.Play();

        GameObject copper = instance.resultPanelObj.transform.FindChild("Copper Star Slot").gameObject;
        GameObject silver = instance.resultPanelObj.transform.FindChild("Silver Star Slot").gameObject;
        GameObject golden = instance.resultPanelObj.transform.FindChild("Golden Star Slot").gameObject;

        UISprite copperStar = (UISprite)copper.transform.FindChild("Star").GetComponent(typeof(UISprite));
        UISprite silverStar = (UISprite)silver.transform.FindChild("Star").GetComponent(typeof(UISprite));
        UISprite goldenStar = (UISprite)golden.transform.FindChild("Star").GetComponent(typeof(UISprite));
        // Stars start fully transparent; the slot animations reveal them.
        copperStar.color = new Color(copperStar.color.r, copperStar.color.g, copperStar.color.b, 0);
        silverStar.color = new Color(silverStar.color.r, silverStar.color.g, silverStar.color.b, 0);
        goldenStar.color = new Color(goldenStar.color.r, goldenStar.color.g, goldenStar.color.b, 0);

        if (hasPlayThisLevel)
        {
            // For a level already played, the last three characters are cut from each star sprite
            // name, which selects differently named sprites.
            copperStar.spriteName = copperStar.spriteName.Substring(0, copperStar.spriteName.Length - 3);
            silverStar.spriteName = silverStar.spriteName.Substring(0, silverStar.spriteName.Length - 3);
            goldenStar.spriteName = goldenStar.spriteName.Substring(0, goldenStar.spriteName.Length - 3);
        }
        
        UISprite progess = (UISprite)instance.resultPanelObj.transform.FindChild("Exp Progess").GetComponent(typeof(UISprite));
        GameObject level = instance.resultPanelObj.transform.FindChild("Levelup Label").gameObject;
        // The level-up label is kept at scale zero until its animation plays.
        level.transform.localScale = Vector3.zero;
        // The bar starts at the stored experience; this is skipped when expToNextLevel holds the
        // 1000000 marker.
        if (expToNextLevel != 1000000)
            progess.fillAmount = (DataManager.hero.Exp * 1f) / expToNextLevel;

        
        yield return new WaitForSeconds(1f);

        // Money rises over star * 0.8 seconds, so 2.4 s for 3 stars. With 0 stars the rise time is
        // 0 and the final amount appears at once. The coroutine is kept for DialogHandler.
        StartCoroutine(riseMoneyRoutine = RiseMoney(star * 0.8f, resultMoney + keepInGameMoney));
        if(keepInGameGem > 0)
			OnScreenNotiController.AddNewNoti(TextManager.GetText("Gem") + " + " + keepInGameGem);
        
        // Each earned star takes 0.8 s: its slot animation, then the star sound.
        if (star >= 1)
        {
            copper.GetComponent<Animation>().Play();
            yield return new WaitForSeconds(0.4f);        

            SoundController.PlaySound(SoundType.Star);
            yield return new WaitForSeconds(0.4f);
        } 

        if (star >= 2)
        {
            silver.GetComponent<Animation>().Play();
            yield return new WaitForSeconds(0.4f);            

            SoundController.PlaySound(SoundType.Star);
            yield return new WaitForSeconds(0.4f);
        } 

        if (star >= 3)
        {
            golden.GetComponent<Animation>().Play();
            yield return new WaitForSeconds(0.4f);

            SoundController.PlaySound(SoundType.Star);
            yield return new WaitForSeconds(0.4f);
        } 


        if (expToNextLevel != 1000000 )
        {
            float timer = 0, riseSpeed = 1;
            int expValue = DataManager.hero.Exp;
            bool isLevelUp = false;
            int overExp = 0;
            // The bar fills over about one second. With Exp 800, resultExp 400 and expToNextLevel
            // 1000, the sum reaches 1000 at timer 0.5: the bar is full, the level-up animation
            // plays and overExp = 200.
            while (timer < 1)
            {
                timer += Time.deltaTime * riseSpeed;

                if (timer > 1)
                    timer = 1;

                if (DataManager.hero.Exp + (resultExp * timer) >= expToNextLevel)
                {
                    expValue = expToNextLevel;
                    progess.fillAmount = (expValue * 1f) / expToNextLevel;

                    isLevelUp = true;
                    // Uses the whole resultExp rather than the animated share, so overExp is the
                    // full amount carried into the next level.
                    overExp = DataManager.hero.Exp + resultExp - expToNextLevel;
                    level.GetComponent<Animation>().Play();

                    break;
                }
                else
                {
                    expValue = (int)(DataManager.hero.Exp + (resultExp * timer));
                    progess.fillAmount = (expValue * 1f) / expToNextLevel;
                }
                yield return null;
            }

            // After 1.25 s the bar restarts from empty and fills to overExp / expToNextLevel_2,
            // for example 200 of the next level's requirement.
            if (isLevelUp && expToNextLevel_2 != 1000000)
            {
                yield return new WaitForSeconds(1.25f);

                timer = 0;
                expValue = 0;
                while (timer < 1)
                {
                    timer += Time.deltaTime * riseSpeed;

                    if (timer > 1)
                        timer = 1;

                    expValue = (int)(overExp * timer);
                    progess.fillAmount = (expValue * 1f) / expToNextLevel_2;
                    yield return null;
                }
            }
        }
       
        SoundController.PlaySound(SoundType.ResultEnd);
        onResultAnim = false;
        // The profile is written only when the animation completes; if the player skips,
        // ResultSkip writes it instead.
        instance.SaveProfile();
	}

    /// <summary>
    /// Counts the coin label up from 0 to money over riseTime: 500 over 2.4 s shows 250 at 1.2 s.
    /// The last frame can pass riseTime, so the exact value is set afterwards.
    /// </summary>
    public virtual IEnumerator RiseMoney(float riseTime, int money)
    {
        UILabel moneyLabel = (UILabel) instance.resultPanelObj.transform.FindChild("Coin Label").GetComponent(typeof(UILabel));

        float timer = 0;
        while (timer < riseTime) {
            timer += Time.deltaTime;
			moneyLabel.text = string.Empty + Mathf.RoundToInt(money * (timer / riseTime));
            yield return null;
        }
		moneyLabel.text = string.Empty + money;
	}

    /// <summary>
    /// The same counter, but starting at money and adding plusMoney; used after a successful share.
    /// </summary>
    public virtual IEnumerator RisePlusMoney(float riseTime, int money, int plusMoney)
    {
        UILabel moneyLabel = (UILabel)instance.resultPanelObj.transform.FindChild("Coin Label").GetComponent(typeof(UILabel));

        float timer = 0;
        while (timer < riseTime)
        {
            timer += Time.deltaTime;
            moneyLabel.text = string.Empty + (money + Mathf.RoundToInt(plusMoney * (timer / riseTime)));
            yield return null;
        }
        moneyLabel.text = string.Empty + (money + plusMoney);
    }

	/// <summary>
	/// Sets the lose state, stops the danger flash and switches the music; it opens no panels.
	/// </summary>
	public static void PrepareLosing() {
		instance.SetDanger (false);
        state = LOSESTATE;

        SoundBGMController.PlaySound(SoundBGMType.Lose);
	}

    /// <summary>
    /// Test strike mode in BattleField goes straight to the test panel; otherwise the lose popup
    /// with revive buttons opens. Both paths mark the game paused without changing the time scale.
    /// </summary>
    public static void Lose()
    {
        if (Application.loadedLevelName.Contains("BattleField") && BattleFieldController.state == BattleFieldController.TestStrikeMode)
        {
            state = LOSESTATE;
            Paused();

            EventManager.OnShowResult();
            instance.resultTestStrikePanel.SetActive(true);
        }
        else
        {
            EventManager.OnEnterPopupDead();
            state = LOSESTATE;
            instance.loseText.SetActive(true);
            instance.losePanelObj.SetActive(true);
            Paused();
        }
	}

    /// <summary>
    /// Pays integer percentages of the level rewards: 100 for 3 stars, 70 for 2, 50 for 1, 10 for
    /// 0. With moneyReward 150 and 2 stars, 150 * 70 / 100 = 105; division truncates, so 15 at 10
    /// percent gives 1.
    /// </summary>
    public virtual void CalculateBonus()
    {
        if (star == 3)
        {
            resultMoney = moneyReward;
            resultExp = expReward;
        }
        else if (star == 2)
        {
            resultMoney = (moneyReward * 70) / 100;
            resultExp = (expReward * 70) / 100;
            
        }
        else if (star == 1)
        {
            resultMoney = (moneyReward * 50) / 100;
            resultExp = (expReward * 50) / 100;
            
        }
        else if (star == 0)
        {
            resultMoney = (moneyReward * 10) / 100;
            resultExp = (expReward * 10) / 100;
        }
        else
            Debug.LogWarning("Star has " + star);
    }
    /// <summary>
    /// Scores the percentage of levelTime left after lastTime. levelTime 100 with lastTime 25 gives
    /// 75 and 3 stars; lastTime 40 gives 60 and 2 stars. Every value below 50 gives 1 star, even
    /// past the time limit.
    /// </summary>
    public virtual void CalculateStar()
    {
        float timeLeft = ((levelTime - lastTime) / (levelTime * 1f)) * 100;

        if (timeLeft >= 70)
            star = 3;
        else if (timeLeft < 70 && timeLeft >= 50)
            star = 2;
        else if (timeLeft < 50)
            star = 1;
    }

    /// <summary>
    /// Stores the best star for this level, adds experience, money and gems, applies at most one
    /// level-up, saves, then reports the score.
    /// </summary>
    public virtual void SaveProfile()
    {
        bool isPassed = false;
        if (DataManager.level.levelList.Count > 0)
        {
            foreach (LevelStar level in DataManager.level.levelList)
            {
                if (level.Id == Level.ToString())
                {
                    // Keeps the higher of the stored and new star counts; when the stored one is
                    // higher, star is set to it.
                    if (level.Star < star)
                    {
                        level.Star = star;
                    }
                    else
                    {
                        star = level.Star;
                    }
                    isPassed = true;
                }
            }
        }

        // A level with no stored entry gets one.
        if (!isPassed)
            DataManager.level.levelList.Add(new LevelStar(Level.ToString(), star));      


        DataManager.hero.Exp = DataManager.hero.Exp + resultExp;
        DataManager.hero.Money = DataManager.hero.Money + (resultMoney + keepInGameMoney);
        DataManager.hero.Gem = DataManager.hero.Gem + keepInGameGem;

        // On the first clear, the star count is also paid out as gems.
        if(!hasPlayThisLevel)
            DataManager.hero.Gem = DataManager.hero.Gem + star;

        // Only one level-up is applied. With Exp 1200 and expToNextLevel 1000, Exp becomes 200,
        // Level rises by one and one spell point is added.
        if (DataManager.hero.Exp >= expToNextLevel)
        {           
            DataManager.hero.Exp = DataManager.hero.Exp - expToNextLevel;
            DataManager.hero.Level = DataManager.hero.Level + 1;
            DataManager.hero.SpellPoint = DataManager.hero.SpellPoint + 1;
        }
		DataManager.SaveProfile ();
       
        ShareManager.ReportScore(ExpCalculator.GetExp());
    }

    /// <summary>
    /// Button handler. The name minus its " Button" suffix picks the target: "Restart Button"
    /// reloads the current scene and "Menu Button" opens the menu; both reset mission counts.
    /// </summary>
    public virtual void LoadScene(GameObject btObj)
    {
        // While the result animation is running, a press only skips it.
        if (!onResultAnim)
        {
            string name = btObj.name.Substring(0, btObj.name.Length - " Button".Length);
            
            string scene = null;
            if (name == "Restart")
            {
                scene = Application.loadedLevelName;
                MissionController.ResetCount();
            }else if (name == "Menu")
            {
                scene = "Menu Scene";
                MissionController.ResetCount();
            }

            // Pause and time scale are cleared before leaving, since WaitForSeconds in the fade
            // runs on scaled time.
            UnPaused();
            Time.timeScale = 1;
            // onLoadScene keeps a second press from starting another load.
            if (!onLoadScene)
            {
                EventManager.OnExitGameplay();
                StartCoroutine(DelayAndLoadScene(scene));
            }
        }
        else
            ResultSkip();
    }

    /// <summary>
    /// Fades to black for 0.25 s, then hands the scene name to ScreenController.
    /// </summary>
    public virtual IEnumerator DelayAndLoadScene(string scene)
    {
        onLoadScene = true;

        BlackAlphaController.FadeOut(0.25f);
        yield return new WaitForSeconds(0.25f);

        ScreenController.DownloadScene(scene);
    }

    /// <summary>
    /// Jumps the result window to its end state. StopAllCoroutines also ends RiseMoney, DangerTime
    /// and the cut scene wait, so the labels and bar are set directly here.
    /// </summary>
    public virtual void ResultSkip()
    {
        onResultAnim = false;
        StopAllCoroutines();

        GameObject copper = instance.resultPanelObj.transform.FindChild("Copper Star Slot").gameObject;
        GameObject silver = instance.resultPanelObj.transform.FindChild("Silver Star Slot").gameObject;
        GameObject golden = instance.resultPanelObj.transform.FindChild("Golden Star Slot").gameObject;
        UILabel moneyLabel = (UILabel)instance.resultPanelObj.transform.FindChild("Coin Label").GetComponent(typeof(UILabel));
        UISprite progess = (UISprite)instance.resultPanelObj.transform.FindChild("Exp Progess").GetComponent(typeof(UISprite));
        GameObject level = instance.resultPanelObj.transform.FindChild("Levelup Label").gameObject;
        level.transform.localScale = Vector3.zero;

        // Each earned star is forced fully opaque at normal scale.
        if (star >= 1)
        {
            int value = 1;
            Color color = ((UISprite)copper.transform.FindChild("Star").GetComponent(typeof(UISprite))).color;
            color.a = value;
            ((UISprite)copper.transform.FindChild("Star").GetComponent(typeof(UISprite))).color = color;
            copper.transform.FindChild("Star").transform.localScale = Vector3.one;
        }
        if (star >= 2)
        {
            int value = 1;
            Color color = ((UISprite)silver.transform.FindChild("Star").GetComponent(typeof(UISprite))).color;
            color.a = value;
            ((UISprite)silver.transform.FindChild("Star").GetComponent(typeof(UISprite))).color = color;
            silver.transform.FindChild("Star").transform.localScale = Vector3.one;
        }
        if (star >= 3)
        {
            int value = 1;
            Color color = ((UISprite)golden.transform.FindChild("Star").GetComponent(typeof(UISprite))).color;
            color.a = value;
            ((UISprite)golden.transform.FindChild("Star").GetComponent(typeof(UISprite))).color = color;
            golden.transform.FindChild("Star").transform.localScale = Vector3.one;
        }
        
        moneyLabel.text = string.Empty + (resultMoney + keepInGameMoney);
        
        // At the 1000000 marker the bar is simply full. Below the threshold it shows Exp +
        // resultExp over expToNextLevel; at or above it, it shows the leftover over
        // expToNextLevel_2 and plays the level-up label.
        if (expToNextLevel == 1000000)
            progess.fillAmount = (expToNextLevel * 1f) / expToNextLevel;
        else if (DataManager.hero.Exp + resultExp < expToNextLevel)
            progess.fillAmount = ((DataManager.hero.Exp + resultExp) * 1f) / expToNextLevel;
        else
        {
            progess.fillAmount = ((DataManager.hero.Exp + resultExp - expToNextLevel) * 1f) / expToNextLevel_2;
            level.GetComponent<Animation>().Play();
        }
        
        SoundController.PlaySound(SoundType.ResultEnd);
        // Saves in place of the stopped animation's own SaveProfile call.
        instance.SaveProfile();
    }

    /// <summary>
    /// The character after "Revive" in the button name picks the currency: 'M' pays moneyRevive and
    /// 'G' pays gemRevive. With too little of it, the in-app panel opens and the method returns
    /// without reviving.
    /// </summary>
    public virtual void Revive(GameObject btObj)
    {
        SoundController.PlaySound(SoundType.Revive);

        string name = btObj.name.Substring("Revive".Length, 1);

        if (name.Contains("M"))
        {
            if (DataManager.hero.Money < moneyRevive)
            {
                ((InAppController)GameObject.Find("Controller").GetComponent(typeof(InAppController))).OpenInAppPanel();
                return;
            }
                
            DataManager.hero.Money = DataManager.hero.Money - moneyRevive;
        }
        else if (name.Contains("G"))
        {
            if (DataManager.hero.Gem < gemRevive)
            {
                ((InAppController)GameObject.Find("Controller").GetComponent(typeof(InAppController))).OpenInAppPanel();
                return;
            }

            DataManager.hero.Gem = DataManager.hero.Gem - gemRevive;
        }

        isUseRevive = true;
        // The profile is saved right after paying, before the revive runs.
        DataManager.SaveProfile();

        StartCoroutine(((PlayerScript)GameObject.FindGameObjectWithTag("Player").GetComponent(typeof(PlayerScript))).Revive());
        ((PlayerTowerScript)GameObject.FindGameObjectWithTag("CastlePlayer").GetComponent(typeof(PlayerTowerScript))).Revive();

        

        losePanelObj.SetActive(false);
        loseText.SetActive(false);

        // Reverses the Paused call made by Lose, which also shifts startTime.
        UnPaused();

        state = PLAYSTATE;
        SoundBGMController.PlaySound(SoundBGMType.GamePlay);
		isDanger = false;

        EventManager.OnExitPopupDead();
	}

    public virtual void ShareScore()
    {
        Debug.Log("ShareScore");
        // The callback passes the share outcome on to DialogHandler.
        ShareManager.PostScore(Level, new ActionCallable<bool>(delegate(bool succeeded) { DialogHandler(succeeded); }));
    }
    /// <summary>
    /// A successful share pays 10 percent of the shown money, truncated, so 505 gives 50. The share
    /// button is then disabled.
    /// </summary>
    public virtual void DialogHandler(bool succeeded)
    {
        if (succeeded)
        {
            string popupStr = TextManager.GetText("gotMoney");
            int moneyToAdd = (int)((resultMoney + keepInGameMoney) * 0.1f);
            popupStr = popupStr.Replace("[money]", moneyToAdd + string.Empty);
            PopupSSController.ShowPopupDontGetText(popupStr);

            DataManager.hero.Money = DataManager.hero.Money + moneyToAdd;
            DataManager.SaveProfile();

            Debug.Log("succeeded money = " + moneyToAdd);
            sharedBT.isEnabled = false;
            sharedBT.transform.FindChild("Label").GetComponent<UILabel>().color = new Color(0.286f, 0.286f, 0.286f);

            // RiseMoney is stopped by its IEnumerator, so the plus animation alone writes the
            // label.
            StopCoroutine(riseMoneyRoutine);
            StartCoroutine(RisePlusMoney(0.5f, resultMoney + keepInGameMoney, moneyToAdd));
            SoundController.PlaySound(SoundType.ResultEnd);
        }
        else
        {
            Debug.Log("failed");
        }
    }

	/// <summary>
	/// Groups configured items by Chance and sorts the distinct values ascending for RandomItem's
	/// threshold search, then loads this stage's drop limits. No limits are loaded in BattleField
	/// scenes, where RandomItem returns at once.
	/// </summary>
	public virtual void SetupRandomItem()
	{
		foreach(RandomItem r in DataManager.randomItemConfig.RandomItemList)
		{
			if(!chanceToRandomItem.ContainsKey(r.Chance))
			{
				chanceToRandomItem.Add(r.Chance, new List<RandomItem>());
			}
			chanceToRandomItem[r.Chance].Add(r);

			if(!chanceList.Contains(r.Chance))
			{
				chanceList.Add(r.Chance);
			}
		}
		chanceList.Sort();

		RandomItemFix stageFix = null;
		foreach(RandomItemFix r in DataManager.randomItemFixConfig.StageList)
		{
			// Takes the first stage entry whose StageId equals Level.
			if(r.StageId == Level)
			{
				stageFix = r;
				break;
			}
		}

		if(!Application.loadedLevelName.Contains("BattleField"))
		{
			foreach(LimitItem l in stageFix.LimitRandomItems)
			{
				idToLimit.Add(l.ItemID,l.Limit);
			}
		}
	}

	/// <summary>
	/// Rolls 0 to 99 and takes the smallest Chance above the roll. With chances 5 and 20, a roll of
	/// 3 picks the 5 group, 12 picks the 20 group, and 50 drops nothing.
	/// </summary>
	public virtual void RandomItem(Vector3 pos)
	{
		if(Application.loadedLevelName.Contains("BattleField"))
			return;

		int p = UnityEngine.Random.Range(0,100);

		int itemIdx = 0;

		string test = string.Empty;

		foreach(int chance in chanceList)
		{
			if(p < chance)
			{
				test += "chance = " + chance;

				// In a group with several items one is chosen at random; a single-item group uses
				// index 0.
				if(chanceToRandomItem[chance].Count > 1)
				{
					itemIdx = UnityEngine.Random.Range(0,chanceToRandomItem[chance].Count);	
				}

				// If the chosen item's stage limit is used up nothing drops, and no other group is
				// tried.
				if(idToLimit[chanceToRandomItem[chance][itemIdx].Id] > 0)
				{
					test += "[name]: " + chanceToRandomItem[chance][itemIdx].Name;

					GameObject itemObj = RandomItemSpawnController.GetRandomItemById(chanceToRandomItem[chance][itemIdx]);
					itemObj.transform.position = pos;
					itemObj.SetActive(true);

					// Each drop uses up one of the stage's allowance for that id.
					idToLimit[chanceToRandomItem[chance][itemIdx].Id] -= 1;
				}
				else
				{
					test += "Limit!! [name]: " + chanceToRandomItem[chance][itemIdx].Name;
				}

				break;
			}
		}
	}

    /// <summary>
    /// The first true starts the flash and false stops it; repeating the current value does
    /// nothing. The coroutine is started by name so it can also be stopped by name.
    /// </summary>
    public virtual void SetDanger(bool danger)
    {
        if (isDanger == true)
        {
            if (danger == true)
            {
                return;
            }
        }

        if (isDanger == false && danger == true)
        {
            isDanger = true;
            StartCoroutine("DangerTime");
        }
        else if (isDanger == true && danger == false)
        {
            isDanger = false;
			// Hides the panel at once, since stopping the coroutine can leave it on screen at y 0.
			redPanel.transform.localPosition = new Vector3(redPanel.transform.localPosition.x,10000,redPanel.transform.localPosition.z);
			StopCoroutine("DangerTime");
        }
    }

    /// <summary>
    /// Flashes the red panel on screen at y 0 for 0.1 s, then off at y 10000 for 1 s, repeating
    /// while isDanger holds.
    /// </summary>
    public virtual IEnumerator DangerTime()
    {
        Debug.Log("DangerTime");
        while(isDanger)
        {
            Debug.Log("in while");
			redPanel.transform.localPosition = new Vector3(redPanel.transform.localPosition.x,0,redPanel.transform.localPosition.z);
			yield return new WaitForSeconds(0.1f);
			redPanel.transform.localPosition = new Vector3(redPanel.transform.localPosition.x,10000,redPanel.transform.localPosition.z);
			yield return new WaitForSeconds(1f);
		}
		redPanel.transform.localPosition = new Vector3(redPanel.transform.localPosition.x,10000,redPanel.transform.localPosition.z);
		Debug.Log("out while");
    }
}
