/*
 * A destructible key object linked to a trap. Hits lower its HP after a type bonus, defense and
 * any armor shield are applied. At zero HP, CheckTrapKey tells the linked TrapScript to count one
 * key trap fewer and hides the key. Once the trap itself is not dead and trapTime has passed,
 * Update restores HP, the collider and the key, and counts the key trap back in. ActiveSideEffect
 * can add an armor shield or start a once-per-second burn coroutine. The onDie and onBurn flags
 * keep these steps from running twice.
 */
using System;
using System.Collections;

[Serializable]
public class KeyTrapScript : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject trapTarget;
	
	public int trapHP;
	
	public int trapMaxHP;
	
	public int trapDEF;
	
	public float trapTime;
	
	public bool isUseKey;
	
	private bool onDie;
	
	/// <summary>
	/// A shield set by the Armor side effect. While it is above zero, each hit lands here instead
	/// of on trapHP.
	/// </summary>
	private int armorHP;
	
	private bool onBurn;
	
	private float dieTimer;
	
	private UnityEngine.GameObject keyObj;
	
	public virtual void Start()
	{
		// The child key object is optional. Every later use checks keyObj before toggling it.
		if ((bool)gameObject.transform.Find("Trap Trigger Key"))
			keyObj = gameObject.transform.Find("Trap Trigger Key").gameObject;
	}

	public virtual void Update()
	{
		if (onDie)
		{
			// Revival waits for two things: the linked trap must not be dead, and dieTimer must be
			// past trapTime.
			bool flag = !((TrapScript)trapTarget.GetComponent(typeof(TrapScript))).onDie;
			if (flag)
			{
				float num = dieTimer;
				float num2 = trapTime;
				flag = num > num2;
			}
			
			if (flag)
			{
				((TrapScript)trapTarget.GetComponent(typeof(TrapScript))).UpdateKeyTrapActive(1);
				GetComponent<UnityEngine.Collider>().enabled = true;
				trapHP = trapMaxHP;
				isUseKey = false;
				onDie = false;
				if ((bool)keyObj)
					keyObj.active = true;
				// dieTimer is reset here, but the line below still adds this frame's deltaTime to
				// it.
				dieTimer = 0;
			}
			
			dieTimer += UnityEngine.Time.deltaTime;
		}
	}

	public virtual void UpdateHealth(int amount, int attackerType)
	{
		bool flag = false;
		// The type bonus follows a cycle. Trap type 1 takes extra from attacker 2, 2 from 3, 3
		// from 4, and 4 from 1. Attacker type 0, used by burn, never matches.
		if (((TrapScript)trapTarget.GetComponent(typeof(TrapScript))).unitType == 1 && attackerType == 2)
		{
			amount = UnityEngine.Mathf.RoundToInt(amount * 1.5f);
			flag = true;
		}
		else if (((TrapScript)trapTarget.GetComponent(typeof(TrapScript))).unitType == 2 && attackerType == 3)
		{
			amount = UnityEngine.Mathf.RoundToInt(amount * 1.5f);
			flag = true;
		}
		else if (((TrapScript)trapTarget.GetComponent(typeof(TrapScript))).unitType == 3 && attackerType == 4)
		{
			amount = UnityEngine.Mathf.RoundToInt(amount * 1.5f);
			flag = true;
		}
		else if (((TrapScript)trapTarget.GetComponent(typeof(TrapScript))).unitType == 4 && attackerType == 1)
		{
			amount = UnityEngine.Mathf.RoundToInt(amount * 1.5f);
			flag = true;
		}
		
		// A hit effect is spawned for every call, heals included, and before any armor check. It
		// is lifted one unit and parented to the trap.
		UnityEngine.GameObject gameObject = null;
		if (!flag)
			gameObject = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(ResourcesLoader.instance.normalHitEffect, transform.position, ResourcesLoader.instance.normalHitEffect.transform.rotation);
		else
			gameObject = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(ResourcesLoader.instance.superHitEffect, transform.position, ResourcesLoader.instance.superHitEffect.transform.rotation);
		
		gameObject.transform.position = gameObject.transform.position + UnityEngine.Vector3.up;
		gameObject.transform.parent = transform;
		if (amount < 0)
		{
			// Defense reduces damage by a percentage. For example, -10 with the bonus becomes -15,
			// and with trapDEF 20 that becomes -15 - (0.2 * -15) = -12.
			amount = (int)(amount - trapDEF / 100f * amount);
			if (armorHP > 0)
			{
				// The whole hit goes into the shield however large it is, so armorHP may drop
				// below zero while trapHP stays untouched.
				armorHP += amount;
				return;
			}
		}
		
		// Positive amounts heal, with the result capped at trapMaxHP. A result at or below zero is
		// set to 0 and triggers CheckTrapKey.
		if (trapHP + amount <= trapMaxHP && trapHP + amount > 0)
		{
			trapHP += amount;
		}
		else if (trapHP + amount <= 0)
		{
			trapHP = 0;
			CheckTrapKey();
		}
		else
		{
			trapHP = trapMaxHP;
		}
	}

	public virtual void CheckTrapKey()
	{
		// The onDie guard makes sure repeated lethal hits decrement the key trap count only once
		// before a revival.
		if (!onDie)
		{
			((TrapScript)trapTarget.GetComponent(typeof(TrapScript))).UpdateKeyTrapActive(-1);
			GetComponent<UnityEngine.Collider>().enabled = false;
			isUseKey = true;
			onDie = true;
			if ((bool)keyObj)
				keyObj.active = false;
		}
	}

	public virtual IEnumerator ActiveBurn(float burnDamage)
	{
		onBurn = true;
		UnityEngine.GameObject burnEffectPrefab = null;
		// Each tick deals burnDamage percent of max HP. With trapMaxHP 200 and burnDamage 5, that
		// is -10 per second, still reduced by defense or absorbed by armor. The loop stops once
		// the key is destroyed.
		while (!onDie)
		{
			UpdateHealth(UnityEngine.Mathf.RoundToInt(-(trapMaxHP * (burnDamage / 100))), 0);
			if (burnEffectPrefab == null)
				burnEffectPrefab = ResourcesLoader.instance.burnEffect;
			
			UnityEngine.GameObject burnEffectObject = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(burnEffectPrefab, transform.position, burnEffectPrefab.transform.rotation);
			burnEffectObject.transform.parent = transform;
			yield return new UnityEngine.WaitForSeconds(1);
		}
		onBurn = false;
	}

	public virtual void ActiveSideEffect(String sideEffect, float sideEffectPercent, float sideEffectChance)
	{
		// Random.Range with int bounds gives 0 to 99, so a chance of 100 or more always triggers
		// and a chance of 0 never does.
		float num = UnityEngine.Random.Range(0, 100);
		bool flag = num < sideEffectChance;
		if (flag)
		{
			if (sideEffect == "Armor")
			{
				// A new shield is only set once the old one is used up, so shields never stack.
				if (armorHP <= 0)
					armorHP = (int)(trapMaxHP * (sideEffectPercent / 100));
			}
			else if (sideEffect == "Burn" && !onBurn)
			{
				StartCoroutine_Auto(ActiveBurn(sideEffectPercent));
			}
		}
			
	}

	public virtual void Main()
	{
	}
}
