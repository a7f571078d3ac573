/*
 * Drives the player hero during a level: it builds the hero's stats and equipment from loaded
 * data, keeps HP and its bar, regenerates HP after a quiet spell, reports progress along the
 * navmesh path, and applies damage, boosts, status effects, death and revival. Awake and Start
 * create the progress slider, grab sibling components and measure the castle-to-castle path once.
 * Update waits for GameControl.loadDataComplete, runs SetupData a single time, then checks each
 * frame for death, bar refresh, the start of regeneration and progress. UpdateHealth takes all
 * damage and healing, and any HP change through it stops running regeneration. The onBurn, onSlow
 * and onFreeze flags keep ActiveSideEffect from stacking the same effect, and Freeze and Paralyze
 * share onFreeze.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

[System.Serializable]
public class PlayerScript : MonoBehaviour {
	public bool showProgression = true;
	public bool useSpineNavigation = true;
	//---
	public int unitID;
	/// <summary>
	/// These defaults hold only until SetupData replaces them with hero, item and passive totals.
	/// </summary>
	public int playerMaxHP = 300;
	public int playerHP = 300;
	public int unitDMG = 20;
	public float unitASPD = 1.1f;
	public float unitMove = 65;
	public float unitDEF = 5;
	public float hpRegenRate = 1;
	/// <summary>
	/// Set by SetupData when an owned passive has a Freeze effect; the duration comes from its
	/// value and the chance from the spell's EffectChance.
	/// </summary>
	public bool freezeArmor;
	public float freezeArmorDuration;
	public float freezeArmorChance;
	//---
	//---
	public GameObject uiHPObj;
	private UISprite uiHPPoint;
	/// <summary>
	/// Last HP drawn to the bar, so Update rewrites fillAmount only on frames where playerHP
	/// changed.
	/// </summary>
	private int lastHp;
	//---
	private GameObject basePlayer;
	private GameObject baseEnemy;
	//***
	//***
	private GameObject levelProgessPanel;
	private GameObject levelProgessBar;
	private GameObject levelProgessSlider;
	private GUISlider guiSlider;
	//**
	private float progessBarLength;
	/// <summary>
	/// Path length from the player castle to the enemy castle, measured once in Start and used as
	/// the denominator in ProgessBarUpdate.
	/// </summary>
	private float levelDistance;
	private float defaultProgessSliderPosition;
	//**
	private SplineController cameraSplineController;
	private SplineInterpolator cameraSplineInterpolator;
	private float progressPercent = 0;
	//---
	[HideInInspector]
	public bool onDie;
	private bool setupData = false;
	//---
	
	//*** complex
	private PlayerMoveScript playerMoveScript;
	private PlayerSpellController playerSpellController;
	private Hero heroData;
	private float idleTimeBeforeRegen = 3;
	/// <summary>
	/// Counts down in Update and is reset to idleTimeBeforeRegen when UpdateHealth interrupts
	/// regeneration.
	/// </summary>
	private float idleTimer = 3;
	private bool onRegen;
	//----
	private int armorHP;
	private bool onBurn,onSlow,onFreeze;
	//----
	public GameObject reviveEffect;
	//--

	//---
	public void Awake() {
		// The else binds to the inner if; with showProgression off nothing runs here and the flag
		// keeps its default false, so Start creates the slider instead.
		if(showProgression)
			if(GameControl.progessSliderUI == null) isCreateLevelProgressSlider = false;
			else{
				isCreateLevelProgressSlider = true;
				levelProgessSlider = Instantiate(GameControl.progessSliderUI[0]) as GameObject;
			}
		//--
		playerSpellController = gameObject.GetComponent(typeof(PlayerSpellController)) as PlayerSpellController;
		playerMoveScript = gameObject.GetComponent(typeof(PlayerMoveScript)) as PlayerMoveScript;
	}
	bool isCreateLevelProgressSlider;
	public void Start () {
		if(!isCreateLevelProgressSlider)
			levelProgessSlider = Instantiate(GameControl.progessSliderUI[0]) as GameObject;
		Debug.Log(levelProgessSlider.name);

			if(useSpineNavigation){
				cameraSplineController = Camera.main.GetComponent(typeof(SplineController)) as SplineController;
				cameraSplineInterpolator = Camera.main.GetComponent(typeof(SplineInterpolator)) as SplineInterpolator;

				cameraSplineController.FollowSpline();
			}

			basePlayer = GameObject.FindGameObjectWithTag("CastlePlayer");
			baseEnemy = GameObject.FindGameObjectWithTag("CastleEnemy");
		
			//---get path
			NavMeshPath path = new NavMeshPath();
			
			// The level length is the sum of the corner-to-corner segments; corners (0,0,0),
			// (3,0,4), (3,0,10) give 5 + 6 = 11.
			NavMesh.CalculatePath(basePlayer.transform.position,baseEnemy.transform.position,NavMesh.AllAreas,path);
			
			float hold_distance = 0;
			Vector3 hold_point = path.corners[0];
			
			for(int i = 1; i < path.corners.Length;++i){
				Vector3 math_point = path.corners[i];
				hold_distance += Vector3.Distance(hold_point,math_point);
				hold_point = math_point;
			}
			levelDistance = hold_distance;
			//---
			lastHp = playerHP; 
			// Must be set before Update redraws the bar.
			uiHPPoint = uiHPObj.GetComponent(typeof(UISprite)) as UISprite;
			if(showProgression) ProgessBarSetup();
	
	}
	
	public virtual void Update() {
		// Stat setup waits for the data load, and the early return below keeps everything else
		// idle until it has run.
		if(GameControl.loadDataComplete && !setupData){
			SetupData();
			setupData = true;
		}
		if(onDie || !setupData) return;
		// IsDie sets onDie on its first line, so it starts only once per death.
		if(playerHP < 1){
			StartCoroutine(IsDie());
			return;
		}
		// The bar follows HP into the upper half of the sprite fill, as the mana bar does.
		if(lastHp != playerHP){
			lastHp = playerHP;
			// With 150 of 300 HP the fill is 0.5 * 0.5 + 0.5 = 0.75.
			uiHPPoint.fillAmount = ((float)playerHP / playerMaxHP)*0.5f+0.5f;
		}
		// After idleTimeBeforeRegen without a change, HP and mana regenerate until UpdateHealth stops them.
		if(!onRegen && !GameControl.isPaused && GameControl.state == GameControl.PLAYSTATE){
			idleTimer -= Time.deltaTime;
			if(idleTimer <= 0){
				onRegen = true;
				StartCoroutine("HPRegeneration");
				playerSpellController.StartRegenMana();
			}
		}
		if(showProgression) ProgessBarUpdate();
	}
	
	//---
	public virtual void ProgessBarSetup() {
		
		// Start calls this only under the same showProgression check that guards ProgessBarUpdate,
		// so guiSlider is set before it is used.
		levelProgessPanel = GameObject.FindGameObjectWithTag("LevelProgessPanel");
		
		guiSlider = levelProgessSlider.GetComponent(typeof(GUISlider)) as GUISlider;
		
		levelProgessSlider.transform.parent = levelProgessPanel.transform;
		
	}
	
	public virtual void SetupData(){
		// Spawns the models first; that step reads only the equipped item Ids, not heroData.
		SetupEquipment();

		// Ids take the form "100_<level>": at level 4, "100_4" supplies heroData and
		// expToThisLevel, while "100_5" and "100_6" supply the next two thresholds.
		foreach(Hero hero in DataManager.heroConfig.heroList){
			string[] state = hero.Id.Split("_"[0]);
			if(state[0]=="100" && state[1]==DataManager.hero.Level+""){
				this.heroData = hero; GameControl.expToThisLevel = hero.ExpToLv ;
			}else if(state[0]=="100" && state[1]==(DataManager.hero.Level+1)+""){
				GameControl.expToNextLevel = hero.ExpToLv ;
			}else if(state[0]=="100" && state[1]==(DataManager.hero.Level+2)+""){
				GameControl.expToNextLevel_2 = hero.ExpToLv ;
			}
		}

		int addedHP = 0;
		int addedATK = 0;
		// Attack speed, regen and cast speed keep the fractions of item and passive values (0.5
		// adds 0.5).
		float addedATKSPD = 0;
		int addedMOVE = 0;
		float addedHPREGEN = 0;
		int addedDEF = 0;
		int addedMANA = 0;
		float addedMANAREGEN = 0;
		float addedSPELLCOOLDOWN = 0;
		int addedSPELLAREA = 0;

		//---
		Item it;
		// Each list entry is checked once against the four equipped slots, so a matching item adds
		// its stats a single time.
		foreach(Item i in DataManager.itemConfig.itemList){
			it = (Item)i;
			if(it.Id == DataManager.hero.Body || it.Id == DataManager.hero.Foots || it.Id == DataManager.hero.Staff || it.Id == DataManager.hero.Acc){
				addedHP += it.Hp;
				addedATK += it.Atk;
				addedATKSPD += it.Aspd;
				addedMOVE += it.Move;
				addedHPREGEN += it.HpRegen;
				addedDEF += it.Def;
				addedMANA += it.Mana;
				addedMANAREGEN += it.ManaRegen;
				addedSPELLCOOLDOWN += it.CastSpeed;
			}
		}

		List<string> havedSpell = new List<string>();
		foreach(string s in DataManager.hero.SpellsList)
			havedSpell.Add(s);
		
		float percentValue = 0;
		float percentValue2 = 0;
		// Effects read "Name:value". MaxMana and Atk are percentages of the base stat, truncated
		// (Atk 50 with "Atk:15" adds 7); ManaRegen and CastSpeed add the raw value; Def and Area
		// add it truncated.
		foreach(Spell s in DataManager.spellConfig.spellList){
			if(s.Type == "Passive" && havedSpell.Contains(s.Name)){
				if(s.Effect1.StartsWith("MaxMana:")){
					percentValue = float.Parse(s.Effect1.Split(":"[0])[1], CultureInfo.InvariantCulture);
					addedMANA += (int)(heroData.Mana *(percentValue/100)  );
				}
				else if(s.Effect1.StartsWith("ManaRegen:")){
					percentValue = float.Parse(s.Effect1.Split(":"[0])[1], CultureInfo.InvariantCulture);
					addedMANAREGEN += percentValue;
				}
				else if(s.Effect1.StartsWith("Atk:")){
					percentValue = float.Parse(s.Effect1.Split(":"[0])[1], CultureInfo.InvariantCulture);
					addedATK += (int)(heroData.Atk *(percentValue/100)  );
				}
				else if(s.Effect1.StartsWith("Def:")){
					percentValue = float.Parse(s.Effect1.Split(":"[0])[1], CultureInfo.InvariantCulture);
					addedDEF += (int)percentValue;
				}
				else if(s.Effect1.StartsWith("CastSpeed:")){
					percentValue = float.Parse(s.Effect1.Split(":"[0])[1], CultureInfo.InvariantCulture);
					addedSPELLCOOLDOWN += percentValue;
				}
				else if(s.Effect1.StartsWith("Area:")){
					percentValue = float.Parse(s.Effect1.Split(":"[0])[1], CultureInfo.InvariantCulture);
					addedSPELLAREA += (int)percentValue;
				}
				else if(s.Effect1.StartsWith("Freeze:")){
					freezeArmorDuration = float.Parse(s.Effect1.Split(":"[0])[1], CultureInfo.InvariantCulture);
					freezeArmorChance = s.EffectChance;
					freezeArmor = true;
				}
				// The literal text "null" marks a spell with no second effect; the else-if chain
				// below is this if's body.
				if(s.Effect2!="null")
				if(s.Effect2.StartsWith("MaxMana:")){
					percentValue2 = float.Parse(s.Effect2.Split(":"[0])[1], CultureInfo.InvariantCulture);
					addedMANA += (int)(heroData.Mana *(percentValue2/100)  );
				}
				else if(s.Effect2.StartsWith("ManaRegen:")){
					percentValue2 = float.Parse(s.Effect2.Split(":"[0])[1], CultureInfo.InvariantCulture);
					addedMANAREGEN += percentValue2;
				}
				else if(s.Effect2.StartsWith("Atk:")){
					percentValue2 = float.Parse(s.Effect2.Split(":"[0])[1], CultureInfo.InvariantCulture);
					addedATK += (int)(heroData.Atk *(percentValue2/100)  );
				}
				else if(s.Effect2.StartsWith("Def:")){
					percentValue2 = float.Parse(s.Effect2.Split(":"[0])[1], CultureInfo.InvariantCulture);
					addedDEF += (int)percentValue2;
				}
				else if(s.Effect2.StartsWith("CastSpeed:")){
					percentValue2 = float.Parse(s.Effect2.Split(":"[0])[1], CultureInfo.InvariantCulture);
					addedSPELLCOOLDOWN += percentValue2;
				}
				else if(s.Effect2.StartsWith("Area:")){
					percentValue2 = float.Parse(s.Effect2.Split(":"[0])[1], CultureInfo.InvariantCulture);
					addedSPELLAREA += (int)percentValue2;
				}
				else if(s.Effect2.StartsWith("Freeze:")){
					freezeArmorDuration = float.Parse(s.Effect2.Split(":"[0])[1], CultureInfo.InvariantCulture);
					freezeArmorChance = s.EffectChance;
					freezeArmor = true;
				}
			}

		}

		playerMaxHP = heroData.Hp + addedHP;
		playerHP = heroData.Hp + addedHP;
		unitDMG = heroData.Atk + addedATK;
		unitASPD = heroData.Aspd + addedATKSPD;
		// Move is scaled into agent speed: a total of 65 gives 4 + 1 = 5, and 130 gives 6.
		unitMove = 4 + ( (heroData.Move + addedMOVE) / 65f );
		// Seconds per HP point: a summed regen of 2.5 gives 0.4; a summed regen of 0 gives
		// infinity, so HPRegeneration's wait never ends.
		hpRegenRate = 1/(heroData.HpRegen + addedHPREGEN);
		unitDEF = heroData.Def + addedDEF;

		NavMeshAgent nav = gameObject.GetComponent(typeof(NavMeshAgent)) as NavMeshAgent;
		nav.speed = unitMove;
		// Mana, regen and cast speed are base plus bonuses, while area gets only the bonus from
		// passives.
		playerSpellController.SetupSpellProperties( heroData.Mana + addedMANA , heroData.ManaRegen + addedMANAREGEN , heroData.CastSpeed + addedSPELLCOOLDOWN , addedSPELLAREA );
		//---
		//---sensor radius
		GameObject sensorObj = transform.FindChild("enemyList").gameObject;
		(sensorObj.GetComponent(typeof(PlayerSensorTarget)) as PlayerSensorTarget).maxAllowDistance = (int)(heroData.AtkRange +2);
		(sensorObj.GetComponent(typeof(SphereCollider)) as SphereCollider).radius = heroData.AtkRange / 6;
	}
	
	/// <summary>
	/// Percentages compound on the current values: max HP 300 with a 20 percent boost becomes 360
	/// and HP refills to it. Mana and CastSpeed are passed by SendMessage to this GameObject's
	/// components, and stats not listed are ignored.
	/// </summary>
	public virtual void AddBoost(BoostObject boost){
		if(boost.Stat=="Hp"){
			playerMaxHP += playerMaxHP * boost.Percent/100;
			playerHP = playerMaxHP;
		}else if(boost.Stat=="Mana"){
			gameObject.SendMessage("AddBoostMana",boost.Percent);
		}else if(boost.Stat=="Atk"){
			unitDMG += unitDMG * boost.Percent/100;
		}else if(boost.Stat=="Def"){
			unitDEF += unitDEF * boost.Percent/100;
		}else if(boost.Stat=="Move"){
			unitMove += unitMove * boost.Percent/100;
			// The agent holds its own speed, so it must be updated along with unitMove.
			NavMeshAgent nav = gameObject.GetComponent(typeof(NavMeshAgent)) as NavMeshAgent;
			nav.speed = unitMove;
		}else if(boost.Stat=="CastSpeed"){
			gameObject.SendMessage("AddBoostCastSpeed",boost.Percent);
		}
	}
	
	
	/// <summary>
	/// Each slot picks a prefab tier from the last character of its item Id: a final '2' gives tier
	/// 3, and an empty slot ("null") gives tier 1. Body goes under the player, boots under the
	/// body, staff and accessory under tagged sockets.
	/// </summary>
	public virtual void SetupEquipment(){
		string body = DataManager.hero.Body;
		int level = 1;
		if(body!="null") level = body[body.Length-1] - '0' + 1;
		GameObject prefab = (GameObject) Resources.Load("Unit/Wizard Level "+level, typeof(GameObject));
		//--
		GameObject newObject = Instantiate(prefab) as GameObject;
		newObject.transform.parent = transform;
		newObject.transform.localPosition = new Vector3(0,-1,0);
		//---
		string foots = DataManager.hero.Foots;
		int foots_level = 1;
		if(foots!="null") foots_level = foots[foots.Length-1] - '0' + 1;
		prefab = (GameObject) Resources.Load("Unit/Wizard Boot "+foots_level, typeof(GameObject));
		//--
		GameObject prefab_2 = Instantiate(prefab) as GameObject;
		prefab_2.name = "Boots Model";
		prefab_2.transform.parent = newObject.transform;
		prefab_2.transform.localPosition = Vector3.zero;
		//--
		string staff = DataManager.hero.Staff;
		int staff_level = 1;
		if(staff!="null") staff_level = staff[staff.Length-1] - '0' + 1;
		prefab = (GameObject) Resources.Load("Unit/Wizard Staff "+staff_level, typeof(GameObject));
		//--
		prefab_2 = Instantiate(prefab) as GameObject;
		prefab_2.name = "Staff";
		// The socket is looked up by tag across the scene after the body model has been spawned.
		prefab_2.transform.parent = GameObject.FindGameObjectWithTag("Socket Staff").transform;
		// Setting parent keeps the world pose, so the prefab's local scale, rotation and position
		// are copied back to sit it correctly on the socket.
		prefab_2.transform.localScale = prefab.transform.localScale;
		prefab_2.transform.localRotation = prefab.transform.localRotation;
		prefab_2.transform.localPosition = prefab.transform.localPosition;
		//--
		string acc = DataManager.hero.Acc;
		int acc_level = 1;
		if(acc!="null") acc_level = acc[acc.Length-1] - '0' + 1;
		prefab = (GameObject) Resources.Load("Unit/Wizard Acc "+acc_level, typeof(GameObject));
		//--
		prefab_2 = Instantiate(prefab) as GameObject;
		prefab_2.name = "Acc";
		prefab_2.transform.parent = GameObject.FindGameObjectWithTag("Socket Acc").transform;
		prefab_2.transform.localScale = prefab.transform.localScale;
		prefab_2.transform.localRotation = prefab.transform.localRotation;
		prefab_2.transform.localPosition = prefab.transform.localPosition;
		//--

		newObject.transform.localRotation = Quaternion.identity;

		PlayerAnimationController.instance.modelOnUse = newObject;

		// The cutscene begins from here, so it starts only once Update has run SetupData.
		GameControl.instance.PlayCutScene();
	}
	
	//---
	public IEnumerator HPRegeneration(){
		// When HP is below max, it waits hpRegenRate seconds and then adds 1 HP unless the game is
		// paused at that moment; a rate of 0.4 gives 2.5 HP per second. Update starts it by name
		// so that UpdateHealth can stop it by name, and the loop also ends when the state leaves
		// PLAYSTATE.
		while(GameControl.state == GameControl.PLAYSTATE){
			if(!GameControl.isPaused
			   && playerHP < playerMaxHP){
				yield return new WaitForSeconds(hpRegenRate);
				if(!GameControl.isPaused)
					playerHP ++;
			}else yield return null;
		}

	}
	
	//---
	
	public virtual void ProgessBarUpdate() {
		// The straight-line distance is replaced by the remaining path length: with levelDistance
		// 100 and 30 left, progress is 0.7, and a detour longer than the start clamps to 0.
		float distance = Vector3.Distance(transform.position,baseEnemy.transform.position);
		NavMeshPath path = new NavMeshPath();
		NavMesh.CalculatePath(transform.position,baseEnemy.transform.position,NavMesh.AllAreas,path);
		float hold_distance = 0;
		Vector3 hold_point = path.corners[0];
		for(int i = 1; i < path.corners.Length;++i){
			Vector3 math_point = path.corners[i];
			hold_distance += Vector3.Distance(hold_point,math_point);
			hold_point = math_point;
		}
		distance = hold_distance;
		progressPercent = (levelDistance - distance) / levelDistance;
		if(progressPercent<0) progressPercent = 0;
		else if(progressPercent>1) progressPercent = 1;
		if(showProgression) guiSlider.SetProgressValue(progressPercent);
	}
	
	//---
	
	public virtual void UpdateHealth(int amount){

		//----
		GameObject hitEffect = null;
		// An effect is spawned on every call, healing included, using normalHitEffect with
		// superHitEffect's rotation.
		hitEffect = Instantiate(ResourcesLoader.instance.normalHitEffect,transform.position,ResourcesLoader.instance.superHitEffect.transform.rotation ) as GameObject;
		hitEffect.transform.parent = transform;
		//----
		if(amount<0)
		{
			// DEF is a percentage cut: -50 damage at DEF 20 becomes -50 + 10 = -40, truncated
			// toward zero.
			amount = (int)(amount - (unitDEF/100)*amount);
			// The shield takes the whole hit and the method returns, so HP, the hit animation and
			// regeneration stay untouched; 30 armor hit for -50 ends at -20.
			if(armorHP>0){
				armorHP += amount;
				return;
			}
		}
		//----
		if(playerHP + amount <= playerMaxHP){
			playerHP += amount;
		}else playerHP = playerMaxHP;
		//----
		if(amount<0) PlayerAnimationController.instance.BeAttacked();
		// Any change through here, healing included, restarts the idle countdown; regeneration
		// adds HP directly, so it does not interrupt itself.
		if(onRegen){
			idleTimer = idleTimeBeforeRegen;
			onRegen = false;
			StopCoroutine("HPRegeneration");
			playerSpellController.StopRegenMana();
		}
		//----
	}
	
	/// <summary>
	/// Death order: animation, onDie, sensor off, effect, collider off, PrepareLosing, then Lose
	/// after 3 seconds.
	/// </summary>
	public virtual IEnumerator IsDie(){
		PlayerAnimationController.instance.OnDie(true);
		onDie = true;
		//----
		GameControl.instance.SetDanger(false);
		if(transform.Find("enemyList")!=null)
		transform.Find("enemyList").gameObject.SetActive(false);
		//-----------
		GameObject dieEffect = null;
		dieEffect = ResourcesLoader.instance.playerDieEffect;
		GameObject dieEffectObject = Instantiate(dieEffect,transform.position,dieEffect.transform.rotation) as GameObject;
		dieEffectObject.transform.parent = transform;

		//---
		(gameObject.GetComponent(typeof(CapsuleCollider)) as CapsuleCollider).enabled = false;
		GameControl.PrepareLosing();
		yield return new WaitForSeconds(3);
		GameControl.Lose();
	}

	public virtual IEnumerator Revive(){
		// Undoes IsDie, as PlayerTowerScript.Revive does for the castle.
		playerHP = playerMaxHP;
		onDie = false;
		PlayerAnimationController.instance.OnDie(false);
		(gameObject.GetComponent(typeof(CapsuleCollider)) as CapsuleCollider).enabled = true;
		transform.Find("enemyList").gameObject.SetActive(true);
		// The effect is destroyed after one second unless something already destroyed it.
		GameObject reviveObj = Instantiate(reviveEffect,transform.position,Quaternion.identity) as GameObject;
		reviveObj.transform.parent = transform;
		yield return new WaitForSeconds(1);
		if(reviveObj!=null) Destroy(reviveObj);
	}

	
	/// <summary>
	/// Ticks every second until death with no set duration: max HP 300 at 5 percent deals
	/// round(-15) through UpdateHealth, so defense and armor apply to each tick.
	/// </summary>
	public virtual IEnumerator ActiveBurn(float burnDamage){
		onBurn = true;
		GameObject burnEffect = null;
		while(!onDie){
			UpdateHealth(Mathf.RoundToInt(-(playerMaxHP * (burnDamage/100))));
			if(burnEffect == null) burnEffect = ResourcesLoader.instance.burnEffect;
			GameObject burnEffectObject = Instantiate(burnEffect,transform.position,burnEffect.transform.rotation) as GameObject;
			burnEffectObject.transform.parent = transform;
			yield return new WaitForSeconds(1);
		}
		onBurn = false;
	}
	
	public virtual IEnumerator ActiveSlow(float slowRate){
		onSlow = true;
		GameObject slowEffect = null;
		NavMeshAgent nav = gameObject.GetComponent(typeof(NavMeshAgent)) as NavMeshAgent;
		float preUnitMove = unitMove;
		
		while(!onDie && GameControl.state != GameControl.LOSESTATE){
			// Speed is recomputed each second from the value captured at the start: move 5 with
			// slowRate 30 gives 3.5.
			nav.speed = (preUnitMove * ((100-slowRate)/100));
			if(slowEffect == null) slowEffect = ResourcesLoader.instance.slowEffect;
			GameObject slowEffectObject = Instantiate(slowEffect,transform.position,slowEffect.transform.rotation) as GameObject;
			slowEffectObject.transform.parent = transform;
			yield return new WaitForSeconds(1);
		}
		onSlow = false;
		// Restoring the captured speed discards any Move boost applied while the slow ran.
		unitMove = preUnitMove;
		nav.speed = preUnitMove;
	}
	
	/// <summary>
	/// Runs for freezeTime seconds, counted in frame time, zeroing any Rigidbody velocity each
	/// frame; the spawned effect object is not destroyed here.
	/// </summary>
	public virtual IEnumerator ActiveFreeze(float freezeTime){

		onFreeze = true;
		GameObject freezeEffect = null;
		float freezeTimer = 0;
		if(freezeEffect == null) freezeEffect = ResourcesLoader.instance.freezeEffect;
		GameObject freezeEffectObject = Instantiate(freezeEffect,transform.position,freezeEffect.transform.rotation) as GameObject;
		freezeEffectObject.transform.parent = transform;
		while(!onDie && freezeTimer < freezeTime){
			onFreeze = true;
			freezeTimer += Time.deltaTime;
			if(GetComponent<Rigidbody>() != null)
				GetComponent<Rigidbody>().velocity = Vector3.zero;
			yield return null;
		}

		onFreeze = false;
	}
	/// <summary>
	/// True during either a freeze or a paralyze.
	/// </summary>
	public virtual bool GetOnFreeze(){
		return onFreeze;
	}
	
	
	/// <summary>
	/// Works like ActiveFreeze with a different effect, and sharing onFreeze keeps either from
	/// starting while the other runs.
	/// </summary>
	public virtual IEnumerator ActiveParalyze(float paralyzeTime){
		onFreeze = true;

		GameObject paralyzeEffect = null;
		float paralyzeTimer = 0;
		if(paralyzeEffect == null) paralyzeEffect = ResourcesLoader.instance.paralyzeEffect;
		GameObject paralyzeEffectObject = Instantiate(paralyzeEffect,transform.position,paralyzeEffect.transform.rotation) as GameObject;
		paralyzeEffectObject.transform.parent = transform;

		while(!onDie && paralyzeTimer < paralyzeTime){
			paralyzeTimer += Time.deltaTime;
			onFreeze = true;
			if(GetComponent<Rigidbody>() != null)
				GetComponent<Rigidbody>().velocity = Vector3.zero;
			yield return null;
		}
		
		onFreeze = false;
	}
	
	/// <summary>
	/// sideEffectPercent depends on the kind: a percentage of max HP for Armor (20 percent of 300
	/// gives 60) and Burn, a speed cut for Slow, and seconds for Freeze and Paralyze.
	/// </summary>
	public virtual void ActiveSideEffect(string sideEffect,float sideEffectPercent,float sideEffectChance){
		if(!onDie){
			// Random.Range with ints returns 0..99, so a chance of 100 or more always triggers and
			// a chance of 0 never does.
			float rate = Random.Range(0,100);
			if(rate < sideEffectChance){
				if(sideEffect == "Armor"){
					// New armor is granted only once the previous shield is used up.
					if(armorHP <= 0){
						armorHP = (int)(playerMaxHP * (sideEffectPercent/100));
					}
				}else if(sideEffect == "Burn"){
					if(!onBurn)
						StartCoroutine(ActiveBurn(sideEffectPercent));
				}else if(sideEffect == "Slow"){
					if(!onSlow)
						StartCoroutine(ActiveSlow(sideEffectPercent));
				}else if(sideEffect == "Freeze"){
					
					if(!onFreeze) 
						StartCoroutine(ActiveFreeze(sideEffectPercent));
				}else if(sideEffect == "Paralyze"){
					if(!onFreeze) 
						StartCoroutine(ActiveParalyze(sideEffectPercent));
				}
			}
		}
	}
	
		
	public void Main(){}
}
