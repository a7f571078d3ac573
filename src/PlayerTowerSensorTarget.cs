using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class PlayerTowerSensorTarget : MonoBehaviour {			// class : create function

	private PlayerTowerScript mainUnit; 						// class : mainunit

	private GameObject target;									// object : target 
	private int unitDMG;										// integer : dmg
	private float unitASPD; 									// intege(float) :  aspd
	private float time; 										// float : time

	public List<GameObject> targetList = new List<GameObject>();// list(array dynamic) : targetList

	[HideInInspector] private bool rang;						// boolean : rang

	private GameObject arrow;									// object : arrow

	public virtual void Start () {								// void function
		
		mainUnit = (PlayerTowerScript)transform.parent.GetComponent(typeof(PlayerTowerScript));		// get class
		// Stats copied once here, so later changes from SetupData do not reach the sensor.
		unitDMG = mainUnit.unitDMG;																	// get dmg
		unitASPD = mainUnit.unitASPD;																// get aspd
		
	}

	// Update is called once per frame
	public virtual void Update () {								// void function

		if(GameControl.isPaused)
			return;

		if(targetList.Count > 0)								// when have target
			CheckTargetIsAlive(targetList[0]);					// call function : Check is alive ?
		
		if(targetList.Count > 0){								// when have target

			if(targetList[0] != null){							// check is null ?
				target = targetList[0];							// get target from list
				Attack (target);								// call function : attack
			}
			else {
				targetList.RemoveAt(0);							// remove target from list
			}
		}
		else {
			// Primes the timer so a newly entering enemy is shot at once.
			time = unitASPD+1; 									// set time
		}
	}

	//------------- Check Is Alive ------------------//

	public virtual void CheckTargetIsAlive(GameObject target)	{			// void function
		
		bool boolTrue = true;
		
		if(target != null) {
			if(target.tag == "Enemy" || target.tag == "FortressEnemy"){ 	// check is enemy ?
				// Assumes every Enemy or FortressEnemy carries EnemyScript; a missing one throws
				// here.
				if( ((EnemyScript)target.GetComponent(typeof(EnemyScript))).onDie == boolTrue){			// check is enemy die ?
					targetList.RemoveAt(0);
				}
			}else if(target.tag == "CastleEnemy"){							// check is enemy castle ?
				if( ((EnemyTowerScript)target.GetComponent(typeof(EnemyTowerScript))).onDie == boolTrue){ // check is enemy die ?
					targetList.RemoveAt(0);
				}	
			}
		}
	}
	//----------- Attack !! -------------- //

	public virtual void Attack(GameObject target) {
		
		if(GameControl.state != GameControl.PLAYSTATE) {										// check is playstate
			return;
		}
		
		time +=	Time.deltaTime; 																// time counter
		
		if (time > unitASPD) {																	// attack when time > duration
			arrow = (GameObject)Instantiate(ResourcesLoader.instance.arrowPrefab, transform.position, transform.rotation); // create
			((ArrowScript)arrow.GetComponent(typeof(ArrowScript))).addTarget(target, unitDMG,"Enemy", mainUnit.unitType);			   // set info

			time = 0;
			SoundController.PlaySoundEffect(SoundType.UnitAttack, gameObject.transform.position);
		}

	}

	//-------- Trigger Enter ---------//
	public virtual void OnTriggerEnter (Collider other) {										// void function
		
		if(other.gameObject.tag == "Enemy" || other.gameObject.tag == "CastleEnemy" || other.gameObject.tag == "FortressEnemy"){ 	// check is enemy ?
			// No Contains check, so re-entering adds duplicates.
			targetList.Add(other.gameObject); 													// add target to list
		}
		
	}
	
	//---------- Trigger Exit -------------//
	public virtual void OnTriggerExit (Collider other) {										// void function
		
		if(other.gameObject.tag == "Enemy" || other.gameObject.tag == "CastleEnemy" || other.gameObject.tag == "FortressEnemy"){ 	// check is enemy ?
			for (int i = targetList.Count - 1; i >= 0; i--){										// find in list, every copy
				if(targetList[i] == other.gameObject) {
					targetList.RemoveAt(i);															// remove can't attack target 
				}
			}
		}
	}

	public virtual void Main () {
	}
}
