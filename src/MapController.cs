/*
 * Builds the stage map of the menu and drives the wizard avatar on it. Start reads saved star
 * counts, creates one button per configured level and places the wizard before the first locked
 * stage. Update opens the map panel once the camera's transition clip into the map ends, and
 * closes it when the menu leaves the map state. Buttons call MoveToStage to walk the wizard, or
 * GoToStage to warp it and, three seconds later, fade out and load the stage's scene. The pending
 * Invoke and onLoadScene block new requests while that happens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MapController : MonoBehaviour
{
	[NonSerialized]
	private static MapController instance;

	public int percentCanPlay = 10;

	public int mapCount = 5;

	public int maxAllMapCount = 50;

	private int maxPosMap;

	public UILabel mapLabel;

	public GameObject flagBTPF;

	public GameObject mapPanel;

	public GameObject blackBGObj;

	public GameObject blockBG;

	public GameObject map;

	public WizardMapController wizardControl;

	private Dictionary<int, int> levelToCountStarDic = new Dictionary<int, int>();

	private List<StageBTInfo> stageBTInfoList = new List<StageBTInfo>();

	private StageBTInfo currentStage;

	private bool inMapTab;

	private string clipStr = string.Empty;

	private bool onLoadScene;

	/// <summary>
	/// True while a stage load is scheduled or running. It relies on instance being set in Awake.
	/// </summary>
	public static bool thisLoadScene()
	{
		return ((!instance.IsInvokingLoadStage() && !instance.onLoadScene) ? 0 : 1) != 0;
	}

	public virtual bool IsInvokingLoadStage()
	{
		return IsInvoking("InvokeToLoadStage");
	}

	public virtual void Awake()
	{
		instance = this;
	}

	public virtual void Start()
	{
		EventManager.OnEnterMenu();
		BlackAlphaController.FadeIn(3);
		int totalStars = 0;
		LevelStar levelStar;
		// Maps each saved level id to its stars and sums the non-negative counts. A repeated id
		// makes Dictionary.Add throw.
		IEnumerator starEnumerator = UnityRuntimeServices.GetEnumerator(DataManager.level.levelList);
		while (starEnumerator.MoveNext())
		{
			levelStar = (LevelStar)RuntimeServices.Coerce(starEnumerator.Current, typeof(LevelStar));
			levelToCountStarDic.Add(UnityBuiltins.parseInt(levelStar.Id), levelStar.Star);
			UnityRuntimeServices.Update(starEnumerator, levelStar);
			if (levelStar.Star >= 0)
			{
				totalStars += levelStar.Star;
				UnityRuntimeServices.Update(starEnumerator, levelStar);
			}
		}
		int stageIndex = 0;
		Transform[] stageTransforms = new Transform[DataManager.levelConfig.levelList.Count];
		bool searchStart = true;
		Level level;
		IEnumerator levelEnumerator = UnityRuntimeServices.GetEnumerator(DataManager.levelConfig.levelList);
		while (levelEnumerator.MoveNext())
		{
			level = (Level)RuntimeServices.Coerce(levelEnumerator.Current, typeof(Level));
			GameObject stageObj = NGUITools.AddChild(map, flagBTPF);
			stageObj.name = (flagBTPF.gameObject.name + " : " + (stageIndex + 1));
			StageBTInfo stageBTInfo = (StageBTInfo)stageObj.GetComponent(typeof(StageBTInfo));
			int levelId = UnityBuiltins.parseInt(level.Id);
			UnityRuntimeServices.Update(levelEnumerator, level);
			// Minus one marks a level, or its predecessor, that has no saved record.
			int countStar = -1;
			int lastCountStar = -1;
			if (levelToCountStarDic.ContainsKey(levelId))
			{
				countStar = levelToCountStarDic[levelId];
			}
			if (levelToCountStarDic.ContainsKey(levelId - 1))
			{
				lastCountStar = levelToCountStarDic[levelId - 1];
			}
			stageBTInfo.SetInfo(level, countStar, lastCountStar, totalStars);
			UnityRuntimeServices.Update(levelEnumerator, level);
			stageBTInfo.mainMapController = this;
			((UIDragScrollView)stageObj.GetComponent(typeof(UIDragScrollView))).scrollView = (UIScrollView)map.transform.parent.GetComponent(typeof(UIScrollView));
			stageBTInfoList.Add(stageBTInfo);
			// The first disabled button ends the search, and the wizard starts on the button
			// before it. If no button is disabled, it starts on the last one.
			if (searchStart && !stageBTInfo.GetEnabled())
			{
				SetStartWizard(stageBTInfoList.IndexOf(stageBTInfo) - 1);
				searchStart = false;
			}
			stageTransforms[stageIndex] = stageObj.transform;
			stageIndex++;
		}
		if (searchStart)
		{
			SetStartWizard(stageBTInfoList.Count - 1);
			searchStart = false;
		}
		mapPanel.SetActive(false);
		blackBGObj.SetActive(false);
	}

	public virtual void SetStartWizard(int index)
	{
		stageBTInfoList[index].WarpToStageStart();
		currentStage = stageBTInfoList[index];
		wizardControl.SetupTargetForStart(stageBTInfoList[index].levelInfo.Waypoint, stageBTInfoList[index].gameObject);
		// True only when the button's local y lies strictly between 0 and 3288. Then the panel
		// shifts to -y and the clip centre moves to y, so y 1000 gives panel y -1000.
		if (!(stageBTInfoList[index].transform.localPosition.y * -1 >= 0) && !(stageBTInfoList[index].transform.localPosition.y * -1 <= -3288))
		{
			float panelY = stageBTInfoList[index].transform.localPosition.y * -1;
			Vector3 localPosition = mapPanel.transform.localPosition;
			localPosition.y = panelY;
			mapPanel.transform.localPosition = localPosition;
			float clipY = stageBTInfoList[index].transform.localPosition.y;
			Vector4 clipRange = ((UIPanel)mapPanel.GetComponent(typeof(UIPanel))).clipRange;
			clipRange.y = clipY;
			((UIPanel)mapPanel.GetComponent(typeof(UIPanel))).clipRange = clipRange;
		}
	}

	public virtual void Update()
	{
		// Remembers which transition clip into the map is playing, then opens the panel only once
		// that clip has stopped.
		if (!inMapTab && MenuController.GetState() == "MAP")
		{
			if (Camera.main.GetComponent<Animation>().IsPlaying("basetomap_n"))
			{
				clipStr = "basetomap_n";
			}
			else if (Camera.main.GetComponent<Animation>().IsPlaying("citytomap_n"))
			{
				clipStr = "citytomap_n";
			}
			else if (Camera.main.GetComponent<Animation>().IsPlaying("herotomap_n"))
			{
				clipStr = "herotomap_n";
			}
			else if (Camera.main.GetComponent<Animation>().IsPlaying("maptosocial_n"))
			{
				clipStr = "maptosocial_n";
			}
			// No clip has been seen yet, so keep polling on later frames.
			if (clipStr == string.Empty)
			{
				return;
			}
			if (clipStr == "basetomap_n" && !Camera.main.GetComponent<Animation>().IsPlaying("basetomap_n") || (clipStr == "citytomap_n" && !Camera.main.GetComponent<Animation>().IsPlaying("citytomap_n") || (clipStr == "herotomap_n" && !Camera.main.GetComponent<Animation>().IsPlaying("herotomap_n") || clipStr == "maptosocial_n" && !Camera.main.GetComponent<Animation>().IsPlaying("maptosocial_n"))))
			{
				OpenMapPanel();
				inMapTab = true;
			}
		}
		else if (inMapTab && MenuController.GetState() != "MAP")
		{
			// Leaving the map state undoes what OpenMapPanel set up.
			BlackAlphaController.FadeWhiteIn(1f);
			wizardControl.RemoveChild();
			mapPanel.SetActive(false);
			blackBGObj.SetActive(false);
			inMapTab = false;
			mapLabel.gameObject.SetActive(false);
		}
		if (inMapTab)
		{
			CheckShowLabel();
		}
	}

	public virtual void OpenMapPanel()
	{
		BlackAlphaController.FadeWhiteIn(1f);
		mapPanel.SetActive(true);
		blackBGObj.SetActive(true);
		StageBTInfo stageBTInfo;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(stageBTInfoList);
		while (enumerator.MoveNext())
		{
			stageBTInfo = (StageBTInfo)RuntimeServices.Coerce(enumerator.Current, typeof(StageBTInfo));
			stageBTInfo.CheckShowStartBT();
			UnityRuntimeServices.Update(enumerator, stageBTInfo);
		}
		wizardControl.AddChild();
	}

	public virtual void MoveToStage(StageBTInfo stageBTInfo)
	{
		// Ignored once a load is scheduled or running.
		if (IsInvoking("InvokeToLoadStage") || onLoadScene)
		{
			return;
		}
		// The stage being left runs HideShowStarBT before the wizard walks to the new stage's
		// waypoint.
		if (currentStage)
		{
			currentStage.HideShowStarBT();
		}
		wizardControl.SetToMove(stageBTInfo.levelInfo.Waypoint);
		currentStage = stageBTInfo;
	}

	public virtual void GoToStage(StageBTInfo stageBTInfo)
	{
		if (IsInvoking("InvokeToLoadStage") || onLoadScene)
		{
			return;
		}
		wizardControl.WarpTo(stageBTInfo.levelInfo.Waypoint, stageBTInfo.gameObject);
		currentStage = stageBTInfo;
		MenuController.ShowPopup();
		wizardControl.SetSpell();
		// Blocks input and scrolling during the three-second wait.
		blockBG.SetActive(true);
		((UIScrollView)mapPanel.GetComponent(typeof(UIScrollView))).enabled = false;
		Invoke("InvokeToLoadStage", 3f);
	}

	public virtual void InvokeToLoadStage()
	{
		// Prevents a second coroutine if the invoke fires after loading has begun.
		if (!onLoadScene)
		{
			StartCoroutine(FadeAndLoadScene());
		}
	}

	public virtual IEnumerator FadeAndLoadScene()
	{
		// Set before the fade, so MoveToStage, GoToStage and thisLoadScene see the load as under
		// way at once.
		onLoadScene = true;
		LevelSetup.levelIndexToSet = UnityBuiltins.parseInt(currentStage.levelInfo.Id);
		BlackAlphaController.FadeOut(0.5f);
		// The scene request waits until the half-second fade has finished.
		yield return new WaitForSeconds(0.5f);
		EventManager.OnExitMenu();
		ScreenController.DownloadScene(currentStage.levelInfo.NameStage);
	}

	public virtual void CheckShowLabel()
	{
		// Texture height times (mapCount - 1), so 2048 and 5 give 8192. The value stays cached
		// once it is nonzero.
		if (maxPosMap == 0)
		{
			maxPosMap = ((UITexture)map.GetComponent(typeof(UITexture))).height * (mapCount - 1);
		}
		// Shows the label once the panel has scrolled past percentCanPlay percent of that range.
		// With 10 and 8192 the limit is -819.2, so panel y -1000 shows the label and -500 hides
		// it.
		if (!(mapPanel.transform.localPosition.y >= (float)percentCanPlay * 1f / 100f * maxPosMap * -1))
		{
			mapLabel.gameObject.SetActive(true);
		}
		else
		{
			mapLabel.gameObject.SetActive(false);
		}
	}
}
