/*
 * Builds and drives the achievement popup. On Start it loads the profile, fills a shared
 * level-to-experience table and adds one AchievementPF row per mission to the grid. Opening the
 * popup refreshes row text, and refreshes progress only when MissionController's update flag is
 * set, then clears that flag. While that flag is set, an unlock label blinks, controlled through
 * static methods that use the instance set in Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AchievementController : MonoBehaviour
{
	[NonSerialized]
	private static AchievementController instance;

	public GameObject achievementPanel;

	public UIScrollView mainScrollView;

	public UIGrid grid;

	public UILabel unlockAchievementLB;

	public UISprite blackAlpha;

	private List<AchievementInfoScript> missionList;

	private bool isStart;

	[NonSerialized]
	public static Dictionary<int, int> lvToHeroExpToLvDic = new Dictionary<int, int>();

	public AchievementController()
	{
		missionList = new List<AchievementInfoScript>();
	}

	public virtual void Awake()
	{
		instance = this;
	}

	public virtual void Start()
	{
		DataManager.LoadProfile();
		SetupExpToNextLv();
		SetupAchievements();
		if (MissionController.GetIsUpdate())
		{
			StartShowSelected();
		}
	}

	public virtual void Update()
	{
	}

	public virtual void SetupAchievements()
	{
		foreach (MissionObject missionObject in DataManager.mission.objects)
		{
			GameObject gameObject = NGUITools.AddChild(grid.gameObject, Resources.Load("UI/AchievementPF") as GameObject);
			AchievementInfoScript component = (AchievementInfoScript)gameObject.GetComponent(typeof(AchievementInfoScript));
			component.SetupInfo(ProgressManager.GetMission(missionObject.ID), mainScrollView);
			missionList.Add(component);
		}
		grid.repositionNow = true;
	}

	public virtual void OpenAchievementPopup()
	{
		UpdateAchievementsLanguage();
		achievementPanel.GetComponent<Animation>().Play("UI - Move Down To Center");
		StopShowSelected();
		MenuController.instance.MoveOptionPanelOut();
		// The overlay appears half a second after opening; closing cancels it if still pending.
		Invoke("OpenBlackAlpha", 0.5f);
		if (MissionController.GetIsUpdate())
		{
			UpdateAchievements();
		}
		// Later opens skip UpdateAchievements until something sets the flag again.
		MissionController.SetIsUpdate(false);
	}

	public virtual void OpenBlackAlpha()
	{
		blackAlpha.gameObject.SetActive(true);
	}

	public virtual void UpdateAchievementsLanguage()
	{
		foreach (AchievementInfoScript achievementInfoScript in missionList)
		{
			achievementInfoScript.UpdateTextLanguage();
		}
	}

	public virtual void UpdateAchievements()
	{
		foreach (AchievementInfoScript achievementInfoScript in missionList)
		{
			achievementInfoScript.UpdateMission();
		}
	}

	public virtual void CloseAchievementPopup()
	{
		if (IsInvoking("OpenBlackAlpha"))
		{
			CancelInvoke("OpenBlackAlpha");
		}
		blackAlpha.gameObject.SetActive(false);
		achievementPanel.GetComponent<Animation>().Play("UI - Move Up To Hide");
		MenuController.instance.MoveOptionAndAchievementPanelIn();
	}

	public virtual void SetupExpToNextLv()
	{
		// Adding again would throw on duplicate keys.
		if (lvToHeroExpToLvDic.Count != 0)
		{
			return;
		}
		foreach (Hero hero in DataManager.heroConfig.heroList)
		{
			string[] array = hero.Id.Split('_');
			if (!(array[0] == "100"))
			{
				continue;
			}
			// For example, hero id "100_5" with ExpToLv 300 stores key 5 mapped to 300.
			lvToHeroExpToLvDic.Add(int.Parse(array[1]), hero.ExpToLv);
		}
	}

	public static void StartShowSelected()
	{
		instance.StartCoroutine(instance.StartShowUnlockAchievement());
	}

	public virtual IEnumerator StartShowUnlockAchievement()
	{
		Color color = unlockAchievementLB.color;
		color.a = 0f;
		unlockAchievementLB.color = color;
		isStart = true;
		// Each pass fades in for one second and out for one, until StopShowSelected clears
		// isStart.
		while (isStart)
		{
			TweenAlpha.Begin(unlockAchievementLB.gameObject, 1f, 1f);
			yield return new WaitForSeconds(1f);
			TweenAlpha.Begin(unlockAchievementLB.gameObject, 1f, 0f);
			yield return new WaitForSeconds(1f);
		}
	}

	public static void StopShowSelected()
	{
		if (instance.isStart)
		{
			Debug.Log("StopShowSelected");
			instance.isStart = false;
			instance.StopCoroutine("StartShowUnlockAchievement");
			// Resets alpha so the label stays hidden wherever the blink stopped.
			Color color = instance.unlockAchievementLB.color;
			color.a = 0f;
			instance.unlockAchievementLB.color = color;
		}
	}
}
