/*
 * Drives a unit's combat from a trigger sensor whose parent holds the UnitScript. Tagged enemies
 * that enter the trigger are queued in targetList. Each frame Update takes the head of the queue,
 * turns the unit toward it and, when it is in attack range, starts the Attack coroutine. The
 * shared onAttack flag lets only one attack run at a time, and time carries the cooldown across
 * the many Attack calls. With nothing queued the unit is sent at baseEnemy; with several queued
 * and none being attacked, the nearest is moved to the front every changeTargetTime seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class UnitSensorTarget : MonoBehaviour {	
	private UnitScript mainUnit;
	private GameObject target;	
	private int unitDMG;
	private float unitASPD;
	/// <summary>
	/// Cooldown seconds built up one frame at a time by Attack calls; an attack fires once this
	/// exceeds unitASPD.
	/// </summary>
	private float time;	
	public List<GameObject> targetList = new List<GameObject>();
	[HideInInspector]
	public GameObject baseEnemy;
	private bool range;
	private GameObject arrow;
	/// <summary>
	/// Used until SetToDefault replaces it with unitASPD * 1.25.
	/// </summary>
	private float changeTargetTime = 3;
	private float timeBeforeChangeTarget;
	private bool hasAttackTarget;
	
	/// <summary>
	/// Set from the start of an attack until its last wait ends, which blocks a second attack and
	/// keeps a null head from being removed meanwhile.
	/// </summary>
	private bool onAttack;

	public virtual void Start () {		
		mainUnit = transform.parent.GetComponent(typeof(UnitScript)) as UnitScript;
		unitDMG = mainUnit.unitDMG;
		unitASPD = mainUnit.unitASPD;
		range = mainUnit.range;
	}
	
	public virtual void Update () {		
		if(GameControl.isPaused || mainUnit.GetOnFreeze() || mainUnit.onDie) return;

		if(GameControl.isWin) {
			mainUnit.modelOnUse.GetComponent<Animation>().Play(mainUnit.animIdle.name);
			if(mainUnit.myNavMeshAgent != null) mainUnit.myNavMeshAgent.Stop();
		}
		else {
			// Only the head is checked, so a dying entry further back stays listed until it
			// reaches the front or leaves the trigger.
			if(targetList.Count > 0) CheckTargetIsAlive(targetList[0]);
			if(targetList.Count > 0) {
				if(targetList[0] != null) {
					CheckEnemy(targetList[0]);
					// Read after CheckEnemy, so a castle or fortress just moved to the back is
					// replaced here by the new head.
					target = targetList[0];
					mainUnit.Target(target);		
					mainUnit.myNavMeshAgent.updateRotation = false;		
					try {
						Vector3 myPos = new Vector3(targetList[0].transform.position.x, mainUnit.gameObject.transform.position.y, targetList[0].transform.position.z);
						if(myPos != mainUnit.gameObject.transform.position) {
							Quaternion temp = Quaternion.LookRotation(myPos - mainUnit.gameObject.transform.position);
							// myPos shares the unit's height, so the unit turns only around the
							// vertical axis, and Slerp with deltaTime * 5 covers part of the turn
							// each frame.
							mainUnit.gameObject.transform.rotation = Quaternion.Slerp(mainUnit.gameObject.transform.rotation, temp, Time.deltaTime * 5);
						}
					} catch (System.Exception) {}
					if(mainUnit.OnAttackRange()) {
						// A coroutine is started on every frame in range; each adds that frame's
						// deltaTime to time, and onAttack lets only one of them attack.
						StartCoroutine(Attack(target));
						hasAttackTarget = true;
					}
					else hasAttackTarget = false;
				}
				else{
					if(!onAttack) targetList.RemoveAt(0);
				}
			}
			else {
				mainUnit.Target(baseEnemy);
				// For melee units this puts time above unitASPD, so the first swing at the next
				// target comes without waiting.
				if(!range) time = unitASPD+1;
				// A unit in the menu scene has no agent.
				if(mainUnit.myNavMeshAgent != null) mainUnit.myNavMeshAgent.updateRotation = true;
			}	
			if(targetList.Count > 1 && !hasAttackTarget) {
				timeBeforeChangeTarget+=Time.deltaTime;
				GameObject temp = null;
			
				// Example: with changeTargetTime 2.5, a unit that has several targets but none in
				// range reorders the list once it has waited 2.5 s.
				if(targetList[0] != null && timeBeforeChangeTarget >= changeTargetTime) {
					temp = FindClosestTarget();
					// The closest target is moved from its old slot to the front.
					targetList.Remove(temp);
					targetList.Insert(0, temp);				
					timeBeforeChangeTarget = 0;
					onAttack = false;
				}			
			}
			else timeBeforeChangeTarget = 0;
		}
	}
	
	public virtual void CheckTargetIsAlive(GameObject target) {
		if(target != null) {
			if(target.tag == "Enemy" || target.tag == "FortressEnemy") {
				// RemoveAt(0) assumes target is the head, as Update passes it.
				if(target.GetComponent(typeof(EnemyScript)) as EnemyScript != null && (target.GetComponent(typeof(EnemyScript)) as EnemyScript).onDie == true) targetList.RemoveAt(0);
			} else if(target.tag == "CastleEnemy") {
				if(target.GetComponent(typeof(EnemyTowerScript)) as EnemyTowerScript != null && (target.GetComponent(typeof(EnemyTowerScript)) as EnemyTowerScript).onDie == true) targetList.RemoveAt(0);
			} else if(target.tag == "KeyTrapEnemy") {
				if(target.GetComponent(typeof(KeyTrapScript)) as KeyTrapScript != null && (target.GetComponent(typeof(KeyTrapScript)) as KeyTrapScript).isUseKey == true) targetList.RemoveAt(0);
			}
		}			
	}

	/// <summary>
	/// Frames where time does not exceed unitASPD only restore the idle animation, and frames with
	/// an attack in progress only add to time.
	/// </summary>
	public virtual IEnumerator Attack(GameObject target) {	
		time += Time.deltaTime;
		
		if(!onAttack) {
			if(time > unitASPD) {
				if(target != null) {
					onAttack = true;

					timeBeforeChangeTarget = 0;
					
					if(!range) {						
						time = 0;
						mainUnit.transform.LookAt(new Vector3(target.transform.position.x, mainUnit.transform.position.y, target.transform.position.z));

						if(mainUnit.modelOnUse != null)
							mainUnit.modelOnUse.GetComponent<Animation>().Play(mainUnit.animAttack.name);
						// Melee damage lands 0.5 s after the swing starts, and only if the target
						// still exists then.
						yield return new WaitForSeconds(0.5f);					
						if(target != null)
							if(target.tag == "Enemy" || target.tag == "FortressEnemy") (target.GetComponent(typeof(EnemyScript)) as EnemyScript).UpdateHealth(-unitDMG, mainUnit.unitType);
							else if(target.tag == "CastleEnemy") (target.GetComponent(typeof(EnemyTowerScript)) as EnemyTowerScript).UpdateHealth(-unitDMG, mainUnit.unitType);
							else if(target.tag == "KeyTrapEnemy") (target.GetComponent(typeof(KeyTrapScript)) as KeyTrapScript).UpdateHealth(-unitDMG, mainUnit.unitType);
					}
					else if(range) {
						time = 0;
						// The arrow spawns at the sensor's own position and rotation and is given
						// the damage, tag and unit type to apply on its own.
						arrow = Instantiate(ResourcesLoader.instance.arrowPrefab, transform.position, transform.rotation) as GameObject;
						(arrow.GetComponent(typeof(ArrowScript)) as ArrowScript).addTarget(target, unitDMG, target.tag, mainUnit.unitType);
						mainUnit.transform.LookAt(new Vector3(target.transform.position.x, mainUnit.transform.position.y, target.transform.position.z));
																
						if(mainUnit.modelOnUse != null)
							mainUnit.modelOnUse.GetComponent<Animation>().Play(mainUnit.animAttack.name);
					}				
					SoundController.PlaySoundEffect(SoundType.UnitAttack, gameObject.transform.position);

					// The lock ends here: 1 s after a melee swing starts and 0.5 s after an arrow
					// is fired. time keeps growing during this wait because Update still starts
					// coroutines.
					yield return new WaitForSeconds(0.5f);
					onAttack = false;
				}
			}
			else {
				// Idle is played only when no animation is running, so an attack animation is
				// never cut off.
				if(mainUnit.modelOnUse != null)
					if(!mainUnit.modelOnUse.GetComponent<Animation>().IsPlaying("AttackRange1") && !mainUnit.modelOnUse.GetComponent<Animation>().isPlaying)
						mainUnit.modelOnUse.GetComponent<Animation>().Play(mainUnit.animIdle.name);
			}
		}
	}
	
	public virtual void OnTriggerEnter(Collider other) {
		if(other.gameObject.tag == "Enemy" || other.gameObject.tag == "CastleEnemy" || other.gameObject.tag == "FortressEnemy" || other.gameObject.tag == "KeyTrapEnemy") {
			// A target that enters twice is listed twice; OnTriggerExit removes every copy.
			targetList.Add(other.gameObject);
		}
	}
	
	public virtual void OnTriggerExit(Collider other) {
		if(other.gameObject.tag == "Enemy" || other.gameObject.tag == "CastleEnemy" || other.gameObject.tag == "FortressEnemy" || other.gameObject.tag == "KeyTrapEnemy") {
			// Going backwards means RemoveAt never shifts an entry that the loop has yet to visit.
			for(int i = targetList.Count - 1; i >= 0; i--) {
				if(targetList[i] == other.gameObject) targetList.RemoveAt(i);
			}
		}
	}

	public virtual void CheckEnemy(GameObject gameObj) {
		// When a unit or trap is listed too, castles and fortresses are moved to the back, so it is
		// engaged first; with only castles and fortresses the head keeps its place.
		if(gameObj.tag == "CastleEnemy") {
			if(targetList.Exists(t => t != null && t.tag != "CastleEnemy" && t.tag != "FortressEnemy")) {	
				GameObject keep = gameObj;
				targetList.Remove(keep);
				targetList.Add(keep);
			}
		}
		else if(gameObj.tag == "FortressEnemy") {
			if(targetList.Exists(t => t != null && t.tag != "CastleEnemy" && t.tag != "FortressEnemy")) {	
				GameObject keep = gameObj;
				targetList.Remove(keep);
				targetList.Add(keep);
			}
		}
	}

	public virtual GameObject FindClosestTarget() {
		// The current head is the fallback, and a later entry wins only when it is nearer. With
		// only one target, that target is returned.
		GameObject closestEnemy = targetList[0];
		float distance = Vector3.Distance(transform.position, closestEnemy.transform.position);
		for(int i = 1; i < targetList.Count; i++) {
			if(targetList[i] != null) {
				float tempdistance = Vector3.Distance(transform.position, targetList[i].transform.position);
				if(tempdistance < distance) {
					closestEnemy = targetList[i];
					distance = tempdistance;
				}
			}
			else targetList.RemoveAt(i--);
		}
		return closestEnemy;
	}
	
	public virtual void SetToDefault() {
		onAttack = false;
		hasAttackTarget = false;
		time = 0;
		targetList.Clear();
		mainUnit = transform.parent.GetComponent(typeof(UnitScript)) as UnitScript;
		unitDMG = mainUnit.unitDMG;		
		unitASPD = mainUnit.unitASPD;
		range = mainUnit.range;
		// Example: unitASPD 2 gives a retarget interval of 2 + 0.5 = 2.5 s.
		changeTargetTime = unitASPD + (unitASPD/4);
		timeBeforeChangeTarget = 0;
	}
}
