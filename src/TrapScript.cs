/*
 * Runs a trap that repeatedly damages player-side objects inside its trigger and can be taken down
 * through a key-trap counter. The first tracked object schedules RepeatDMG, and onDoDamage stops
 * it from being scheduled twice; an exit or death that empties the list cancels it. When the
 * counter reaches zero, onDie stops damage, the collider turns off and the parent sinks and is
 * destroyed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class TrapScript : MonoBehaviour
{
	public int unitType = 1;
	public int trapDMG = 10;
	public int repeatTime = 1;
	/// <summary>
	/// Counter changed by UpdateKeyTrapActive; only an exact value of zero destroys the trap.
	/// </summary>
	public int keyTrapActive = 1;
	
	private List<GameObject> targetList = new List<GameObject>();
	public bool onDie;
	private bool onDoDamage;

	public virtual void Start(){
		
	}
	
	public virtual void Update(){
		
	}

	public virtual void OnTriggerEnter ( Collider other  )
	{
		// Objects named "Floor" are ignored.
		if(other.gameObject.name != "Floor")
		{
			if(other.tag == "Player" || other.tag == "UnitPlayer")
				if(!targetList.Contains(other.gameObject))
					targetList.Add(other.gameObject);
			
			if(targetList.Count == 1 && !onDoDamage)
			{
				// The first tick comes after 1 s, then one every repeatTime seconds.
				InvokeRepeating("RepeatDMG", 1, repeatTime);
				onDoDamage = true;
			}
		}
	}
	
	public virtual void OnTriggerExit ( Collider other  )
	{
		if(targetList.Contains(other.gameObject))
			targetList.Remove(other.gameObject);
		
		if(targetList.Count == 0)
		{
			CancelInvoke("RepeatDMG");
			onDoDamage = false;
		}
	}
	
	public virtual void RepeatDMG(){
		// A paused tick is skipped, but the schedule keeps running.
		if(GameControl.isPaused)
			return;
		if(!onDie && targetList.Count > 0)
		{
			// Decrementing both i and index after a removal keeps the loop in bounds and prevents
			// it from skipping the element that moves into slot i.
			int index = targetList.Count;
			for(int i=0; i<index; i++)
			{
				if(targetList[i] != null)
				{
					if(targetList[i].tag == "Player")
					{
						targetList[i].GetComponent<PlayerScript>().UpdateHealth(-trapDMG);
						if(targetList[i].GetComponent<PlayerScript>().onDie)
						{
							targetList.RemoveAt(i);
							i--;
							index--;
						}
					}
					else if(targetList[i].tag == "UnitPlayer")
					{
						targetList[i].GetComponent<UnitScript>().UpdateHealth(-trapDMG, 0);
						if(targetList[i].GetComponent<UnitScript>().onDie)
						{
							targetList.RemoveAt(i);
							i--;
							index--;
						}
					}
				}
			}
		}
		
		if(targetList.Count == 0)
		{
			CancelInvoke("RepeatDMG");
			onDoDamage = false;
		}
	}
	
	public virtual void UpdateKeyTrapActive(int amount)
	{
		keyTrapActive = keyTrapActive + amount;
		if(keyTrapActive == 0)
		{
			onDie = true;
			GameObject effect = ResourcesLoader.instance.enemyTrapDestroyEffect;
			Instantiate(effect, transform.position, effect.transform.rotation);
			GetComponent<Collider>().enabled = false;
			
			SoundController.PlaySoundEffect(SoundType.StructureDestroy, gameObject.transform.position);
			
			StartCoroutine(Anim_DieAndGone(3));
		}
	}
	
	/// <summary>
	/// Moves the parent 5 units down along its own up axis over animationTime seconds; with 3 s,
	/// each second adds one third of the way. The progress is clamped at 1, so the final position
	/// is exact.
	/// </summary>
	public virtual IEnumerator Anim_DieAndGone(float animationTime){
		Vector3 startPosition = transform.parent.position;
		Vector3 endPosition = transform.parent.position - transform.parent.up * 5;
		float durationPercent = 0;
		float animationRate = 1 / animationTime;
		
		while(durationPercent < 1)
		{
			durationPercent += Time.deltaTime * animationRate;
			if(durationPercent > 1)
				durationPercent = 1;
			
			transform.parent.position = Vector3.Lerp(startPosition, endPosition, durationPercent);
			
			yield return null;
		}
		Destroy(transform.parent.gameObject);
	}
}
