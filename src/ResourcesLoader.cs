/*
 * Loads effect and projectile prefabs from Resources and exposes them through a static instance.
 * Awake fills the prefab fields from fixed resource paths. Once GameControl reports that data
 * loading is complete, Update runs SetupSpellResources a single time to index spell prefabs by
 * name in spellEffectSet, and GetSpellEffect looks prefabs up there.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class ResourcesLoader : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so it is null for any code that runs before this component wakes, and the last
	/// ResourcesLoader to wake replaces it.
	/// </summary>
	[NonSerialized]
	public static ResourcesLoader instance;

	public GameObject playerDieEffect;

	public GameObject allyDieEffect;

	public GameObject enemyDieEffect;

	public GameObject playerTowerDestroyEffect;

	public GameObject enemyTowerDestroyEffect;
	
	public GameObject enemyTrapDestroyEffect;
	
	public GameObject enemyBaseDestroyEffect;

	public GameObject heroNormalAttack;

	public GameObject arrowPrefab;

	public GameObject arrowExplosionPrefab;

	public GameObject radiantEffect;

	public GameObject burnEffect;
	
	public GameObject slowEffect;

	public GameObject freezeEffect;

	public GameObject paralyzeEffect;

	public GameObject normalHitEffect;

	public GameObject superHitEffect;
	public GameObject spellBossPF;

	public Hashtable spellEffectSet;
	/// <summary>
	/// Set before SetupSpellResources is called, so Update polls the load flag each frame but
	/// builds the spell table only once.
	/// </summary>
	bool setupData;

	public ResourcesLoader(){
		spellEffectSet = new Hashtable();
	}

	public virtual void  Awake ()
	{
		instance = this;
		
		// Resources.Load returns null when no asset exists at a path, so any of these fields can
		// end up null.
		playerDieEffect = (GameObject)Resources.Load("Special Effect/Die Hero" , typeof(GameObject));
		
		allyDieEffect = (GameObject)Resources.Load("Special Effect/Die Ally" , typeof(GameObject));
		
		enemyDieEffect = (GameObject)Resources.Load("Special Effect/Die Enemy" , typeof(GameObject));

		playerTowerDestroyEffect = (GameObject)Resources.Load("Special Effect/Destroy Ally Base" , typeof(GameObject));

		enemyTowerDestroyEffect = (GameObject)Resources.Load("Special Effect/Destroy Enemy Tower" , typeof(GameObject));

		enemyTrapDestroyEffect = (GameObject)Resources.Load("Special Effect/Destroy Enemy Trap" , typeof(GameObject));
		
		enemyBaseDestroyEffect = (GameObject)Resources.Load("Special Effect/Destroy Enemy Base" , typeof(GameObject));

		heroNormalAttack = (GameObject)Resources.Load("Hero Attack" , typeof(GameObject));

		arrowPrefab = (GameObject)Resources.Load("Arrow",typeof(GameObject));

		arrowExplosionPrefab = (GameObject)Resources.Load("Arrow Explosion",typeof(GameObject));

		radiantEffect = (GameObject)Resources.Load("Radiant Attack" , typeof(GameObject));
		
		burnEffect = (GameObject)Resources.Load("Spells/BurnEffect" , typeof(GameObject));
		
		slowEffect = (GameObject)Resources.Load("Spells/SlowEffect" , typeof(GameObject));
		
		freezeEffect = (GameObject)Resources.Load("Spells/FreezeEffect" , typeof(GameObject));

		paralyzeEffect = (GameObject)Resources.Load("Spells/ParalyzeEffect" , typeof(GameObject));

		normalHitEffect = (GameObject)Resources.Load("Special Effect/Normal Hit Effect" , typeof(GameObject));

		superHitEffect = (GameObject)Resources.Load("Special Effect/Super Hit Effect" , typeof(GameObject));
		
		spellBossPF = (GameObject)Resources.Load("Spells/Fire1" , typeof(GameObject));
	}

	public virtual void  Start (){}

	public virtual void  Update (){
		if (GameControl.loadDataComplete && !setupData){
			setupData = true;
			SetupSpellResources();
		}
	}

	public virtual void  SetupSpellResources (){
		GameObject newEffect;
		GameObject chargeEffect;
		// Each spell looks for two prefabs: Spells/<Name>, stored under its name, and
		// Spells/<Name>Effect, stored under its name plus "Effect"; a spell named Ice would use
		// the keys Ice and IceEffect. Hashtable.Add throws on an existing key, so two spells that
		// share a Name stop the loop with an exception.
		foreach (Spell spell in DataManager.spellConfig.spellList){
			newEffect = (GameObject)Resources.Load("Spells/" + spell.Name , typeof(GameObject));
			chargeEffect = (GameObject)Resources.Load("Spells/" + spell.Name + "Effect" , typeof(GameObject));
			if(newEffect != null)
				spellEffectSet.Add(spell.Name , newEffect);
			if(chargeEffect != null)
				spellEffectSet.Add(spell.Name + "Effect" , chargeEffect);
		}
	}

	public virtual GameObject  GetSpellEffect ( string spellName  ){
		// Unknown names fall back to slowEffect, and so does every name looked up before the spell
		// table is built.
		if(spellEffectSet.ContainsKey(spellName))
			return spellEffectSet[spellName] as GameObject;
		else
			return slowEffect;
	}
}
