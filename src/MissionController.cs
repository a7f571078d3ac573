/*
 * Static gameplay counters for missions. Gameplay code increments them through the Add methods.
 * ReportGamePlayMission sends each non-zero count to ProgressManager.ReportMission and then clears
 * all counters. isUpdate becomes true when any report returns true, and it stays true until
 * SetIsUpdate(false) clears it.
 */
using System;
using Boo.Lang;

[Serializable]
public class MissionController : UnityEngine.MonoBehaviour
{
	[NonSerialized]
	private static int orcKilled;
	
	[NonSerialized]
	private static int bossKilled;
	
	[NonSerialized]
	private static int towerDestroyed;
	
	[NonSerialized]
	private static int soldierCreated;
	
	[NonSerialized]
	private static int castspell;
	
	/// <summary>
	/// isUpdate is set when a mission report returns true. ResetCount leaves it alone, so it
	/// survives between reports.
	/// </summary>
	[NonSerialized]
	private static bool isUpdate;
	
	static MissionController()
	{
		orcKilled = 0;
		bossKilled = 0;
		towerDestroyed = 0;
		soldierCreated = 0;
		castspell = 0;
		isUpdate = false;
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public static bool GetIsUpdate()
	{
		return isUpdate;
	}

	public static void SetIsUpdate(bool enable)
	{
		isUpdate = enable;
	}

	/// <summary>
	/// Clears only the five counters, not isUpdate.
	/// </summary>
	public static void ResetCount()
	{
		orcKilled = 0;
		bossKilled = 0;
		towerDestroyed = 0;
		soldierCreated = 0;
		castspell = 0;
	}

	public static void AddOrcCount()
	{
		orcKilled++;
	}

	public static void AddBossCount()
	{
		bossKilled++;
	}

	public static void AddTowerCount()
	{
		towerDestroyed++;
	}

	public static void AddCreateSoldierCount()
	{
		soldierCreated++;
	}

	public static void AddCastSpellCount()
	{
		castspell++;
	}

	public static void ReportGamePlayMission()
	{
		// A counter of zero sends no report at all. A non-zero one sends its full accumulated
		// total in a single call.
		if (orcKilled > 0)
		{
			bool num = ProgressManager.ReportMission("killorc", orcKilled);
			if (!isUpdate && num)
				isUpdate = true;
		}
		
		if (bossKilled > 0)
		{
			bool num2 = ProgressManager.ReportMission("killboss", bossKilled);
			if (!isUpdate && num2)
				isUpdate = true;
		}
		
		if (towerDestroyed > 0)
		{
			bool num3 = ProgressManager.ReportMission("destroytower", towerDestroyed);
			if (!isUpdate && num3)
				isUpdate = true;
		}
		
		if (soldierCreated > 0)
		{
			bool num4 = ProgressManager.ReportMission("createsoldier", soldierCreated);
			if (!isUpdate && num4)
				isUpdate = true;
		}
		
		if (castspell > 0)
		{
			bool num5 = ProgressManager.ReportMission("castspell", castspell);
			if (!isUpdate && num5)
				isUpdate = true;
		}
		
		// The counters are cleared after reporting, so calling this twice in a row sends nothing
		// the second time.
		ResetCount();
	}

	public static void ReportMenuMission()
	{
		UnityEngine.Debug.Log("ReportMenuMission");
		// Sends a fixed count of 1 for "construct" each time it is called.
		if (ProgressManager.ReportMission("construct", 1))
			isUpdate = true;
	}

	public virtual void Main()
	{
	}
}
