/*
 * Picks and attacks enemies for the player: the trigger callbacks collect enemy-tagged objects,
 * and each frame Update treats the first entry of targetList as the current target. A target is
 * attacked only while it is also in triggerEnterList and closer than maxAllowDistance; the mover
 * then turns toward it and Attack fires a projectile whenever the accumulated time passes the
 * player's attack interval. Dead or destroyed targets are dropped from the front of the list, and
 * AddFirstTargetList lets other code put a chosen target first. Update relies on the PlayerScript
 * that Start reads from the parent.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class PlayerSensorTarget : MonoBehaviour {								// class : create function

	private PlayerScript mainScript;

	private GameObject target;													// object : target 
	private int unitDMG;															// integer : dmg
	private float unitASPD; 													// intege(float) :  aspd
	/// <summary>
	/// Seconds since the last shot; it grows only while Attack is being called.
	/// </summary>
	private float time; 														// time counter

	/// <summary>
	/// Priority order of known enemies; only index 0 is ever attacked.
	/// </summary>
	public List<GameObject> targetList = new List<GameObject>(); 				// list(array dynamic) : targetList
	/// <summary>
	/// Enemies whose trigger overlap has begun and not yet ended; being listed here is what lets
	/// the front target be attacked.
	/// </summary>
	public List<GameObject> triggerEnterList = new List<GameObject>(); 			// list(array dynamic) : triggerEnterList

	public PlayerMoveScript mainMoveScript; 									// class : mainMoveScript
	[HideInInspector] public GameObject basePlayer; 							// object : basePlayer

	/// <summary>
	/// The target must be strictly closer than this: at 10, a target 9.5 away is attacked and one
	/// exactly 10 away is not.
	/// </summary>
	public int maxAllowDistance = 10;											// integer : maxAllowDistance

	private GameObject arrow;													// object : arrow

	public virtual void Start () {

		// get player script
		this.mainScript = (PlayerScript)transform.parent.GetComponent(typeof(PlayerScript));

	}

	public virtual void OnDisable () {														// void function 
		
		// The null check keeps this from running before Start has found the parent PlayerScript.
		if(this.mainScript != null) {													
			mainMoveScript.OnAttacking(false);
			targetList.Clear();
			triggerEnterList.Clear();
			target = null;
		}
	
	}
	
	// Update is called once per frame
	public virtual void Update () {

		if(GameControl.isPaused || this.mainScript.GetOnFreeze())
			return;

		// This may remove index 0, so the count is checked again below.
		if(targetList.Count > 0)
			CheckTargetIsAlive(targetList[0]);

		if(targetList.Count > 0 && !mainMoveScript.GetOnUseSpell() && !mainScript.onDie) { 		
			if(targetList[0] != null){								// ถ้ามีการ list

				// A destroyed object compares equal to null through Unity's overloaded operator,
				// so the else branch also clears targets destroyed elsewhere.
				if(triggerEnterList.Contains(targetList[0]) && !(Vector3.Distance(this.gameObject.transform.position, targetList[0].gameObject.transform.position) >= maxAllowDistance)) {	// check is enter ?
					mainMoveScript.OnAttacking(true);
					// Using the mover's own height keeps the turn to the horizontal plane, so the
					// mover never tilts up or down.
					Vector3 moveDir = new Vector3(targetList[0].transform.position.x, mainMoveScript.gameObject.transform.position.y, targetList[0].transform.position.z);
					Quaternion rotationView	= Quaternion.LookRotation(moveDir - mainMoveScript.gameObject.transform.position);
					// Slerp with deltaTime times 5 turns the mover part of the way each frame.
					mainMoveScript.gameObject.transform.rotation = Quaternion.Slerp(mainMoveScript.gameObject.transform.rotation, rotationView, Time.deltaTime * 5);
	
					target = targetList[0];
		
					Attack(target);
				} else {
					mainMoveScript.OnAttacking(false);
				}
			}
			else {
				mainMoveScript.OnAttacking(false);
				triggerEnterList.Remove(targetList[0]);
				targetList.RemoveAt(0);
			}
		}
		else if(!mainMoveScript.GetOnUseSpell()){
			mainMoveScript.OnAttacking(false);
			// Setting the timer past the cached interval makes the first shot fire as soon as a
			// target appears: with an interval of 2, time becomes 3, and the first Attack sees 3
			// plus deltaTime, which is above 2.
			time = unitASPD+1;
		}

	}
	
	//------------- Check Is Alive ------------------//
	public virtual void CheckTargetIsAlive(GameObject target)	{								// void function 
		
		bool boolTrue = true;
		
		if(target != null) {
			if(target.tag == "Enemy" || target.tag == "FortressEnemy"){ 						// if enemy , castle enemy 
				if( (EnemyScript)target.GetComponent(typeof(EnemyScript)) != null){				// check is die ?
					if( ((EnemyScript)target.GetComponent(typeof(EnemyScript))).onDie == boolTrue){
						// Only index 0 is removed, so callers must pass the front of the list.
						targetList.RemoveAt(0);
					}
				}
			}else if(target.tag == "CastleEnemy"){												// if castle enemy 
				if( (EnemyTowerScript)target.GetComponent(typeof(EnemyTowerScript)) != null){		// check is die ?
					if( ((EnemyTowerScript)target.GetComponent(typeof(EnemyTowerScript))).onDie == boolTrue){
						targetList.RemoveAt(0);
					}
				}	
			}else if(target.tag == "KeyTrapEnemy"){
				// A key trap counts as finished once its key has been used.
				if(((KeyTrapScript)target.GetComponent(typeof(KeyTrapScript))).isUseKey == boolTrue)
					targetList.RemoveAt(0);
			}
		}
	}
	
	//----------- Attack !! -------------- //
	public virtual void Attack(GameObject target) {

		if(GameControl.state != GameControl.PLAYSTATE) {										// check is play state ?
			return;
		}

		time +=	Time.deltaTime; 															// time counter
		
		// Stats are read again on every call, so changes on PlayerScript apply to the next shot.
		unitDMG = mainScript.unitDMG;
		unitASPD = mainScript.unitASPD;

		if (time > unitASPD) {																// attack when time > duration
			
			time = 0;
			
			arrow = (GameObject)Instantiate(ResourcesLoader.instance.heroNormalAttack, transform.position, transform.rotation);		// create
			((ArrowScript)arrow.GetComponent(typeof(ArrowScript))).addTarget(target, unitDMG, target.tag, 0);																		// set info
			
			PlayerAnimationController.instance.AttackTarget();
			SoundController.PlaySoundEffect(SoundType.PlayerAttack, gameObject.transform.position);
		}

	}

	//-------- Add target ----------//
	public virtual void AddFirstTargetList(GameObject gameObj) {								// void function

		mainMoveScript.currentTarget = gameObj;

		if(targetList.Contains(gameObj)){
			// Moving the object to the front keeps a single copy of it in the list.
			if(targetList.IndexOf(gameObj) == 0)												// if that obj is 0 index
				return;

			targetList.Remove(gameObj);
		}

		targetList.Insert(0, gameObj); 
	}

	//-------- Trigger Enter ---------//
	public virtual void OnTriggerEnter (Collider other) {										// void function

		if(other.gameObject.tag == "Enemy" || other.gameObject.tag == "CastleEnemy" || other.gameObject.tag == "FortressEnemy" || other.gameObject.tag == "KeyTrapEnemy"){ 																	// check is enemy ?
			if(!targetList.Contains(other.gameObject)){
				targetList.Add(other.gameObject); 												// if not in list then add

				if(targetList.Count == 0)
					mainMoveScript.currentTarget = other.gameObject;
			}
			
			triggerEnterList.Add(other.gameObject);
		}

	}

	//---------- Trigger Exit -------------//
	public virtual void OnTriggerExit (Collider other) {										// void function

		if(other.gameObject.tag == "Enemy" || other.gameObject.tag == "CastleEnemy" || other.gameObject.tag == "FortressEnemy" || other.gameObject.tag == "KeyTrapEnemy"){ 																	// check is enemy ?
			for (int i = 0; i < targetList.Count; i++){										// search enemy gameobj
				if(targetList[i] == other.gameObject) {
					targetList.RemoveAt(i);
				}
			}

			triggerEnterList.Remove(other.gameObject);
		}
	}

	public virtual void Main () {
	}
}
