/*
 * Runs one city building's repair and upgrade popup and shows its unit models. Start reads the
 * saved level for barrackName from the hero profile, and PlaceAllyModel puts a copy of the
 * matching unit prefab at each standing position. A click in the city state opens the popup after
 * a short delay and fills it with prices from nextLevelToCostDic. Upgrade charges money or gems,
 * raises the saved level, saves the profile and refreshes the labels and models. The onRepairing
 * flag is set by the two coroutines, and while it is set, Upgrade and ClosePopup are blocked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;

public class BarrackController : MonoBehaviour {
	
	public string barrackName;
	
	public GameObject newBarrack;
	public GameObject oldBarrack;
	public GameObject selecter;
	
	public GameObject panelPopup;
	
	public UIImageButton upgradeGBT;
	public UIImageButton upgradeMBT;
	
	public UILabel lvLabel;
	public UILabel descLabel;
	public UILabel cheerLabel;
	
	public int		moneyForRepair;
	
	int level;
	/// <summary>
	/// Seconds the close tween waits before MenuController.ClosePopup; starts at 1 and is replaced
	/// in Awake by the PopupAnimationScript duration, truncated to int, so 0.5 becomes 0.
	/// </summary>
	int duration;
	
	public bool unlock;
	/// <summary>
	/// While true, Upgrade and ClosePopup do nothing; DelayBeforeAction sets it for one second
	/// after opening and DelayAfterRepair sets it until the built model appears.
	/// </summary>
	bool onRepairing;
	
	/// <summary>
	/// Keyed by the level to reach: element 0 is the money price and element 1 the gem price, both
	/// read with int.Parse; key 1 is the repair price, and a missing key level+1 marks max level.
	/// </summary>
	public Dictionary<int, Array>		nextLevelToCostDic;
	public Dictionary<int, string>		levelToBarrackIDDic;
	/// <summary>
	/// The Id of each entry is compared as an integer with CityController.levelStage to decide
	/// whether money can buy that level.
	/// </summary>
	public Dictionary<int, LevelCity>	levelToBuildingInfoDic;
	
	public GameObject[] standingPosition;
	
	public GameObject particleBuildObj1;
	public float particle1Duration;
	
	public GameObject particleBuildObj2;
	public float particle2Duration;
	
	public	BarrackController()
	{
		nextLevelToCostDic		= new Dictionary<int, Array>();
		levelToBarrackIDDic		= new Dictionary<int, string>();
		levelToBuildingInfoDic	= new Dictionary<int, LevelCity>();
		duration				= 1;
	}
	
	/// <summary>
	/// Swaps the ruined model for the built one at once, without the particle sequence of
	/// DelayAfterRepair.
	/// </summary>
	public void Unlock()
	{
		unlock = true;
		oldBarrack.SetActive(false);
		newBarrack.SetActive(true);
	}

	public void Awake ()
	{
		panelPopup.SetActive(false);
		
		duration = (int)((PopupAnimationScript) this.gameObject.GetComponent(typeof(PopupAnimationScript))).duration;
		
		selecter.SetActive(false);
	}
	
	public void Start ()
	{	
		DataManager.LoadProfile();
		
		if(barrackName == "Farm")
			level = DataManager.hero.LevelFarm;
		else if(barrackName == "Archer")
			level = DataManager.hero.LevelArcher;
		else if(barrackName == "Warrior")
			level = DataManager.hero.LevelWarrior;
		else if(barrackName == "Heavy")
			level = DataManager.hero.LevelHeavy;
		else if(barrackName == "Ranger")
			level = DataManager.hero.LevelRanger;
		else if(barrackName == "Knight")
			level = DataManager.hero.LevelKnight;
		
		PlaceAllyModel(level);
	}
	
	public void PlaceAllyModel(int level)
	{
		GameObject prefab = null;
		
		// Only levels above zero load a prefab, from a path such as "Unit/UnitAllies - Archer 2"
		// for level 2; Farm and unknown names leave prefab null, so nothing is placed.
		if(level > 0)
			if(barrackName == "Archer")
				prefab = Resources.Load("Unit/UnitAllies - Archer "+level, typeof(GameObject)) as GameObject;
			else if(barrackName == "Warrior")
				prefab = Resources.Load("Unit/UnitAllies - Warrior "+level, typeof(GameObject)) as GameObject;
			else if(barrackName == "Heavy")
				prefab = Resources.Load("Unit/UnitAllies - Heavy "+level, typeof(GameObject)) as GameObject;
			else if(barrackName == "Ranger")
				prefab = Resources.Load("Unit/UnitAllies - Ranger "+level, typeof(GameObject)) as GameObject;
			else if(barrackName == "Knight")
				prefab = Resources.Load("Unit/UnitAllies - Knight "+level, typeof(GameObject)) as GameObject;
		
		if(prefab != null) {
			for(int i=0; i<standingPosition.Length; i++) {
				// Removes the previous model so that re-placing after an upgrade replaces it
				// instead of stacking; only the first child is destroyed.
				if (standingPosition[i].transform.GetChildCount() > 0) GameObject.DestroyImmediate(standingPosition[i].transform.GetChild(0).gameObject);
				
				GameObject go = GameObject.Instantiate(prefab, standingPosition[i].transform.position, prefab.transform.rotation) as GameObject;
				
				// Strips the gameplay parts so the copy stands still as decoration.
				GameObject.DestroyImmediate(go.GetComponent(typeof(UnitScript)) as UnitScript);
				GameObject.DestroyImmediate(go.GetComponent(typeof(NavMeshAgent)) as NavMeshAgent);
				GameObject.DestroyImmediate(go.transform.FindChild("enemyList").gameObject);
				
				// Set before parenting, so this is the rotation in world space.
				go.transform.localEulerAngles = new Vector3(0, 90, 0);
				go.transform.parent = standingPosition[i].transform;
			}
		}
	}

	public void Update ()
	{
		
	}
	
	public void OnMouseDown() 
	{
		// Ignores clicks outside the city state, while the camera animation plays, or while
		// another popup is open.
		if(MenuController.GetState () != "CITY" || Camera.main.GetComponent<Animation>().isPlaying || MenuController.showPopup)	return;
		
		Ray ray = GameObject.Find("Camera").GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = new RaycastHit();
		// If the ray hits another collider first, the click is dropped; if it hits nothing, the
		// popup still opens.
		if (Physics.Raycast(ray, out hit, Mathf.Infinity))
		{
			if(hit.collider.gameObject != this.gameObject) return;
		}
		MenuController.ShowPopup();
		selecter.SetActive(true);
		
		Invoke("InvokeShowPopup",0.2f);
	}

	public void InvokeShowPopup()
	{
		this.gameObject.SendMessage("OpenTweenPopup", panelPopup);
		// Blocks Upgrade and ClosePopup for the first second, while the popup tweens in.
		StartCoroutine(DelayBeforeAction(1));
		if(this.unlock)
		{
			if(IsMaxLevel()) 
			{
				upgradeMBT.gameObject.SetActive(false);
				upgradeGBT.gameObject.SetActive(false);
				
				lvLabel.text = "[00ff24]"+TextManager.GetText("Level")+" "+TextManager.GetText("Max");
				
				cheerLabel.text = "";
			}
			else 
			{
				UpdateBuyByMoneyButton();
				// Shows the gem price of the next level; at level 2 this reads
				// nextLevelToCostDic[3][1].
				upgradeGBT.gameObject.transform.Find("Label").GetComponent<UILabel>().text = ""+((Array) nextLevelToCostDic[level+1])[1];
				
				lvLabel.text = "[00ff24]"+TextManager.GetText("Level")+" "+level;
				
				cheerLabel.text = TextManager.GetText("Cheer");
			}
		}
		else
		{
			UpdateBuyByMoneyButton();
			// A locked barrack shows the repair price stored under key 1.
			upgradeGBT.gameObject.transform.Find("Label").GetComponent<UILabel>().text = ""+((Array) nextLevelToCostDic[1])[1];
			
			lvLabel.text = "[ff0000]"+TextManager.GetText("Destroy");
				
			cheerLabel.text = TextManager.GetText("Repair "+barrackName);
		}
	}
	
	public void Upgrade(GameObject btObj) 
	{
		if(!this.onRepairing)
		{
			// Reads the button name after the "Button" prefix: "ButtonM" pays with money, and any
			// other name pays with gems.
			if(btObj.name.Substring("Button".Length) == "M"){
				// When funds are short, the in-app panel opens and nothing else changes.
				if(DataManager.hero.Money < int.Parse(((Array)nextLevelToCostDic[level+1])[0].ToString()))
				{
					((InAppController) GameObject.Find("_Controller").GetComponent(typeof(InAppController))).OpenInAppPanel();
					return;
				}
				DataManager.hero.Money -= int.Parse(((Array)nextLevelToCostDic[level+1])[0].ToString());
			}
			else 
			{
				if(DataManager.hero.Gem < int.Parse(((Array)nextLevelToCostDic[level+1])[1].ToString()))
				{
					((InAppController) GameObject.Find("_Controller").GetComponent(typeof(InAppController))).OpenInAppPanel();
					return;
				}
				DataManager.hero.Gem -= int.Parse(((Array)nextLevelToCostDic[level+1])[1].ToString());
			}
			
			if(barrackName == "Farm")
				DataManager.hero.LevelFarm += 1;
			else if(barrackName == "Warrior")
				DataManager.hero.LevelWarrior += 1;
			else if(barrackName == "Archer")
				DataManager.hero.LevelArcher += 1;
			else if(barrackName == "Heavy")
				DataManager.hero.LevelHeavy += 1;
			else if(barrackName == "Ranger")
				DataManager.hero.LevelRanger += 1;
			else if(barrackName == "Knight")
				DataManager.hero.LevelKnight += 1;
			
			level ++;
			
			// Reaching level 1 is the repair: ClosePopup runs before DelayAfterRepair sets
			// onRepairing, because ClosePopup does nothing while that flag is set.
			if(level == 1){
				this.ClosePopup();
				StartCoroutine_Auto(DelayAfterRepair((float)1));
			}
			
			MissionController.ReportMenuMission();
			if(MissionController.GetIsUpdate()) AchievementController.StartShowSelected();

			// The event name uses the ID of the level just reached.
			StatManager.LogEvent("Repair "+levelToBarrackIDDic[level]);
			DataManager.SaveProfile();
			MoneyAndGemScript.SetMoneyAndGem();
			
			// Both lookups need the key level+1, so prices refresh only when another level exists.
			if(!IsMaxLevel())
			{
				UpdateBuyByMoneyButton();
				upgradeGBT.gameObject.transform.Find("Label").GetComponent<UILabel>().text = ""+((Array) nextLevelToCostDic[level+1])[1];
			}
			
			lvLabel.text = "[00ff24]"+TextManager.GetText("Level")+" "+level;
			
			cheerLabel.text = TextManager.GetText("Cheer");
			// At max level this overrides the labels set just above and hides both buttons.
			if(IsMaxLevel()) 
			{
				upgradeMBT.gameObject.SetActive(false);
				upgradeGBT.gameObject.SetActive(false);
				
				lvLabel.text = "[00ff24]"+TextManager.GetText("Level")+" "+TextManager.GetText("Max");
				
				cheerLabel.text = "";
			}
			
			PlaceAllyModel(level);
		}
	}
	
	public void ClosePopup() 
	{
		if(!this.onRepairing)
		{
			this.gameObject.SendMessage("CloseTweenPopup", panelPopup);
			Invoke("InvokeClosePopup",duration);
			selecter.SetActive(false);
		}
	}
	
	public void InvokeClosePopup()
	{
		MenuController.ClosePopup();
	}
	
	public bool IsMaxLevel()
	{
		// With cost keys 1 to 3, level 3 is max because key 4 is missing.
		return !nextLevelToCostDic.ContainsKey(level+1);
	}
	
	public void UpdateBuyByMoneyButton()
	{
		// If the next level's Id is 5 and levelStage is 3, the money button is disabled and
		// labeled "Stage 5"; the gem button is not touched.
		if(int.Parse(levelToBuildingInfoDic[level+1].Id) > CityController.levelStage){
			upgradeMBT.isEnabled = false;
			upgradeMBT.gameObject.transform.Find("Label").GetComponent<UILabel>().text = TextManager.GetText("Stage")+" "+levelToBuildingInfoDic[level+1].Id;
		} else{
			upgradeMBT.isEnabled = true;
			upgradeMBT.gameObject.SetActive(true);
			upgradeMBT.gameObject.transform.Find("Label").GetComponent<UILabel>().text = ""+((Array) nextLevelToCostDic[level+1])[0];
		}
	}
	
	public IEnumerator DelayAfterRepair(float delayTime)
	{
		this.onRepairing = true;
		// Setting unlock here makes later popups show the upgrade view instead of the repair view.
		this.unlock = true;
		this.oldBarrack.SetActive(false);
		
		this.particleBuildObj1.SetActive(true);
		yield return new WaitForSeconds(this.particle1Duration);
		this.particleBuildObj1.SetActive(false);
		
		this.particleBuildObj2.SetActive(true);
		
		this.newBarrack.SetActive(true);
		
		// Cleared before the second particle ends, so the popup can be used while it still plays.
		this.onRepairing = false;
		
		yield return new WaitForSeconds(this.particle2Duration);
		this.particleBuildObj2.SetActive(false);
	}
	
	public IEnumerator DelayBeforeAction(float delayTime)
	{
		onRepairing = true;
		
		yield return new WaitForSeconds(delayTime);
		
		onRepairing = false;
	}

}
