using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class PlayerTowerScript : MonoBehaviour {							// class : create function

	public bool showHealthBar = true; 										// boolean : uiHP

	public int unitType = 1; 												// integer : 1 is normal , 2 is fast , 3 is tank , 4 is magic

	public int towerMaxHP = 100;											// integer : towerMaxHP

	public int towerHP = 100;												// integer : towerHP
	public int unitDMG = 25;												// integer : unitDMG
	public int unitDEF = 25;												// integer : unitDEF
	public float unitASPD = 3;												// integer(float) : unitASPD

	private GameObject uiHPObj;												// object : uiHPObj
	private GameObject uiHPForeground;										// object : uiHPForeground

	private int lastHp;														// integer : lastHp

	public Vector3 offsetUp = new Vector3(0,1,0);							// vector3 : offsetUp

	private bool setupData;													// boolean : setupData
	[HideInInspector] public bool onDie = false;							// boolean : onDie

	private int armorHP = 0; 												// integer : armorHP

	private bool onBurn = false;											// boolean : onBurn

	private bool isStartIntruder = false;									// boolean : isStartIntruder
	private int cntReset = 0;												// integer : cntReset

	public virtual void Start () {											// void function
		
		// In the BattleField scene the health bar is hidden while in edit mode.
		if(Application.loadedLevelName.Contains("BattleField")){
			if(BattleFieldController.state == BattleFieldController.EditFieldMode)
				showHealthBar = false;
			else
				showHealthBar = true;
		}

		if(showHealthBar) {
			uiHPObj	= NGUITools.AddChild(GameObject.Find("Panel(HP)"), GameControl.HPUI);	// create ui
			uiHPObj.transform.localScale = uiHPObj.transform.localScale * 2;				// resize
			uiHPForeground = uiHPObj.transform.FindChild("Foreground").gameObject;			// find object
		}

	}

	//---- setup data ----//
	public virtual void SetupData() {															// void function	
		
		foreach(Level level in DataManager.levelConfig.levelList) {								// for each level

			// Level ids are strings, so the index is compared as text, e.g. 3 matches "3"; if no
			// level matches, the inspector defaults stay.
			if(level.Id == (string.Empty + LevelSetup.levelIndexToSet)){						// when level index is current level
				towerHP = level.HP_Base;
				towerMaxHP = level.HP_Base;
				unitDMG = level.ATK_Base;
				unitDEF = level.DEF_Base;
				unitASPD = level.ASPD_Base;

				// The tower is always set to type 4, so only type 1 attackers get the bonus
				// against it.
				unitType = 4;

				// Syncing lastHp keeps the new base HP from being read as damage and raising the
				// warning.
				lastHp = towerHP;
			}
		}
	}
	
	// Update is called once per frame
	public virtual void Update () {												// void function

		// Runs once, on the first frame after data load completes.
		if(GameControl.loadDataComplete && !setupData) {						// if load data complete and don't setup data
			
			setupData = true;													// set setup
			SetupData();														// call function
		}
		
		if(GameControl.isPaused)
			return;
		
		if(!onDie) {															// when not die

			// Can start IsDie on the same frame it sets onDie; IsDie sets onDie at once so it runs
			// only once per death.
			if(towerHP < 1) 													// when die
				StartCoroutine(IsDie());										// call function : isdie
			
			if(lastHp != towerHP) {												// when damage

				// Warning shows at most once per 10 unpaused seconds, reset by
				// CountResetStartIntruder.
				if(lastHp > towerHP && !isStartIntruder){						// check show warning text
					GameObject.Find("Panel(INTRUDER)").SendMessage("StartWarning");
					isStartIntruder = true;
					cntReset = 0;
					InvokeRepeating("CountResetStartIntruder", 1f, 1);
				}

				lastHp = towerHP; 												// set last hp
				
				if(showHealthBar)
					uiHPForeground.transform.localScale = new Vector3(((float)towerHP + (float)0)/towerMaxHP, uiHPForeground.transform.localScale.y, uiHPForeground.transform.localScale.z);
			}
		}



	}

	/// <summary>
	/// Ticks once a second but counts only unpaused seconds; at 10 it allows the next warning and
	/// cancels itself, so the next warning starts a single count again.
	/// </summary>
	public virtual void CountResetStartIntruder() {
		if(!GameControl.isPaused)
			cntReset++;

		if(cntReset == 10) {
			isStartIntruder = false;
			CancelInvoke("CountResetStartIntruder");
		}
	}

	public virtual void LateUpdate () {												// void function
		
		if(!onDie && showHealthBar && uiHPObj) {											// when not die
			Vector3 worldPos	= Camera.main.WorldToScreenPoint(transform.position + offsetUp);
			// Converts screen pixels to UI units for a UI root scaled to a 640-pixel-high layout,
			// e.g. height 1280 at scale 1 divides positions by 2.
			float inverseScaleY = ((float)Screen.height) * uiHPObj.transform.parent.parent.localScale.y / ((float)640);
			worldPos.x = worldPos.x / inverseScaleY;
			worldPos.y = worldPos.y / inverseScaleY;
			worldPos.z = 0;
			uiHPObj.transform.localPosition 	= worldPos;
		}
		
	}

	//----------- Update HP -------------- //
	public virtual void UpdateHealth(int amount, int attackerType) {										// void function
		bool isTypeMatch = false;

		if(unitType == 1 && attackerType == 2) {
			amount = Mathf.RoundToInt(amount * 1.5f);
			isTypeMatch = true;
		} else if(unitType == 2 && attackerType == 3) {
			amount = Mathf.RoundToInt(amount * 1.5f);
			isTypeMatch = true;
		} else if(unitType == 3 && attackerType == 4) {
			amount = Mathf.RoundToInt(amount * 1.5f);
			isTypeMatch = true;
		} else if(unitType == 4 && attackerType == 1) {
			amount = Mathf.RoundToInt(amount * 1.5f);
			isTypeMatch = true;
		}

		GameObject hitEffect = null;
		
		if(!isTypeMatch)
		   hitEffect = (GameObject)Instantiate(ResourcesLoader.instance.normalHitEffect, transform.position, ResourcesLoader.instance.normalHitEffect.transform.rotation);
		else
		   hitEffect = (GameObject)Instantiate(ResourcesLoader.instance.superHitEffect, transform.position, ResourcesLoader.instance.superHitEffect.transform.rotation);
		
		hitEffect.transform.position = hitEffect.transform.position + new Vector3(0, 1, 0);
		hitEffect.transform.parent = transform;

		if(amount < 0) {
			// Defense cuts damage by unitDEF percent, cast toward zero, e.g. -38 with DEF 25 gives
			// -28.
			amount = (int)(amount - (((float) unitDEF / 100) * amount));

			// While armor lasts it takes the whole hit and HP is untouched, even if the hit takes
			// armor below zero.
			if(armorHP > 0) {
				armorHP += amount;
				return;
			}
		}
		
		// Healing is capped at towerMaxHP; damage has no floor, so HP can go negative.
		if(towerHP + amount <= towerMaxHP)
			towerHP += amount;
		else
			towerHP = towerMaxHP;
		
	}

	//------- is die --------------//
	public virtual IEnumerator IsDie(){			// IEnumeratior function
		onDie = true;

		SoundController.PlaySoundEffect(SoundType.StructureDestroy, gameObject.transform.position);
		GameObject destroyEffect = ResourcesLoader.instance.playerTowerDestroyEffect;
		Instantiate(destroyEffect, transform.FindChild("Player Base/Player Tower").position - Vector3.up, destroyEffect.transform.rotation);

		// Sinking runs 2.5 s, ending before the 3 s wait so the dialog shows after the tower is
		// gone.
		StartCoroutine(Anim_DieAndGone(2.5f));		// call function : show effect
		GameControl.PrepareLosing();

		yield return new WaitForSeconds(3);			// set wait time

		GameControl.instance.ShowDefeatDialog();	// show defeat dialog
		if(showHealthBar)
			uiHPObj.SetActive(false);				// set obj is active
	}

	public virtual IEnumerator Anim_DieAndGone(float animationTime){ // show effect

        Transform target = transform.FindChild("Player Base"); // Find Player Base
		
		Vector3 startPosition = target.position;
		// Sinks the base 12 units along its own up axis.
		Vector3 endPosition = target.position - (target.up * 12);

		float durationPercent = 0;
		float animationRate = 1 / animationTime;
		
		while(durationPercent < 1) {// while durationPercent < 1
			durationPercent += Time.deltaTime * animationRate;  // set durationPercent
			// Clamp so the last frame lands exactly on endPosition.
			if( durationPercent > 1 )							// check durationPercent <= 1
				durationPercent = 1;
			target.position = Vector3.Lerp(startPosition, endPosition, durationPercent); // set position
			yield return null;									// return null
		}
		
	}

	// revive functions
	public virtual void Revive () {									// void function
		towerHP = towerMaxHP;										// set towerHP
		onDie = false;												// set onDie is false
		if(showHealthBar)
			uiHPObj.SetActive(true);								// set object is active

	}

	//---------- Burn Effect ------------------//
	public virtual IEnumerator ActiveBurn(float burnDamage) {										// IEnumerator function
		
		onBurn = true;																				// set onBurn
		GameObject burnEffect = null;																// set burnEffect is null
		
		while(!onDie) {																				// while not die																		
			// Burns burnDamage percent of max HP a second, e.g. 5% of 100 gives -5; type 0 matches
			// no bonus but armor and defense still apply.
			UpdateHealth(Mathf.RoundToInt(-(towerMaxHP * (burnDamage/100))), 0);					// set updatehealth
			if(burnEffect == null)																	// check is null , or not 
				burnEffect = ResourcesLoader.instance.burnEffect;									// set burnEffect
			GameObject burnEffectObject = (GameObject)Instantiate(burnEffect, transform.position, burnEffect.transform.rotation) ;// init effect by Instantiate 
			burnEffectObject.transform.parent = transform;											// set parent
			
			yield return new WaitForSeconds(1); 													// set wait time
		}
		
		onBurn = false;																				// set onBurn is false
	}

	public virtual void ActiveSideEffect(string sideEffect, float sideEffectPercent , float sideEffectChance) {		// void function
		float value = UnityEngine.Random.Range(0, 100);												// get value

		// Range(0,100) with int arguments rolls 0 to 99, so the effect fires with sideEffectChance
		// percent odds, and never at 0.
		if(!(value >= sideEffectChance)) {															// if value < SideEffectChance
			if(sideEffect == "Armor") {																// if equal armor
				// New armor is given only once the old is used up; it is not topped up.
				if(armorHP <= 0)																	// if armorHP <= 0
					armorHP = (int)(towerMaxHP * (sideEffectPercent/100));							// set armorHP
			}
			else if(sideEffect == "Burn") {															// if equal burn
				// Only one burn runs at a time; further burns are ignored until the tower dies.
				if(!onBurn)																			// if not on burn 
					StartCoroutine(ActiveBurn(sideEffectPercent));									// call function : ActiveBurn
			}
		}
	}

	public virtual void Main () {
	}
}
