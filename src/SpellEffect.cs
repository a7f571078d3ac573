/*
 * Runs a spell object that gathers targets through a child trigger area and applies damage or
 * healing, plus up to two status effects, to them. SetupSpellProperties must run after Awake and
 * before the area is enabled: it sizes the "Spell Area" child, stores the spell data and bonuses,
 * and turns Effect1 and Effect2 into a heal fraction or side-effect names. The area stays off
 * until ActiveSpell enables it after delayBeforeDoDamage, either directly or once
 * MoveToAndExploseAtTarget has flown the object close to its target. Trigger events fill and trim
 * targetList. Update hits the listed targets once for an instant spell, or once per AttackEvery
 * interval for a lasting one.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

[Serializable]
public class SpellEffect : MonoBehaviour
{
	/// <summary>
	/// Seconds between ActiveSpell and enabling the area; the move-and-explode path also adds it to
	/// the object's lifetime.
	/// </summary>
	public float delayBeforeDoDamage;
	public float delayBeforeDoSideEffect;
	/// <summary>
	/// Objects inside the area that match the side this spell affects. Entries can turn null when
	/// their object is destroyed, so every use checks for null first.
	/// </summary>
	private List<GameObject> targetList = new List<GameObject>();
	private GameObject spellArea;
	private Spell spellProperties;
	/// <summary>
	/// Flat bonus added to each hit. For lasting spells SetupSpellProperties divides it across the
	/// ticks.
	/// </summary>
	private int additionalDamage;
	private int playerAttack;
	private float spellEffectTimer;
	private GameObject spellParticle;
	/// <summary>
	/// Fraction of max HP set by a "Heal:" effect; zero selects the flat NormalDamage formula
	/// instead.
	/// </summary>
	private float damagePercent;
	/// <summary>
	/// An empty string means this slot has no side effect; SetupSpellProperties fills it with a
	/// name such as "Burn".
	/// </summary>
	private string sideEffect_1 = string.Empty;
	private string sideEffect_2 = string.Empty;
	private float sideEffectPercent_1;
	private float sideEffectPercent_2;
	/// <summary>
	/// One chance value shared by both side-effect slots; whichever slot was parsed last sets it.
	/// </summary>
	private float sideEffectChance;
	/// <summary>
	/// False means the spell was cast against the player side and only looks at player-side tags.
	/// </summary>
	private bool byPlayer;
	
	public virtual void Awake ()
	{
		// The area is switched off until DelayAndActiveSpell enables it, so nothing is collected
		// or hit during the setup and delay.
		spellArea = transform.Find("Spell Area").gameObject;
		spellArea.SetActive(false);
	}
	
	public virtual void  Start ()
	{
		
	}
	
	public virtual void  Update ()
	{
		// A positive Duration marks a lasting spell that ticks on a timer. Subtracting AttackEvery
		// keeps the overshoot: with AttackEvery 0.5, a timer of 0.52 fires and restarts at 0.02,
		// so the tick rate does not drift.
		if(spellProperties.Duration > 0)
		{
			spellEffectTimer += Time.deltaTime;
			if(spellEffectTimer > spellProperties.AttackEvery)
			{
				spellEffectTimer -= spellProperties.AttackEvery;
				
				// Only this lasting branch checks damagePercent. The instant branch below always
				// uses NormalDamage.
				for(int i=0; i<targetList.Count; i++)
				{
					if(targetList[i] != null)
					{
						//Do Damage
						if(damagePercent == 0)
							NormalDamage(i);
						else
							PercentDamage(i, damagePercent);
						
						//Do Side Effect
						if(sideEffect_1 != string.Empty)
							StartCoroutine(ActiveSideEffect(i, sideEffect_1, sideEffectPercent_1, sideEffectChance));
						if(sideEffect_2 != string.Empty)
							StartCoroutine(ActiveSideEffect(i, sideEffect_2, sideEffectPercent_2, sideEffectChance));
					}
				}
			}
		}
		else
		{
			// Instant spell: listed targets are hit and the list is emptied each frame, so each
			// entry is hit once. An object that enters later is added and hit on a later frame
			// while the area stays active.
			for(int i=0; i<targetList.Count; i++)
			{
				if(targetList[i] != null)
				{
					//Do Damage
					NormalDamage(i);
					
					//Do Side Effect
					if(sideEffect_1 != string.Empty)
						StartCoroutine(ActiveSideEffect(i, sideEffect_1, sideEffectPercent_1, sideEffectChance));
					if(sideEffect_2 != string.Empty)
						StartCoroutine(ActiveSideEffect(i, sideEffect_2, sideEffectPercent_2, sideEffectChance));
				}
			}
			targetList.Clear();
		}
	}
	
	/// <summary>
	/// Applies Atk + additionalDamage + playerAttack to one target, with the component picked by
	/// tag. For example, Atk 20, bonus 5 and playerAttack 10 give -35 to a hostile target, or +35
	/// when a player spell heals allies.
	/// </summary>
	public virtual void NormalDamage(int index){
		if(!byPlayer)
		{
			if(targetList[index].tag == "Player")
				targetList[index].GetComponent<PlayerScript>().UpdateHealth(-spellProperties.Atk - additionalDamage - playerAttack);
			else if(targetList[index].tag == "UnitPlayer")
				targetList[index].GetComponent<UnitScript>().UpdateHealth(-spellProperties.Atk - additionalDamage - playerAttack, 0);
			else if(targetList[index].tag == "CastlePlayer")
				targetList[index].GetComponent<PlayerTowerScript>().UpdateHealth(-spellProperties.Atk - additionalDamage - playerAttack, 0);
		}
		else
		{
			// For player spells, "Allies" heals the player side and any other Target value damages
			// the enemy side.
			if(spellProperties.Target == "Allies")
			{
				if(targetList[index].tag == "Player")
					targetList[index].GetComponent<PlayerScript>().UpdateHealth(spellProperties.Atk + additionalDamage + playerAttack);
				else if(targetList[index].tag == "UnitPlayer")
					targetList[index].GetComponent<UnitScript>().UpdateHealth(spellProperties.Atk + additionalDamage + playerAttack, 0);
				else if(targetList[index].tag == "CastlePlayer")
					targetList[index].GetComponent<PlayerTowerScript>().UpdateHealth(spellProperties.Atk + additionalDamage + playerAttack, 0);
			}
			else
			{
				if(targetList[index].tag == "Enemy" || targetList[index].tag == "FortressEnemy")
					targetList[index].GetComponent<EnemyScript>().UpdateHealth(-spellProperties.Atk - additionalDamage - playerAttack, 0);
				else if(targetList[index].tag == "CastleEnemy")
					targetList[index].GetComponent<EnemyTowerScript>().UpdateHealth(-spellProperties.Atk - additionalDamage - playerAttack, 0);
				else if(targetList[index].tag == "KeyTrapEnemy")
					targetList[index].GetComponent<KeyTrapScript>().UpdateHealth(-spellProperties.Atk - additionalDamage - playerAttack, 0);
			}
		}
		
		//Create Particle
		if(spellParticle != null){
			// The particle spawns at the target with the prefab's own rotation; a null particle
			// means no visual at all.
			GameObject effect = (GameObject)Instantiate(spellParticle, targetList[index].transform.position, spellParticle.transform.rotation);
			if(targetList[index].tag == "CastleEnemy" || targetList[index].tag == "CastlePlayer")
				effect.transform.position = targetList[index].transform.position;
		}
	}
	
	/// <summary>
	/// Scales the target's max HP plus additionalDamage by percent and rounds the result: max 200,
	/// bonus 0 and percent 0.25 give 50. The enemy branch negates the result so it deals damage.
	/// The side is chosen only by the spell's Target, not by byPlayer.
	/// </summary>
	public virtual void PercentDamage(int index, float percent){
		if(spellProperties.Target == "Allies")
		{
			if(targetList[index].tag == "Player")
			{
				PlayerScript cs = targetList[index].GetComponent<PlayerScript>();
				cs.UpdateHealth(Mathf.RoundToInt((cs.playerMaxHP + additionalDamage) * percent));
			}
			else if(targetList[index].tag == "UnitPlayer")
			{
				UnitScript cs = targetList[index].GetComponent<UnitScript>();
				cs.UpdateHealth(Mathf.RoundToInt((cs.unitMaxHP + additionalDamage) * percent), 0);
			}
			else if(targetList[index].tag == "CastlePlayer")
			{
				PlayerTowerScript cs = targetList[index].GetComponent<PlayerTowerScript>();
				cs.UpdateHealth(Mathf.RoundToInt((cs.towerMaxHP + additionalDamage) * percent), 0);
			}
		}
		else
		{
			if(targetList[index].tag == "Enemy" || targetList[index].tag == "FortressEnemy")
			{
				EnemyScript cs = targetList[index].GetComponent<EnemyScript>();
				cs.UpdateHealth(Mathf.RoundToInt(-(cs.enemyMaxHP + additionalDamage) * percent), 0);
			}
			else if(targetList[index].tag == "CastleEnemy")
			{
				EnemyTowerScript cs = targetList[index].GetComponent<EnemyTowerScript>();
				cs.UpdateHealth(Mathf.RoundToInt(-(cs.towerMaxHP + additionalDamage) * percent), 0);
			}
			else if(targetList[index].tag == "KeyTrapEnemy")
			{
				KeyTrapScript cs = targetList[index].GetComponent<KeyTrapScript>();
				cs.UpdateHealth(Mathf.RoundToInt(-(cs.trapMaxHP + additionalDamage) * percent), 0);
			}
		}
		
		//Create Particle
		if(spellParticle != null){
			GameObject effect = (GameObject)Instantiate(spellParticle, targetList[index].transform.position, spellParticle.transform.rotation);
			// For castle targets the particle is moved 5 units along negative x from the target's
			// position.
			if(targetList[index].tag == "CastleEnemy" || targetList[index].tag == "CastlePlayer")
				effect.transform.position = effect.transform.position + (-Vector3.right * 5);
		}
	}
	
	/// <summary>
	/// Passes the effect name, its value and the shared chance on to the target's own
	/// ActiveSideEffect, picking the script by tag and by the spell's Target.
	/// </summary>
	public virtual IEnumerator ActiveSideEffect(int index, string sideEffectName, float sideEffect, float sideEffectChance){
		// The target is taken before the wait, since an instant spell clears its list on the same
		// frame. The delay is applied per hit, so each tick's side effects land delayDoSideEffect
		// seconds after its damage.
		GameObject target = targetList[index];
		yield return new WaitForSeconds(delayBeforeDoSideEffect);
		// A target destroyed during the wait is skipped.
		if(target != null)
		{
			if(spellProperties.Target == "Allies")
			{
				if(target.tag == "Player")
				{
					PlayerScript playerScript = target.GetComponent<PlayerScript>();
					playerScript.ActiveSideEffect(sideEffectName, sideEffect, sideEffectChance);
				}
				else if(target.tag == "UnitPlayer")
				{
					UnitScript unitScript = target.GetComponent<UnitScript>();
					unitScript.ActiveSideEffect(sideEffectName, sideEffect, sideEffectChance);
				}
				else if(target.tag == "CastlePlayer")
				{
					PlayerTowerScript playerTowerScript = target.GetComponent<PlayerTowerScript>();
					playerTowerScript.ActiveSideEffect(sideEffectName, sideEffect, sideEffectChance);
				}
			}
			else
			{
				if(target.tag == "Enemy" || target.tag == "FortressEnemy")
				{
					EnemyScript enemyScript = target.GetComponent<EnemyScript>();
					enemyScript.ActiveSideEffect(sideEffectName, sideEffect, sideEffectChance);
				}
				else if(target.tag == "CastleEnemy")
				{
					EnemyTowerScript enemyTowerScript = target.GetComponent<EnemyTowerScript>();
					enemyTowerScript.ActiveSideEffect(sideEffectName, sideEffect, sideEffectChance);
				}
				else if(target.tag == "KeyTrapEnemy")
				{
					KeyTrapScript keyTrapScript = target.GetComponent<KeyTrapScript>();
					keyTrapScript.ActiveSideEffect(sideEffectName, sideEffect, sideEffectChance);
				}
			}
		}
	}
	
	/// <summary>
	/// Scales the area to a diameter: Radius 3 with additionArea 1 gives a local scale of 8.
	/// </summary>
	public virtual void SetupSpellProperties(Spell properties, int additionDamage, int playerAtk, float additionArea, bool fromPlayer)
	{
		spellArea.transform.localScale = Vector3.one * (properties.Radius + additionArea) * 2;
		spellProperties = properties;
		additionalDamage = additionDamage;
		playerAttack = playerAtk;
		byPlayer = fromPlayer;
		
		if(spellProperties.Duration > 0)
		{
			// Spreads the bonus over the ticks: Duration 5 and AttackEvery 0.5 give 10 ticks, so a
			// bonus of 25 becomes 2.5, truncated to 2 per tick.
			additionalDamage = (int)(additionalDamage / (spellProperties.Duration / properties.AttackEvery));
			// A lasting spell removes itself 0.95 s after its duration ends.
			Destroy(gameObject, spellProperties.Duration + 0.95f);
		}
		// The particle prefab is looked up by the spell's Name with "Effect" appended.
		spellParticle = ResourcesLoader.instance.GetSpellEffect(properties.Name + "Effect");
		
		// The literal text "null" marks an empty slot. Otherwise the effect reads "Name:value",
		// and the part after the colon is parsed with the invariant culture, so "." is the decimal
		// separator. An unknown prefix leaves the slot unset.
		if(spellProperties.Effect1 != "null")
		{
			if(spellProperties.Effect1.StartsWith("Heal:"))
			{
				// "Heal:25" becomes 0.25, the fraction later passed to PercentDamage.
				damagePercent = float.Parse(spellProperties.Effect1.Split( new char[] {":"[0]} )[1], CultureInfo.InvariantCulture);
				damagePercent = damagePercent / 100.0f;
			}
			else if(spellProperties.Effect1.StartsWith("Armor:"))
			{
				sideEffect_1 = "Armor";
				sideEffectPercent_1 = float.Parse(spellProperties.Effect1.Split( new char[] {":"[0]} )[1], CultureInfo.InvariantCulture);
				sideEffectChance = spellProperties.EffectChance;
			}
			else if(spellProperties.Effect1.StartsWith("Rebirth:"))
			{
				sideEffect_1 = "Rebirth";
				sideEffectPercent_1 = float.Parse(spellProperties.Effect1.Split( new char[] {":"[0]} )[1], CultureInfo.InvariantCulture);
				sideEffectChance = spellProperties.EffectChance;
			}
			else if(spellProperties.Effect1.StartsWith("Burn:"))
			{
				sideEffect_1 = "Burn";
				sideEffectPercent_1 = float.Parse(spellProperties.Effect1.Split( new char[] {":"[0]} )[1], CultureInfo.InvariantCulture);
				sideEffectChance = spellProperties.EffectChance;
			}
			else if(spellProperties.Effect1.StartsWith("Slow:"))
			{
				sideEffect_1 = "Slow";
				sideEffectPercent_1 = float.Parse(spellProperties.Effect1.Split( new char[] {":"[0]} )[1], CultureInfo.InvariantCulture);
				sideEffectChance = spellProperties.EffectChance;
			}
			else if(spellProperties.Effect1.StartsWith("Freeze:"))
			{
				sideEffect_1 = "Freeze";
				sideEffectPercent_1 = float.Parse(spellProperties.Effect1.Split( new char[] {":"[0]} )[1], CultureInfo.InvariantCulture);
				sideEffectChance = spellProperties.EffectChance;
			}
			else if(spellProperties.Effect1.StartsWith("Paralyze:"))
			{
				sideEffect_1 = "Paralyze";
				sideEffectPercent_1 = float.Parse(spellProperties.Effect1.Split( new char[] {":"[0]} )[1], CultureInfo.InvariantCulture);
				sideEffectChance = spellProperties.EffectChance;
			}
		}
		
		// Parsed the same way as Effect1. A "Heal:" here overwrites any heal fraction set by
		// Effect1.
		if(spellProperties.Effect2 != "null")
		{
			if(spellProperties.Effect2.StartsWith("Heal:"))
			{
				damagePercent = float.Parse(spellProperties.Effect2.Split( new char[] {":"[0]} )[1], CultureInfo.InvariantCulture);
				damagePercent = damagePercent / 100.0f;
			}
			else if(spellProperties.Effect2.StartsWith("Armor:"))
			{
				sideEffect_2 = "Armor";
				sideEffectPercent_2 = float.Parse(spellProperties.Effect2.Split( new char[] {":"[0]} )[1], CultureInfo.InvariantCulture);
				sideEffectChance = spellProperties.EffectChance;
			}
			else if(spellProperties.Effect2.StartsWith("Rebirth:"))
			{
				sideEffect_2 = "Rebirth";
				sideEffectPercent_2 = float.Parse(spellProperties.Effect2.Split( new char[] {":"[0]} )[1], CultureInfo.InvariantCulture);
				sideEffectChance = spellProperties.EffectChance;
			}
			else if(spellProperties.Effect2.StartsWith("Burn:"))
			{
				sideEffect_2 = "Burn";
				sideEffectPercent_2 = float.Parse(spellProperties.Effect2.Split( new char[] {":"[0]} )[1], CultureInfo.InvariantCulture);
				sideEffectChance = spellProperties.EffectChance;
			}
			else if(spellProperties.Effect2.StartsWith("Slow:"))
			{
				sideEffect_2 = "Slow";
				sideEffectPercent_2 = float.Parse(spellProperties.Effect2.Split( new char[] {":"[0]} )[1], CultureInfo.InvariantCulture);
				sideEffectChance = spellProperties.EffectChance;
			}
			else if(spellProperties.Effect2.StartsWith("Freeze:"))
			{
				sideEffect_2 = "Freeze";
				sideEffectPercent_2 = float.Parse(spellProperties.Effect2.Split( new char[] {":"[0]} )[1], CultureInfo.InvariantCulture);
				sideEffectChance = spellProperties.EffectChance;
			}
			else if(spellProperties.Effect2.StartsWith("Paralyze:"))
			{
				sideEffect_2 = "Paralyze";
				sideEffectPercent_2 = float.Parse(spellProperties.Effect2.Split( new char[] {":"[0]} )[1], CultureInfo.InvariantCulture);
				sideEffectChance = spellProperties.EffectChance;
			}
		}
	}
	
	/// <summary>
	/// Returns at once; the area is enabled later, inside the coroutine.
	/// </summary>
	public virtual void ActiveSpell()
	{
		StartCoroutine(DelayAndActiveSpell());
	}
	
	public virtual IEnumerator DelayAndActiveSpell()
	{
		//Delay before do Damage
		yield return new WaitForSeconds(delayBeforeDoDamage);
		spellArea.SetActive(true);
	}
	
	public virtual void MoveToAndExploseAtTarget(Vector3 targetPosition){
		StartCoroutine(Anim_MoveToAndExploseAtTarget(targetPosition));
	}
	
	/// <summary>
	/// Each frame the Lerp covers Time.deltaTime*2 of the remaining gap, so the object slows as it
	/// closes in and rarely lands exactly on the target. The loop therefore ends once at most one
	/// unit of the starting distance is left: from 10 units away, it stops after 9 units travelled.
	/// </summary>
	public virtual IEnumerator Anim_MoveToAndExploseAtTarget(Vector3 targetPosition){
		Vector3 startPosition = transform.position;
		float distanceToEndPosition = Vector3.Distance(startPosition, targetPosition);
		while(true)
		{
			if(distanceToEndPosition - Vector3.Distance(transform.position, startPosition) <= 1 || transform.position == targetPosition)
				break;
			
			transform.LookAt(targetPosition);
			transform.position = Vector3.Lerp(transform.position, targetPosition, Time.deltaTime * 2);
			
			yield return null;
		}
		
		// Enables the area at the stopping point, spawns the particle there and schedules
		// destruction.
		ActiveSpell();
		//Create effect at target
		if(spellParticle != null)
			Instantiate(spellParticle, transform.position, spellParticle.transform.rotation);
		// The object outlives the damage delay by a short moment, so the enabled area can hit.
		Destroy(gameObject, delayBeforeDoDamage + 0.1f);
	}
	
	/********** Event **********/
	public virtual void  OnTriggerEnter ( Collider other  )
	{
		// Enemy-cast spells collect player-side tags; player-cast spells collect by Target. Each
		// enter event adds the object, and nothing checks for duplicates.
		if(!byPlayer)
		{
			if(other.gameObject.tag == "UnitPlayer" || other.gameObject.tag == "Player" || other.gameObject.tag == "CastlePlayer")
				targetList.Add(other.gameObject);
		}
		else
		{
			if(spellProperties.Target == "Allies")
			{
				if(other.gameObject.tag == "UnitPlayer" || other.gameObject.tag == "Player" || other.gameObject.tag == "CastlePlayer")
					targetList.Add(other.gameObject);
			}
			else
			{
				if(other.gameObject.tag == "Enemy" || other.gameObject.tag == "CastleEnemy" || other.gameObject.tag == "FortressEnemy" || other.gameObject.tag == "KeyTrapEnemy")
					targetList.Add(other.gameObject);
			}
		}
	}
	
	public virtual void  OnTriggerExit ( Collider other  )
	{
		// Removes the leaving object using the same tag and side filters that OnTriggerEnter used
		// to add it.
		int i = 0;
		if(!byPlayer)
		{
			if(other.gameObject.tag == "UnitPlayer" || other.gameObject.tag == "Player" || other.gameObject.tag == "CastlePlayer"){
				for(i=0; i<targetList.Count; i++)
					if(targetList[i] == other.gameObject)
						targetList.RemoveAt(i);
			}
		}
		else
		{
			if(spellProperties.Target == "Allies")
			{
				if(other.gameObject.tag == "UnitPlayer" || other.gameObject.tag == "Player" || other.gameObject.tag == "CastlePlayer"){
					for(i=0; i<targetList.Count; i++)
						if(targetList[i] == other.gameObject)
							targetList.RemoveAt(i);
				}
			}
			else
			{
				if(other.gameObject.tag == "Enemy" || other.gameObject.tag == "CastleEnemy" || other.gameObject.tag == "FortressEnemy" || other.gameObject.tag == "KeyTrapEnemy"){
					for(i=0; i<targetList.Count; i++)
						if(targetList[i] == other.gameObject)
							targetList.RemoveAt(i);
				}
			}
		}
	}
}
