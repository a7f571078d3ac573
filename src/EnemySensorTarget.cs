/*
 * Acts as an enemy's range sensor: it is a child of the enemy and reads its stats and state from
 * the parent EnemyScript. Player units, the player and the castle that enter its trigger are
 * queued in targetList, and the head of that list is the enemy's current target. Each Update drops
 * dead or destroyed heads and moves the castle behind other targets. It then turns the enemy
 * toward the head and starts the Attack coroutine, or sends the enemy to basePlayer when the list
 * is empty. Every few seconds it promotes the closest target. SetToDefault clears the list and
 * timers so the sensor can be reused.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

[Serializable]
public class EnemySensorTarget : MonoBehaviour {
	/// <summary>
	/// Taken from the parent transform, so the sensor must sit directly under the object that holds
	/// the EnemyScript.
	/// </summary>
	EnemyScript mainUnit;
	GameObject target;
	int unitDMG;
	float unitASPD;
	/// <summary>
	/// Attack cooldown counter: Attack adds one frame's deltaTime per call and fires only once this
	/// exceeds unitASPD.
	/// </summary>
	float time=0;
	public List<GameObject> targetList = new List<GameObject>(); //List of target to attack
	[HideInInspector]
	public GameObject basePlayer;
	bool rang;
	GameObject arrow;
	public bool goBase;
	float changeTargetTime = 3f; // set base on enemy's unitASPD
	/// <summary>
	/// Used instead of changeTargetTime whenever the head is tagged "Player", both for reshuffling
	/// and for dropping a lone Player head.
	/// </summary>
	float changeTargetPlayerTime = 3f;
	float timeBeforeChangeTarget;
	bool hasAttackTarget;
	/// <summary>
	/// True while a swing is running; it blocks new attacks and keeps a destroyed head from being
	/// removed mid-swing.
	/// </summary>
	bool onAttack;
	bool isBoss;
	Spell spellBoss;

	public virtual void Awake () {
	}
	public virtual void Start () {
		// A unit is a boss only if its tower ID contains "EU500" and it is ranged; spellBoss stays
		// null if no spell is named "Fire1".
		mainUnit = (EnemyScript)this.transform.parent.GetComponent(typeof(EnemyScript));
		unitDMG = mainUnit.unitDMG;
		unitASPD = mainUnit.unitASPD;
		rang = mainUnit.rang;
		goBase = mainUnit.goBase;
		if (mainUnit.unitTowerID.Contains("EU500") && rang)
		{
			isBoss = true;

			foreach (Spell spell in DataManager.spellConfig.spellList)
			{
				if (spell.Name == "Fire1")
				{
					spellBoss = spell;
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Refreshes the copied stats on re-enable but leaves isBoss and spellBoss as Start set them.
	/// </summary>
	public virtual void OnEnable() {
		mainUnit = (EnemyScript)this.transform.parent.GetComponent(typeof(EnemyScript));
		unitDMG = mainUnit.unitDMG;
		unitASPD = mainUnit.unitASPD;
		rang = mainUnit.rang;
		goBase = mainUnit.goBase;
	}

	public virtual void Update () {
		bool isTrue = true;
		// Nothing runs while paused, frozen, dying or while enemy movement is globally stopped.
		if (GameControl.isPaused || mainUnit.GetOnFreeze() || mainUnit.onDie || GameControl.stopEnemiesMove == isTrue) return;


		// On a lost game, moving units switch to idle and halt their NavMeshAgent; towers are left
		// as they are.
		if (GameControl.state == GameControl.LOSESTATE)
		{
			if (!mainUnit.isTower)
			{
				if (mainUnit.modelOnUse != null)
					mainUnit.modelOnUse.GetComponent<Animation>().Play(mainUnit.animIdle.name);
				mainUnit.myNavMeshAgent.Stop();
			}
		}else{
			//If targetList contain target, check if this target is still alive
			if(targetList.Count>0)
				CheckTargetIsAlive(targetList[0]);
			// Checked again because CheckTargetIsAlive may have just emptied the list.
			if(targetList.Count>0)
			{
				if(targetList[0]!=null)
				{
					if(!onAttack)
					{
						// CheckEnemy runs before the head is read, so the castle is chosen only
						// when it is the sole entry.
						CheckEnemy(targetList[0]);
						target = targetList[0];
						mainUnit.Target(target);
						if (!mainUnit.isTower){
							try{
								mainUnit.myNavMeshAgent.updateRotation = false;
								//Change rotation following target
								Vector3 targetNext = new Vector3(targetList[0].transform.position.x, mainUnit.gameObject.transform.position.y, targetList[0].transform.position.z);
								Quaternion targetDir = Quaternion.LookRotation(targetNext - mainUnit.gameObject.transform.position);
								// The enemy turns a fraction of the remaining angle each frame; at
								// 60 fps that is about 5/60 ≈ 8%.
								mainUnit.gameObject.transform.rotation = Quaternion.Slerp(mainUnit.gameObject.transform.rotation, targetDir, Time.deltaTime * 5);
							}catch(Exception){
								
							}
						}
						// Attack is restarted on every in-range frame, so these repeated starts
						// are what advance the cooldown in time.
						if(mainUnit.canAttack && mainUnit.OnAttackRange()) {
							StartCoroutine(Attack(target));
							hasAttackTarget = true;
						} else hasAttackTarget = false;
					}
				}else{ 
					if(!onAttack)
						targetList.RemoveAt(0);
				}
			}else{			
				if (!mainUnit.isTower) mainUnit.Target(basePlayer); // targetList == 0, make enemy goBase
				// Melee units are primed past their cooldown, so the first hit on the next target
				// is immediate; ranged units keep their accumulated time.
				if (!rang) time = unitASPD+1; 
				if (!mainUnit.isTower) mainUnit.myNavMeshAgent.updateRotation = true;
			}

			//Change target if targetList>1 
			if (targetList.Count>1 && !hasAttackTarget) {
				timeBeforeChangeTarget+=Time.deltaTime;
				GameObject target2 = null;
				if(targetList[0] !=null)
				if(targetList[0].tag == "Player") {
					if(timeBeforeChangeTarget>=changeTargetPlayerTime) {
						// FindClosestTarget may also prune null entries from the list as it scans.
						target2 = FindClosestTarget();
						// The closest target is moved to the front and the former head moves back
						// one place.
						targetList.Remove(target2);
						targetList.Insert(0, target2);
						timeBeforeChangeTarget=0;
						onAttack = false;
					}
				} else {
					if(timeBeforeChangeTarget>=changeTargetTime) {
						target2 = FindClosestTarget();
						targetList.Remove(target2);
						targetList.Insert(0, target2);
						timeBeforeChangeTarget=0;
						onAttack = false;
					}
				}
			}else if(targetList.Count==1 && targetList[0] !=null) {
				// A lone Player head is dropped once changeTargetPlayerTime (3 s by default)
				// passes without a swing resetting the timer. It returns only on a new trigger
				// entry.
				if(targetList[0].tag == "Player") {
					//if Target == 1 and target is Base, check time to remove 
					timeBeforeChangeTarget+=Time.deltaTime;
					if(timeBeforeChangeTarget>=changeTargetPlayerTime) {
						timeBeforeChangeTarget=0;
						targetList.RemoveAt(0);
					}
				} else timeBeforeChangeTarget=0;
			}else timeBeforeChangeTarget=0;
		}
	}

	/// <summary>
	/// Only index 0 is ever removed, so callers must pass the head; other tags are never removed
	/// here.
	/// </summary>
	public virtual void CheckTargetIsAlive(GameObject target){
		bool isTrue = true;
		if (target!=null){
			if (target.tag=="UnitPlayer"){
	    		if (((UnitScript)target.GetComponent(typeof(UnitScript))).onDie==isTrue)
	         		targetList.RemoveAt(0);
			}else if (target.tag=="Player"){
				if (((PlayerScript)target.GetComponent(typeof(PlayerScript))).onDie==isTrue)
	         		targetList.RemoveAt(0);
			}else if (target.tag=="CastlePlayer"){
				if (((PlayerTowerScript)target.GetComponent(typeof(PlayerTowerScript))).onDie==isTrue)
	         		targetList.RemoveAt(0);
			}
		}
	}

	/// <summary>
	/// Melee hits land 0.4 s after the swing starts and recheck the target first; ranged shots
	/// spawn at once. onAttack clears 0.5 s after the sound, so a melee swing blocks for 0.9 s.
	/// </summary>
	public virtual IEnumerator Attack(GameObject target) {
		time+=Time.deltaTime;
		if(!onAttack) {
			if(time>unitASPD) {
				if(target!=null)
				{
					onAttack = true;
					timeBeforeChangeTarget = 0;
					if(mainUnit.modelOnUse!=null) mainUnit.modelOnUse.GetComponent<Animation>().Play(mainUnit.animAttack.name);//Play ATTACK animation 
					if (!rang){
						time = 0;
						if (!mainUnit.radiantAttack)
						{
							//Check if attack player or base player
							if (target.gameObject.tag == "Player")
							{
								yield return new WaitForSeconds(0.4f);
								if (target !=null){ 
									PlayerScript pScript = target.GetComponent<PlayerScript>();
									pScript.UpdateHealth(-mainUnit.unitDMG); // Update player's health
									// A freeze-armored player may freeze this enemy for 3, at the
									// player's freezeArmorChance.
									if (pScript.freezeArmor)
										mainUnit.ActiveSideEffect("Freeze", 3, pScript.freezeArmorChance);
								}
							}
							else if (target.gameObject.tag == "CastlePlayer")
							{
								yield return new WaitForSeconds(0.4f);
								if (target !=null)
									((PlayerTowerScript)target.GetComponent(typeof(PlayerTowerScript))).UpdateHealth(-mainUnit.unitDMG, mainUnit.unitType);
							}
							else
							{
								yield return new WaitForSeconds(0.4f);
								if (target !=null)
									((UnitScript)target.GetComponent(typeof(UnitScript))).UpdateHealth(-mainUnit.unitDMG, mainUnit.unitType);
							}
						}
						else
						{
							// Radiant attacks ignore the chosen target and deal unitDMG through a
							// Damage_Explosion spawned at the sensor's position.
							GameObject radiant = (GameObject)Instantiate(ResourcesLoader.instance.radiantEffect, transform.position, transform.rotation);
							Damage_Explosion radiant_Damage = (Damage_Explosion)radiant.gameObject.GetComponent(typeof(Damage_Explosion));
							radiant_Damage.explosiveTarget = TargetType.Allies;
							radiant_Damage.damage = mainUnit.unitDMG;
							radiant_Damage.ActivateExplosion();
						}
					} else if (rang){
						time = 0;
						float additionHeight = 0;

						// Tower shooters launch projectiles 4 units above the sensor.
						if (mainUnit.isTower)
							additionHeight += 4;
						if (!isBoss)
						{
							if (!mainUnit.explosionAttack ) 
							{
								if (mainUnit.isMage)
								{
									arrow = (GameObject)Instantiate(ResourcesLoader.instance.heroNormalAttack, transform.position + new Vector3(0, additionHeight, 0), transform.rotation);
									((ArrowScript)arrow.GetComponent(typeof(ArrowScript))).addTarget(target, mainUnit.unitDMG, target.tag, mainUnit.unitType);
								}
								else
								{
									arrow = (GameObject)Instantiate(ResourcesLoader.instance.arrowPrefab, transform.position + new Vector3(0, additionHeight, 0), transform.rotation);
									((ArrowScript)arrow.GetComponent(typeof(ArrowScript))).addTarget(target, mainUnit.unitDMG, target.tag, mainUnit.unitType);
								}
							} else {
								arrow = (GameObject)Instantiate(ResourcesLoader.instance.arrowExplosionPrefab, transform.position + new Vector3(0, additionHeight, 0), transform.rotation);
								((ArrowScript)arrow.GetComponent(typeof(ArrowScript))).addTarget(target, mainUnit.unitDMG, target.tag, mainUnit.unitType);
							}
						} else {
							// Bosses spawn no projectile; they cast spellBoss at the target's
							// position through GameControl.aoeArea, passing spellBossPF as the
							// effect.
							arrow = ResourcesLoader.instance.spellBossPF;
							((AOESetting)GameControl.aoeArea.GetComponent(typeof(AOESetting))).CastSpellToTargetAreaByBoss(arrow, spellBoss, 
							                                                                                                spellBoss.AddDamage, this.gameObject , 
							                                                                                                mainUnit.unitDMG, 1, target.transform.position);
						}
					}
					SoundController.PlaySoundEffect(SoundType.UnitAttack, this.gameObject.transform.position);
					yield return new WaitForSeconds(0.5f); //wait for attack time
					onAttack = false;
				}
			}else {
				//If attack animation is end, set it to IDLE animation
				if(mainUnit.modelOnUse!=null && !mainUnit.modelOnUse.GetComponent<Animation>().isPlaying) mainUnit.modelOnUse.GetComponent<Animation>().Play(mainUnit.animIdle.name);
			}
		}
	}
	/// <summary>
	/// Sends the castle to the back only when other targets exist; for example, [castle, unit]
	/// becomes [unit, castle].
	/// </summary>
	public virtual void CheckEnemy(GameObject gameObj){
		if (gameObj.tag == "CastlePlayer" && targetList.Count>1){ //if target is the castle
			GameObject temp = (GameObject)gameObj;
			targetList.Remove(temp);
			targetList.Add (temp);
		}
	}

	public virtual GameObject FindClosestTarget () {
		// The head is the fallback; a later entry wins only when it is nearer. Callers need at
		// least two entries and a live head.
		GameObject closest = targetList[0]; //the first target in the list
		float distance = Vector3.Distance(transform.position, closest.transform.position);
		for (int i=1; i<targetList.Count; i++) {
			if(targetList[i] !=null) {
				var curDistance = Vector3.Distance(transform.position, targetList[i].transform.position);
				if (curDistance >= distance)
					continue;
				closest = targetList[i]; //change target if it close than the first target
				distance = curDistance;
			}else { 
				// The next entry shifts into slot i, so i steps back to visit it.
				targetList.RemoveAt(i);
				i--;
			}
		}
		return closest;
	}

	/// <summary>
	/// A re-entering object can be listed twice, which OnTriggerExit handles by removing every
	/// copy.
	/// </summary>
	public virtual void OnTriggerEnter (Collider other) {
		//This enemy range sensor will check if the target is Unit, Player or Base player
		if (other.gameObject.tag == "UnitPlayer" || other.gameObject.tag == "Player" || other.gameObject.tag == "CastlePlayer") {
			targetList.Add (other.gameObject);
		}
	}
	public virtual void OnTriggerExit (Collider other) {
		if (other.gameObject.tag == "UnitPlayer" || other.gameObject.tag == "Player" || other.gameObject.tag == "CastlePlayer") {
			// Counting down, so every copy of the target is removed.
			for(int i = targetList.Count - 1; i >= 0; i--) { 
				if (targetList[i]==other.gameObject)
					targetList.RemoveAt(i);
			}
		}
	}
	/// <summary>
	/// Resets the sensor for reuse and re-reads the parent's stats; goBase and boss data are not
	/// touched here.
	/// </summary>
	public virtual void SetToDefault(){
		onAttack = false;
		hasAttackTarget = false;
		time = 0;
		targetList.Clear();
		mainUnit = (EnemyScript)this.transform.parent.GetComponent(typeof(EnemyScript));
		unitDMG = mainUnit.unitDMG;
		unitASPD = mainUnit.unitASPD;
		rang = mainUnit.rang;
		// For example, unitASPD 2 gives 2 + 0.5 = 2.5 seconds between retargets.
		changeTargetTime = unitASPD + unitASPD/4;
		timeBeforeChangeTarget = 0;
	}

	public virtual void Main () {
	
	}
}
