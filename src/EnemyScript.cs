/*
 * Drives one enemy unit, either a walking unit or a stationary tower, from spawn through combat to
 * death and return to its pool. Awake builds the health bar and progress slider, Start aims the
 * NavMeshAgent at the "BasePlayer" object, and each Update moves the unit, redraws the bar and
 * slider, starts death when HP reaches zero, and pauses or resumes movement. Other code changes
 * the unit through UpdateHealth, Target and ActiveSideEffect. IsDie hands off to Anim_DieAndGone,
 * which puts walking units back in the pool list that ActiveThisUnit stored. Revive may step in
 * while IsDie is waiting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class EnemyScript : MonoBehaviour {
	
	//NEW PHYSIC SYSTEM
		public bool showHealthBar = true;
		public bool showProgression = true;
		public bool useAdditionalPhysics = true;
		GameObject basePlayer;
		Vector3 lastFramePosition;
	
	//END OF NEW PHYSIC SYSTEM
	
	public GameObject modelOnUse;
	
	public int unitID = 3;
	/// <summary>
	/// Element class from 1 to 4, used by the damage cycle in UpdateHealth; Start forces towers to
	/// 4.
	/// </summary>
	public int unitType = 1;
	public string unitTowerID = "EU101_1";
	
	//STATUS
	public int enemyMaxHP = 100;
	public int enemyHP = 100;
	public int unitDMG = 25;
	public float unitASPD = 3;
	public int unitDEF;
	public int unitMOVE = 50;
	public float atkRange = 3;
	public float currentSpeed;
	public int lastHp;
	public bool isTower;
	public bool rang;
	public bool isMage;
	public bool goBase;
	public bool explosionAttack;
	public bool radiantAttack;
	
	//Animation
	public AnimationClip animIdle;
	public AnimationClip animMove;
	public AnimationClip animAttack;
	public AnimationClip animDie;
	
	/// <summary>
	/// When a unit with this set finishes sinking in Anim_DieAndGone, GameControl.Winner is called.
	/// </summary>
	public bool isMainEnemy = false;
	public bool canAttack = true;
	
	public Vector3 offsetUp = new Vector3(0, 1, 0);
	private GameObject uiHPObj;
	private GameObject uiHPForeground;
	private Vector3 nextPos;
	
	public bool needShowDebug;
	private GameObject lastTarget;
	
	/// <summary>
	/// Guards Paused and UnPaused so each one acts only once per change of state.
	/// </summary>
	private bool isPaused;
	
	//ProgessBar
	private GameObject levelProgessPanel;
	private GameObject levelProgessBar;
	private GameObject levelProgessSlider;
	private GUISlider guiSlider;
	private float progessBarLength;
	private float levelDistance;
	private float defaultProgessSliderPosition;
	
	[HideInInspector]
	public NavMeshAgent myNavMeshAgent;
	private bool onAttackRange = false;
	
	//New Block
	private GameObject baseEnemy;
	/// <summary>
	/// Zero means no sidestep direction has been chosen yet; OnCollisionStay sets it to right or
	/// left and swaps it once changeSideTimer passes timeBeforeChangeSide.
	/// </summary>
	private Vector3 sideDirection = Vector3.zero;
	private float sideDirectionPower = 1;
	private float timeBeforeChangeSide = 2;
	private float changeSideTimer;
	private bool setupData = false;

	[HideInInspector]
	public bool onDie = false;
	private Vector3 startPosition;
	/// <summary>
	/// Pool that ActiveThisUnit hands in; Anim_DieAndGone adds the object back to it.
	/// </summary>
	List<GameObject> thisObjectPoolList;
	/// <summary>
	/// Shield points set by the "Armor" side effect; while positive they take all incoming damage
	/// in place of enemyHP.
	/// </summary>
	private int armorHP;
	/// <summary>
	/// Set by Revive so that an IsDie still waiting on its death animation skips the sink and
	/// deactivation.
	/// </summary>
	private bool onRevive = false;
	
	private bool onBurn = false;
	private bool onSlow = false;
	private bool onFreeze = false;

	/// <summary>
	/// Lets SetupProgressBarForBoss run before the slider exists; ProgessBarSetup applies the boss
	/// look once it has built the slider.
	/// </summary>
	private bool needChangeProgressForBoss = false;
	
  /// <summary>
  /// In BattleField scenes the health bar is hidden while the field is in edit mode. The bar is
  /// created at half scale. Walking units keep it inactive until ActiveThisUnit turns it on, while
  /// towers scale it back to full size and show it at once.
  /// </summary>
  public virtual void Awake (){
		myNavMeshAgent = this.gameObject.GetComponent(typeof(NavMeshAgent)) as NavMeshAgent;
		if(modelOnUse != null){
			modelOnUse.GetComponent<Animation>().Play(animIdle.name);
		}
		
		if(Application.loadedLevelName.Contains("BattleField")){
			if(BattleFieldController.state == BattleFieldController.EditFieldMode)
				showHealthBar = false;
			else
				showHealthBar = true;
		}
		
		if(showHealthBar){
			uiHPObj = NGUITools.AddChild(GameObject.Find("Panel(HP)"), GameControl.HPUI_2);
			uiHPForeground = uiHPObj.transform.FindChild("Foreground").gameObject;
			uiHPObj.transform.localScale /= 2;
			if(!isTower)
				uiHPObj.gameObject.SetActive(false);
			else
				uiHPObj.transform.localScale *= 2;
		}
		
		if(!isTower && showProgression){
			// One slider prefab per unitID, so unitID must be a valid index into
			// GameControl.progessSliderUI.
			levelProgessSlider = Object.Instantiate(GameControl.progessSliderUI[unitID]) as GameObject;
			ProgessBarSetup();
		}
  }
	
  /// <summary>
  /// Awake runs before this, so this "BasePlayer" lookup replaces the castle object that
  /// ProgessBarSetup stored in basePlayer.
  /// </summary>
  public virtual void Start (){
		lastFramePosition = transform.position;
		basePlayer = GameObject.FindGameObjectWithTag("BasePlayer");
		if(!isTower){
		    myNavMeshAgent.destination = basePlayer.transform.position; // มันคือการแจ้งเป้าหมายของ Agent ว่าให้มันเดินมาหาเราล่ะ
		}
		//Set game base player tag for enemy's sensor
		if(this.transform.childCount > 0 && this.transform.GetChild(0).GetComponent(typeof(EnemySensorTarget)))
			(this.transform.GetChild(0).GetComponent(typeof(EnemySensorTarget)) as EnemySensorTarget).basePlayer = basePlayer; //ใส่ game object base ให้ สายตา (sensor) ของ อีเนมี่มันรู้ว่า base เราอยู่ตรงไหน 
		
		if(isTower)
			unitType = 4;
  }
	
	/// <summary>
	/// Gets the full level length by summing the straight segments between the corners of the
	/// NavMesh path from the player castle to the enemy castle. ProgessBarUpdate later divides the
	/// remaining distance by this length. The slider is parked far off screen and stays inactive
	/// until ActiveThisUnit enables it.
	/// </summary>
	public virtual void ProgessBarSetup(){
		
		//คำนวณระยะทางทั้งหมดจาก ฝั่งเรา - ฝั่งตรงข้าม เอาไว้ทำ progress bar
		basePlayer = GameObject.FindGameObjectWithTag("CastlePlayer");
		baseEnemy = GameObject.FindGameObjectWithTag("CastleEnemy");
		NavMeshPath path = new NavMeshPath();
		NavMesh.CalculatePath(basePlayer.transform.position, baseEnemy.transform.position, -1, path);
		float length = 0 ;
		Vector3 prevpoint = path.corners[0];
		for(int i = 1 ; i < path.corners.Length ; i++ ) {
			 Vector3 currpoint = path.corners[i];
			 length += Vector3.Distance( prevpoint, currpoint );
			 prevpoint = currpoint ;
		}
		levelDistance = length;
		
		levelProgessPanel = GameObject.FindGameObjectWithTag("LevelProgessPanel");
		guiSlider = levelProgessSlider.GetComponent(typeof(GUISlider)) as GUISlider;
		
		levelProgessSlider.transform.parent = levelProgessPanel.transform;
		levelProgessSlider.transform.position = new Vector3(-10000f, levelProgessSlider.transform.position.y, levelProgessSlider.transform.position.z);
		levelProgessSlider.gameObject.SetActive(false);
		
		if(needChangeProgressForBoss)
			SetupProgressBarForBoss();
		
	}
	
	
	
	/// <summary>
	/// May be called before or after the slider exists; the flag covers the first case.
	/// </summary>
	public virtual void SetupProgressBarForBoss(){
		
		if(!levelProgessSlider)
			needChangeProgressForBoss = true;
		else{
			levelProgessSlider.transform.GetChild(0).GetComponent<GUITexture>().texture = Resources.Load("UI/BossSpot") as Texture;
			Vector3 bossSpotPosition = levelProgessSlider.transform.GetChild(0).localPosition;
			bossSpotPosition.z = 10;
			levelProgessSlider.transform.GetChild(0).localPosition = bossSpotPosition;
			levelProgessSlider.name = "BossSpot";
		}
	}
	
	/// <summary>
	/// Looks up the config row whose Id equals unitTowerID and copies its stats. If no row matches,
	/// the inspector values stay; if several match, the last one wins. Type 1 means melee and any
	/// other type means ranged. The sensor sphere radius is atkRange / 1.5, so a range of 3 gives a
	/// radius of 2.
	/// </summary>
	public virtual void SetupData(){
		foreach(Enemy e in DataManager.enemyConfig.enemyList){
			if(unitTowerID == e.Id){
				if(e.Type == 1)
					rang = false;
				else
					rang = true;
					
				unitDMG = e.Atk;
				unitASPD = e.Aspd;
				enemyMaxHP = e.Hp;
				enemyHP = e.Hp;
				unitDEF = e.Def;
				unitMOVE = e.Move;
				atkRange = e.AtkRange;
				if(atkRange > 0){
					(this.transform.FindChild("enemyList").GetComponent(typeof(SphereCollider)) as SphereCollider).radius = atkRange/1.5f;
				}
			}
		}
	}
	
  /// <summary>
  /// Towers load their stats here, only once and only after GameControl reports that data has
  /// loaded.
  /// </summary>
  public virtual void Update (){
		bool onFreezeNotStop = true;
		//After load data (tower)
		if(isTower && GameControl.loadDataComplete && !setupData){
			setupData = true;
			SetupData();
		}
		
		if(!onDie){
			if(!isTower)
	    		this.Move();
			
			// IsDie sets onDie before its first yield, so this branch starts it only once.
			if(enemyHP <= 0){
				StartCoroutine(IsDie());
			}
			
			// The bar is redrawn only when HP has changed. The width is HP over max HP, so 50 of
			// 100 gives an x scale of 0.5.
			if(lastHp != enemyHP){
				lastHp = enemyHP;
				if(showHealthBar)
					uiHPForeground.transform.localScale = new Vector3(((float)enemyHP + (float)0)/((float)enemyMaxHP),uiHPForeground.transform.localScale.y,uiHPForeground.transform.localScale.z);
			}
			
			if(!isTower && showProgression)
				ProgessBarUpdate();
			
		}
		
		
		// Passing true here makes the comparison test whether stopEnemiesMove is set. A global
		// pause, this unit's freeze or paralyze, or a global stop each halt the unit and its
		// animation.
		if(GameControl.isPaused || onFreeze || GameControl.stopEnemiesMove == onFreezeNotStop){
			if(this.GetComponent<Rigidbody>() != null)
				this.GetComponent<Rigidbody>().velocity = Vector3.zero;
			Paused();
		}
			
		else
			UnPaused();
		
  }
	
	/// <summary>
	/// Progress is the share of the level already covered: with a level length of 100 and 25 left
	/// along the path, the slider gets (100 - 25) / 100 = 0.75.
	/// </summary>
	public virtual void ProgessBarUpdate(){		
		
		var distance = Vector3.Distance(transform.position, baseEnemy.transform.position);
		
		// The path is recomputed every frame for each enemy. Without a path (off the NavMesh)
		// the slider keeps its last value.
		NavMeshPath path = new NavMeshPath();
		NavMesh.CalculatePath(transform.position, baseEnemy.transform.position, -1, path);
		if(path.corners.Length == 0)
			return;
		float length = 0 ;
		Vector3 prevpoint = path.corners[0];
		for(int i = 1 ; i < path.corners.Length ; i++ ) {
			 Vector3 currpoint = path.corners[i];
			 length += Vector3.Distance( prevpoint, currpoint );
			 prevpoint = currpoint ;
		}
		distance = length;
		
		var newlength =  (((levelDistance - distance)/levelDistance)*progessBarLength);
		
		// The slider gets this unclamped ratio, not the length clamped below.
		var newx =  (((levelDistance - distance)/levelDistance));
			
		if(newlength < 0)
			newlength = 0;
		else if(newlength > progessBarLength)
			newlength = progessBarLength;
		
		if(showProgression)
			guiSlider.SetProgressValue(newx);
		
	}
	
	/// <summary>
	/// Returns the NavMesh path length between two points. Towers always get 0, as does a pair with
	/// no path. OnCollisionStay uses this to tell which of two colliding enemies is closer to the
	/// base.
	/// </summary>
	public virtual float GetDistance(Vector3 fromPosition,Vector3 toPosition){
		var distance = 0f;
		if(!isTower){
			NavMeshPath path = new NavMeshPath();
			NavMesh.CalculatePath(fromPosition, toPosition, -1, path);
			if(path.corners.Length > 0){
				Vector3 prevpoint = path.corners[0];
				for(int i = 1 ; i < path.corners.Length ; i++ ) {
					 Vector3 currpoint = path.corners[i];
					 distance += Vector3.Distance( prevpoint, currpoint );
					 prevpoint = currpoint ;
				}
			}
		}
		
		return distance;
	}
	
	/// <summary>
	/// Runs after Update, so the health bar follows the unit's position for this frame.
	/// </summary>
	public virtual void LateUpdate(){
		if(!onDie){
			if(showHealthBar && uiHPObj){
				Vector3 screenPos = Camera.main.WorldToScreenPoint(this.transform.position + offsetUp);
				// Screen pixels are turned into panel units for a 640-high layout: with a screen
				// height of 1280 and a scale of 1, gui_h is 2, so a screen point of (400, 600)
				// becomes (200, 300).
				var gui_h = Screen.height * uiHPObj.transform.parent.parent.localScale.y/640;
				screenPos.x = (screenPos.x) / gui_h;
				screenPos.y = (screenPos.y) / gui_h;
				screenPos.z = 0;
				uiHPObj.transform.localPosition = screenPos;
			}
			
			// The agent may turn the model only while the move animation plays, so an attacking or
			// idle unit keeps its facing.
			if(modelOnUse != null){
				if(modelOnUse.GetComponent<Animation>().IsPlaying(animMove.name))
					myNavMeshAgent.updateRotation = true;
				else
					myNavMeshAgent.updateRotation = false;
			}
		}
	}
	
	/// <summary>
	/// A negative amount is damage and a positive one heals. An attacker whose type beats this unit
	/// in the cycle 2&gt;1, 3&gt;2, 4&gt;3, 1&gt;4 deals 1.5 times as much, rounded, plus the
	/// stronger hit effect. Type 0, which burn uses, never gets the bonus.
	/// </summary>
	public virtual void UpdateHealth(int amount,int attackerType){
		
		var typeAtk = false;
		//to weak
		if((unitType == 1 && attackerType == 2)){
			amount = Mathf.RoundToInt(amount * 1.5f);
			typeAtk = true;
		}else if(unitType == 2 && attackerType == 3){
			amount = Mathf.RoundToInt(amount * 1.5f);
			typeAtk = true;
		}else if(unitType == 3 && attackerType == 4){
			amount = Mathf.RoundToInt(amount * 1.5f);
			typeAtk = true;
		}else if(unitType == 4 && attackerType == 1){
			amount = Mathf.RoundToInt(amount * 1.5f);
			typeAtk = true;
		}
		
		GameObject hitEffectObject = null;
		if(!typeAtk)
			hitEffectObject = Instantiate(ResourcesLoader.instance.normalHitEffect,this.transform.position,ResourcesLoader.instance.normalHitEffect.transform.rotation) as GameObject;
		else
			hitEffectObject = Instantiate(ResourcesLoader.instance.superHitEffect,this.transform.position,ResourcesLoader.instance.superHitEffect.transform.rotation) as GameObject;
		
		// Tower hit effects are lifted and pushed forward so they show on the structure and not at
		// its base.
		if(isTower)
			hitEffectObject.transform.position = hitEffectObject.transform.position + (Vector3.up + this.transform.forward);
		hitEffectObject.transform.parent = this.transform;
		
		//Decrease health
		if(amount < 0){
			// Defense cuts damage by unitDEF percent: -38 with a defense of 20 becomes -38 + 7.6 =
			// -30.4, which rounds to -30. While armor remains, armor absorbs that amount and HP is
			// untouched.
			amount = Mathf.RoundToInt(amount - ((unitDEF/100f) * amount));
			if(armorHP > 0){
				armorHP += amount;
				return;
			}
		}
			
		// Healing is capped at enemyMaxHP. Damage has no lower bound, so HP can go below zero.
		if(enemyHP + amount <= enemyMaxHP)
	    	 enemyHP += amount;
	   	else
	   	 	enemyHP = enemyMaxHP;
		
	}
	
	//When enemy die
  public virtual IEnumerator IsDie (){
		// Death runs in this order: disable collisions and the sensor, count the kill, show
		// effects, play the death animation, then after a wait sink and pool the unit unless a
		// revive came in during the wait.
		onDie = true;
		//Fix Error of collider when lower -100 y
		if((this.gameObject.GetComponent(typeof(CapsuleCollider)) as CapsuleCollider) != null)
			(this.gameObject.GetComponent(typeof(CapsuleCollider)) as CapsuleCollider).isTrigger = true;
		if(this.transform.Find("enemyList") != null)
			(this.transform.Find("enemyList")).gameObject.SetActive(false);
		if(this.transform.Find("Fortress Model") != null)
			(this.transform.Find("Fortress Model")).gameObject.GetComponent<Collider>().enabled = false;
		
		//Add count enemy in battle field
		if(unitTowerID.Contains("EU500"))
			MissionController.AddBossCount();
		else if(isTower)
			MissionController.AddTowerCount();
		else{
			// The on-screen counter that is reduced depends on which spawner the scene uses,
			// chosen by scene name.
			MissionController.AddOrcCount();
			
			if(Application.loadedLevelName.Contains("BattleField"))
				BattleFieldSpawnEnemy.RemoveCntCurrentEnemyInScreen();
			else
				UnitEnemySpawn.RemoveCntCurrentEnemyInScreen();
		}
		
		if(!isTower){
			if(showProgression){
				//Set level progess slider out of panel
				levelProgessSlider.transform.position = new Vector3(-10000f, levelProgessSlider.transform.position.y, levelProgessSlider.transform.position.z);
				levelProgessSlider.gameObject.SetActive(false);
			}
			
			GameObject dieEffect = ResourcesLoader.instance.enemyDieEffect;
			GameObject dieEffectObject = Instantiate(dieEffect, this.transform.position, dieEffect.transform.rotation) as GameObject;
			dieEffectObject.transform.parent = this.transform;
			
			myNavMeshAgent.Stop();
			this.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
			
			//Ramdom Drop
			GameControl.instance.RandomItem(this.transform.position);
		}
		else{
			SoundController.PlaySoundEffect(SoundType.StructureDestroy,gameObject.transform.position);
			GameObject destroyEffect = ResourcesLoader.instance.enemyTowerDestroyEffect;
			Instantiate(destroyEffect, this.transform.position, destroyEffect.transform.rotation);
		}
			
		if(showHealthBar)
			uiHPObj.gameObject.SetActive(false);
		
		if(modelOnUse != null){
			
			modelOnUse.GetComponent<Animation>().CrossFade(animDie.name);
			// The extra 5 seconds leaves the body on the ground after the animation ends. This is
			// the window in which Revive can cancel the sink.
			yield return new WaitForSeconds(animDie.length + 5);
		}
		
		// Without a model there is no wait, so a unit without a model sinks at once.
		if(!onRevive){
			//Fix Error of collider when lower -100 y
			if((this.gameObject.GetComponent(typeof(CapsuleCollider)) as CapsuleCollider) != null)
				(this.gameObject.GetComponent(typeof(CapsuleCollider)) as CapsuleCollider).enabled = false;
			
			if(!isTower)
				StartCoroutine(Anim_DieAndGone(1));
			else{
				this.GetComponent<Collider>().enabled = false;
				StartCoroutine(Anim_DieAndGone(3));
			}
		}
		else
			onRevive = false;
		
  }
	
	//AnimationTime second Example 1.4f
	public virtual IEnumerator Anim_DieAndGone(float animationTime){
		// Lowers the body over animationTime seconds: 2 units down, or 7 for a tower with goBase
		// unset. With animationTime 1 the rate is 1, so at 60 frames per second each frame adds
		// about 0.017 to the progress. The object is then moved far away, pooled if it is not a
		// tower, and deactivated.
		var startPosition = this.transform.position;
		var endPosition = this.transform.position - (this.transform.up * 2);
		if(isTower && !goBase)
			endPosition -= (this.transform.up * 5);
		
		var durationPercent = 0f;
		var animationRate  = 1f / animationTime;
		
		while(durationPercent < 1){
			durationPercent += (Time.deltaTime * animationRate);
			if(durationPercent > 1)
				durationPercent = 1;
			
			this.transform.position = Vector3.Lerp(startPosition,endPosition, durationPercent);
			yield return null;
		}
		
		this.gameObject.transform.position = new Vector3(1000, startPosition.y, 1000);
		
		if(!isTower)
			if(thisObjectPoolList != null)
				thisObjectPoolList.Add(this.gameObject);
		
		
		this.gameObject.SetActive(false);
		if(isMainEnemy)
			GameControl.Winner();
	}
	
	/// <summary>
	/// Resets a pooled unit for reuse. Full HP, no attack range and onDie false restart the Update
	/// logic. The agent speed is unitMOVE / 100 * 6, so 50 gives 3. The agent's path is cleared and
	/// it is sent to "BasePlayer". The sensor is reset, and the health bar and slider are shown
	/// again.
	/// </summary>
	public virtual void ActiveThisUnit(List<GameObject> poolList){
		
		//Hp init
		enemyHP = enemyMaxHP;
		
		lastFramePosition = transform.position;
		onAttackRange = false;
		
		thisObjectPoolList = poolList;
		onDie = false;
		startPosition = this.transform.position;
		
		// This also clears any slow, because ActiveSlow ends once the unit dies.
		myNavMeshAgent.speed = ((float)unitMOVE/(float)100) * 6;
		
		//Fix Error of collider when lower -100 y
		var capsuleCollider = this.gameObject.GetComponent(typeof(CapsuleCollider)) as CapsuleCollider;
		if(capsuleCollider != null){
			capsuleCollider.enabled = true;
			capsuleCollider.isTrigger = false;
		}
		
		//Reset enemy list
		if(this.transform.Find("enemyList") != null)
			(this.transform.Find("enemyList")).gameObject.SetActive(true);
		
		if(!isTower){
			myNavMeshAgent.ResetPath();
			basePlayer = GameObject.FindGameObjectWithTag("BasePlayer");
			myNavMeshAgent.destination = basePlayer.transform.position;
			myNavMeshAgent.Resume();
		}
		
		((EnemySensorTarget)(this.transform.Find("enemyList").GetComponent(typeof(EnemySensorTarget)))).basePlayer = baseEnemy; 
		((EnemySensorTarget)(this.transform.Find("enemyList").GetComponent(typeof(EnemySensorTarget)))).SetToDefault();
		if(!isTower)
			myNavMeshAgent.destination = basePlayer.transform.position;
		
		//Get the main base for reset base in sensor
		//Set game base player tag for enemy's sensor
		if(this.transform.childCount > 0 && this.transform.GetChild(0).GetComponent(typeof(EnemySensorTarget)))
			(this.transform.GetChild(0).GetComponent(typeof(EnemySensorTarget)) as EnemySensorTarget).basePlayer = basePlayer; 
		
		if(showHealthBar){		
			Vector3 screenPos = Camera.main.WorldToScreenPoint(this.transform.position + offsetUp);
			var gui_h = Screen.height * uiHPObj.transform.parent.parent.localScale.y/640;
			screenPos.x = (screenPos.x) / gui_h;
			screenPos.y = (screenPos.y) / gui_h;
			screenPos.z = 0;
			
			uiHPObj.gameObject.SetActive(true);
		}
		
		if(showProgression)
			levelProgessSlider.gameObject.SetActive(true);
	}
	
  /// <summary>
  /// Melee and ranged units behave the same here. Within atkRange the agent stops at its own
  /// position, a running model goes back to idle, and onAttackRange is set. Farther away the unit
  /// chases the target. A null target stops it where it stands. Only ActiveThisUnit and Revive set
  /// onAttackRange back to false, and towers are always in range.
  /// </summary>
  public virtual void Target ( GameObject newtarget  ){
	
	if(!isTower){
		if(newtarget != null){
		    if(!rang && Vector3.Distance(transform.position, newtarget.transform.position) <= atkRange){
			    	myNavMeshAgent.destination = transform.position ;
					if(modelOnUse != null && modelOnUse.GetComponent<Animation>().IsPlaying("Run")){
						modelOnUse.GetComponent<Animation>().CrossFade(animIdle.name);
					}
				onAttackRange = true;
			}
			else if(rang && Vector3.Distance(transform.position, newtarget.transform.position) <= atkRange){
					myNavMeshAgent.destination = transform.position ;
					if(modelOnUse != null && modelOnUse.GetComponent<Animation>().IsPlaying("Run")){
						modelOnUse.GetComponent<Animation>().CrossFade(animIdle.name);
					}
					
				onAttackRange = true;
			}
			else{
		    	myNavMeshAgent.Resume();
		     	myNavMeshAgent.destination = newtarget.transform.position ;
				if(modelOnUse != null)
		    		modelOnUse.GetComponent<Animation>().Play(animMove.name);
			}
		}
		else if(newtarget == null && myNavMeshAgent != null)
			myNavMeshAgent.destination = transform.position;
	}
	else
		onAttackRange = true;
  }
	
  /// <summary>
  /// Speed is this frame's movement divided by the frame time. A unit that moves but crawls, for
  /// example 0.002 units in 0.016 s, which is 0.125 per second, is given a null target so it stops.
  /// A unit that has not moved at all is left as it is.
  /// </summary>
  public virtual void Move (){
	
    Vector3 currentPosition = transform.position;
    // ระยะทางที่เวคเตอร์เดินไปนะ
    float deltaDistance = Vector3.Distance(lastFramePosition, currentPosition);
     // เก็บตำแหน่งไว้ใน frameก่อน
    lastFramePosition = currentPosition;
     // คำนวนความเร็ววัตุว่าเป็นเท่าไหร่
    currentSpeed = Mathf.Abs(deltaDistance) / Time.deltaTime;
    // เช็คว่าความเร็ววัตถุ ต่ำกว่าหรือเท่ากับ0.2ไหม
    if (currentSpeed <= 0.2f) {
      if (currentSpeed != 0) {
        Target ( (GameObject) null );
      }

    }

  }
	
  public virtual void Jump (){
    // The jump sets the upward speed and keeps the current horizontal velocity.
    this.GetComponent<Rigidbody>().velocity = new Vector3(this.GetComponent<Rigidbody>().velocity.x, 10, this.GetComponent<Rigidbody>().velocity.z);
  }
	
  public virtual bool OnAttackRange (){
    return onAttackRange;
  }
	
  /// <summary>
  /// Towers have no movement to stop, so only their animation is frozen.
  /// </summary>
  public virtual void Paused (){
    if(!isPaused) {
		if(!isTower)
			myNavMeshAgent.Stop();
		if(modelOnUse != null)
			modelOnUse.GetComponent<Animation>().enabled = false;
		isPaused = true;
	}
  }

  public virtual void UnPaused (){
    if(isPaused) {
		// A dead unit stays stopped even when the game resumes.
		if(!isTower && !onDie)
			myNavMeshAgent.Resume();
		if(modelOnUse != null)
			modelOnUse.GetComponent<Animation>().enabled = true;
		isPaused = false;
	}
  }
	
	//Additional Physic
	public virtual void OnCollisionStay(Collision collide) {
		// When two enemies push against each other, only the one farther from the base by path
		// sidesteps. It stops its agent and slides right or left at the agent's speed, starting on
		// a random side. It switches sides after more than 2 seconds of contact in total, and
		// holds still while it is in attack range. OnCollisionExit resumes the agent.
		if(useAdditionalPhysics){
			if(!onDie && collide.gameObject.tag == "Enemy" && (this.gameObject.GetComponent(typeof(NavMeshAgent)) as NavMeshAgent) != null && (this.gameObject.GetComponent(typeof(NavMeshAgent)) as NavMeshAgent).enabled){
				
				var distance = GetDistance(this.transform.position, basePlayer.transform.position);
				var distance2 = GetDistance(collide.gameObject.transform.position, basePlayer.transform.position);
					if(distance > distance2){
						(this.gameObject.GetComponent(typeof(NavMeshAgent)) as NavMeshAgent).Stop();
						
						if(sideDirection == Vector3.zero){
							var rand = Random.Range(0, 2);
							if(rand == 0)
								sideDirection = Vector3.right;
							else
								sideDirection = -Vector3.right;
						}else if(sideDirection == Vector3.right && changeSideTimer > timeBeforeChangeSide){
							sideDirection = -Vector3.right;
							this.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
							changeSideTimer = 0;
						}else if(sideDirection == -Vector3.right && changeSideTimer > timeBeforeChangeSide){
							sideDirection = Vector3.right;
							this.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
							changeSideTimer = 0;
						}
							
						changeSideTimer += Time.deltaTime;
						
						if(!OnAttackRange()){
							if(sideDirection == Vector3.right)
								this.gameObject.GetComponent<Rigidbody>().velocity = this.transform.right * sideDirectionPower * (this.gameObject.GetComponent(typeof(NavMeshAgent)) as NavMeshAgent).speed;
							else
								this.gameObject.GetComponent<Rigidbody>().velocity = -this.transform.right * sideDirectionPower * (this.gameObject.GetComponent(typeof(NavMeshAgent)) as NavMeshAgent).speed;
						}else{
							this.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
							changeSideTimer = 0;
						}
							
					}
				
			}
		}
	}
	
	public virtual void OnCollisionExit(Collision collide) {
		if(useAdditionalPhysics){
			if(!onDie && collide.gameObject.tag == "Enemy" && (this.gameObject.GetComponent(typeof(NavMeshAgent)) as NavMeshAgent) != null && (this.gameObject.GetComponent(typeof(NavMeshAgent)) as NavMeshAgent).enabled)
				(this.gameObject.GetComponent(typeof(NavMeshAgent)) as NavMeshAgent).Resume();
		}
	}
	
	/// <summary>
	/// Like ActiveThisUnit but keeps the pool list and sets onRevive, so the pending IsDie leaves
	/// the unit in play. The capsule collider only has its trigger turned off here, because IsDie
	/// disables it only after the wait that a revive cuts short.
	/// </summary>
	public virtual void Revive(){
		
		onRevive = true;
		
		//Hp init
		enemyHP = enemyMaxHP;
		
		lastFramePosition = transform.position;
		onAttackRange = false;
		
		onDie = false;
		startPosition = this.transform.position;
		
		myNavMeshAgent.speed = ((float)unitMOVE/(float)100) * 6;
		
		//Fix Error of collider when lower -100 y
		var capsuleCollider = this.gameObject.GetComponent(typeof(CapsuleCollider)) as CapsuleCollider;
		if(capsuleCollider != null){
			capsuleCollider.isTrigger = false;
		}
		
		//Reset enemy list
		if(this.transform.Find("enemyList") != null)
			(this.transform.Find("enemyList")).gameObject.SetActive(true);
		
		if(!isTower)
			myNavMeshAgent.Resume();
		basePlayer = GameObject.FindGameObjectWithTag("BasePlayer");
		myNavMeshAgent.destination = basePlayer.transform.position;
		
		((EnemySensorTarget)(this.transform.Find("enemyList").GetComponent(typeof(EnemySensorTarget)))).basePlayer = baseEnemy; 
		((EnemySensorTarget)(this.transform.Find("enemyList").GetComponent(typeof(EnemySensorTarget)))).SetToDefault();
		if(!isTower)
			myNavMeshAgent.destination = basePlayer.transform.position;
		
		//Get the main base for reset base in sensor
		//Set game base player tag for enemy's sensor
		if(this.transform.childCount > 0 && this.transform.GetChild(0).GetComponent(typeof(EnemySensorTarget)))
			(this.transform.GetChild(0).GetComponent(typeof(EnemySensorTarget)) as EnemySensorTarget).basePlayer = basePlayer; 
		
		
		if(showHealthBar){	
			Vector3 screenPos = Camera.main.WorldToScreenPoint(this.transform.position + offsetUp);
			var gui_h = Screen.height * uiHPObj.transform.parent.parent.localScale.y/640;
			screenPos.x = (screenPos.x) / gui_h;
			screenPos.y = (screenPos.y) / gui_h;
			screenPos.z = 0;
			
			uiHPObj.gameObject.SetActive(true);
		}
		
		if(showProgression)
			levelProgessSlider.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Each second deals burnDamage percent of max HP as typeless damage, so defense and armor
	/// still apply: 5 percent of 200 is -10 a tick. Burning lasts until death, and onBurn keeps a
	/// second burn from stacking.
	/// </summary>
	public virtual IEnumerator ActiveBurn(float burnDamage){
		onBurn = true;
		GameObject burnEffect = null;
		while(!onDie){
			UpdateHealth(Mathf.RoundToInt(-(enemyMaxHP * (burnDamage/100f))),0);
			if(burnEffect == null)
				burnEffect = ResourcesLoader.instance.burnEffect;
			GameObject burnEffectObject = Instantiate(burnEffect, this.transform.position, burnEffect.transform.rotation) as GameObject;
			burnEffectObject.transform.parent = this.transform;
			yield return new WaitForSeconds(1);
		}
		onBurn = false;
	}
	
	/// <summary>
	/// Sets the speed to the base speed times (100 - slowRate) / 100: unitMOVE 50 with a 30 percent
	/// slow gives 3 * 0.7 = 2.1. It is reapplied every second until death.
	/// </summary>
	public virtual IEnumerator ActiveSlow(float slowRate){
		onSlow = true;
		GameObject slowEffect = null;
		while(!onDie){
			myNavMeshAgent.speed = ((float)unitMOVE/(float)100) * (6 * ((100-slowRate)/100f));
			if(slowEffect == null)
				slowEffect = ResourcesLoader.instance.slowEffect;
			GameObject slowEffectObject = Instantiate(slowEffect, this.transform.position, slowEffect.transform.rotation) as GameObject;
			slowEffectObject.transform.parent = this.transform;
			yield return new WaitForSeconds(1);
		}
		onSlow = false;
	}
	
	/// <summary>
	/// freezeTime is in seconds. While onFreeze is set, Update pauses the unit, and this loop also
	/// zeroes its velocity each frame.
	/// </summary>
	public virtual IEnumerator ActiveFreeze(float freezeTime){
		onFreeze = true;
		GameObject freezeEffect = null;
		
		var freezeTimer = 0f;
		
		if(freezeEffect == null)
			freezeEffect = ResourcesLoader.instance.freezeEffect;
		GameObject freezeEffectObject = Instantiate(freezeEffect, this.transform.position, freezeEffect.transform.rotation) as GameObject;
		freezeEffectObject.transform.parent = this.transform;
		while(!onDie && freezeTimer < freezeTime){
			freezeTimer += Time.deltaTime;
			onFreeze = true;
			if(this.GetComponent<Rigidbody>() != null)
				this.GetComponent<Rigidbody>().velocity = Vector3.zero;
			yield return null;
		}
		onFreeze = false;
	}
	
	public virtual bool GetOnFreeze(){
		return onFreeze;
	}
	
	/// <summary>
	/// Works like ActiveFreeze with its own effect and shares the onFreeze flag, so a freeze and a
	/// paralyze never run together.
	/// </summary>
	public virtual IEnumerator ActiveParalyze(float paralyzeTime){
		onFreeze = true;
		GameObject paralyzeEffect = null;
		
		var paralyzeTimer = 0f;
		
		if(paralyzeEffect == null)
			paralyzeEffect = ResourcesLoader.instance.paralyzeEffect;
		GameObject paralyzeEffectObject = Instantiate(paralyzeEffect, this.transform.position, paralyzeEffect.transform.rotation) as GameObject;
		paralyzeEffectObject.transform.parent = this.transform;
		while(!onDie && paralyzeTimer < paralyzeTime){
			paralyzeTimer += Time.deltaTime;
			onFreeze = true;
			if(this.GetComponent<Rigidbody>() != null)
				this.GetComponent<Rigidbody>().velocity = Vector3.zero;
			yield return null;
		}
		onFreeze = false;
	}
	
	/// <summary>
	/// Applies a named effect with the given chance in percent. sideEffectPercent is the strength,
	/// or the duration in seconds for Freeze and Paralyze.
	/// </summary>
	public virtual void ActiveSideEffect(string sideEffect,float sideEffectPercent,float sideEffectChance){
		
		if(!onDie || sideEffect == "Rebirth"){
			// Range(0, 100) yields 0 to 99, so a chance of 0 never triggers.
			var rand = Random.Range(0, 100);
			if(rand < sideEffectChance){
				if(sideEffect == "Armor"){
					// New armor is granted only once the old armor is used up: 25 percent of 200
					// max HP gives 50 points.
					if(armorHP <= 0)
						armorHP = (int)(enemyMaxHP * (sideEffectPercent/100f));
				}else if(sideEffect == "Rebirth"){
					// Only a dead enemy is revived; the outer check lets Rebirth through for it.
					if(onDie)
						Revive();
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
}
