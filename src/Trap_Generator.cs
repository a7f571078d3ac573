/*
 * Replaces placeholder children of this object with trap and key prefabs and configures them from
 * game data. Start loads both prefabs from Resources using the structure ID. Update waits until
 * game data has loaded, then runs SetupData exactly once. SetupData picks the matching enemy
 * config and calls GenerateTrap, which gives every key a reference to the trap it controls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;


[System.Serializable]
public class Trap_Generator : MonoBehaviour
{
	public string structureIDToGenerate = "EU121_1";
	/// <summary>
	/// Set once on the first frame after loading completes, so setup never runs twice.
	/// </summary>
	private bool setupData;
	private GameObject trapPrefab;
	private GameObject keyPrefab;
	private Enemy trapConfig;

	public virtual void Start()
	{
		trapPrefab = Resources.Load("Level Structure/" + structureIDToGenerate + "_Trap", typeof(GameObject)) as GameObject;
		keyPrefab = Resources.Load("Level Structure/" + structureIDToGenerate + "_TrapKey", typeof(GameObject)) as GameObject;
	}

	public virtual void SetupData()
	{
		// The loop does not stop at the first match, so if several entries share the ID, the last
		// one is used.
		foreach (Enemy enemy in DataManager.enemyConfig.enemyList)
		{
			if (enemy.Id == structureIDToGenerate)
			{
				trapConfig = enemy;
			}
		}
		GenerateTrap();
	}

	public virtual void Update()
	{
		if (GameControl.loadDataComplete && !setupData)
		{
			setupData = true;
			SetupData();
		}
	}

	public virtual void GenerateTrap()
	{
		GameObject tempTrap = null;
		foreach (Transform trapPTrans in this.transform)
		{
			if (trapPTrans.gameObject.name == "Trigger Trap Point")
			{
				var newPoint = (GameObject)Instantiate(trapPrefab, trapPTrans.position, trapPTrans.rotation);
				newPoint.transform.parent = this.transform;
				var newTrap = (TrapScript)newPoint.GetComponent(typeof(TrapScript));
				newTrap.trapDMG = trapConfig.Atk;
				newTrap.repeatTime = 1;
				newTrap.keyTrapActive = trapConfig.Type;
				newTrap.unitType = trapConfig.UnitType;
				// Keeps the last trap created, which every key below targets; it stays null if no
				// trap point exists.
				tempTrap = newPoint;
				DestroyImmediate(trapPTrans.gameObject);
			}
		}

		// Keys and placeholders are gathered first, then reparented and destroyed after the loop,
		// so the child list is not changed while it is being enumerated.
		var tempKeyTrap = new List<GameObject>();
		var tempKeyGameTarget = new List<GameObject>();
		foreach (Transform trapPTrans in this.transform)
		{
			if (trapPTrans.gameObject.name == "Trigger Key Trap Point")
			{
				var newPoint = (GameObject)Instantiate(keyPrefab, trapPTrans.position, trapPTrans.rotation);
				var newTrap = (KeyTrapScript)newPoint.GetComponent(typeof(KeyTrapScript));
				newTrap.trapTarget = tempTrap;
				newTrap.trapHP = trapConfig.Hp;
				newTrap.trapMaxHP = trapConfig.Hp;
				newTrap.trapDEF = trapConfig.Def;
				newTrap.trapTime = trapConfig.Aspd;
				tempKeyTrap.Add(newPoint);
				tempKeyGameTarget.Add(trapPTrans.gameObject);
			}
		}
		foreach (GameObject trap in tempKeyTrap)
		{
			trap.transform.parent = this.transform;
		}
		foreach (GameObject key in tempKeyGameTarget)
		{
			Destroy(key);
		}
	}
}
