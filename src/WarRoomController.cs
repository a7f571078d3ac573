/*
 * Drives a war room screen from saved profile data. Awake registers the static instance and
 * indexes unit widgets by type. Start then loads the profile, fills the widgets and the per-wave
 * unit total, derives the wave delay range from hero level, and loads a screenshot asynchronously.
 * Plus and minus buttons change the delay and save it each time. Unit widgets report changes
 * through AddCurrentUnitPerWave, which keeps the label and button states in step. Opening the
 * panels recomputes the per-wave cap, and the two navigation methods set a battlefield mode before
 * loading a scene.
 */
using UnityEngine;
using System.Collections;
using NorriLix.Cloud;
using System.Collections.Generic;
using System.IO;

[System.Serializable]
public class WarRoomController : MonoBehaviour
{
	
	/// <summary>
	/// Assigned in Awake, so the most recently awakened controller wins.
	/// </summary>
	public static WarRoomController instance ;
	public GameObject leftWarRoomPanel ;
	public GameObject rightWarRoomPanel ;
	public GameObject bottomWarRoomPanel ;
	 
	public UILabel waveDelayLB ;
	public UIImageButton minusWaveDelayBT ; 
	public UIImageButton plusWaveDelayBT ; 
	
	public UILabel battlefieldUnavailabelLB ;
	public UITexture screenShotTexture ;
	public UIImageButton selectBattleFieldBT ;
	public UIImageButton editBattleFieldBT ;
	
	public UILabel unitPerWaveShowLB ;
	
	public List<BattleFieldUnitInfoScript> bfUnitInfoList = new List<BattleFieldUnitInfoScript>();
	/// <summary>
	/// Built in Awake from bfUnitInfoList. A duplicate unitType throws there, and a saved unit ID
	/// with no matching widget throws during setup.
	/// </summary>
	Dictionary<string,BattleFieldUnitInfoScript> typeUnitToBFUnitInfoDic = new Dictionary<string, BattleFieldUnitInfoScript>();
	
	[HideInInspector]
	public int maxUnitPerWave ;
	[HideInInspector]
	public int currentUnitPerWave ;
	[HideInInspector]
	public int waveDelay ;
	
	/// <summary>
	/// True only on exact equality, so a total above the cap returns false.
	/// </summary>
	public bool IsMax(){
		return maxUnitPerWave == currentUnitPerWave ;
	}
	/// <summary>
	/// Equals maxWaveDelay minus hero level integer-divided by 3; for example, level 10 gives 20 -
	/// 3 = 17.
	/// </summary>
	int minWaveDelay ;
	int maxWaveDelay = 20 ;
	/// <summary>
	/// Runs before Start, so the lookup dictionary is complete before SetupWarRoomController reads
	/// it.
	/// </summary>
	public virtual void Awake(){
 		instance = this ;
		
		foreach(BattleFieldUnitInfoScript tempBFUnitInfo in bfUnitInfoList){
			typeUnitToBFUnitInfoDic.Add(tempBFUnitInfo.unitType,tempBFUnitInfo) ;		
		}
	}

	public virtual void Start() {
		// The profile must be loaded before setup reads DataManager.battleField and
		// DataManager.hero.
		DataManager.LoadProfile() ;
		
		SetupWarRoomController() ;
		StartCoroutine(SetupTexture()) ;
	}
	
	
	public virtual void Update () {
	
	}
	
	

	/// <summary>
	/// Reads WarScreenShot.png from the Data folder under Application.dataPath. On success it shows
	/// the texture sized to its parent sprite; otherwise it logs the error and shows the
	/// unavailable label.
	/// </summary>
	public virtual IEnumerator SetupTexture(){
		string url = Path.Combine(Application.dataPath,"Data") ;
		url = Path.Combine(url,"WarScreenShot.png") ;
        url = "file://" + url;
		
  		WWW www = new WWW(url);
        yield return www;
		if(www.error == null){
			screenShotTexture.gameObject.SetActive(true) ;
			battlefieldUnavailabelLB.gameObject.SetActive(false) ;
			// The 4x4 texture is only a holder, because LoadImageIntoTexture resizes it to the
			// loaded image.
			screenShotTexture.mainTexture = new Texture2D(4, 4);
			www.LoadImageIntoTexture((Texture2D)screenShotTexture.mainTexture);
			screenShotTexture.width = (screenShotTexture.transform.parent.GetComponent<UISprite>()).width ;
			screenShotTexture.height = (screenShotTexture.transform.parent.GetComponent<UISprite>()).height ;
		}else{
			Debug.Log(www.error);
			screenShotTexture.gameObject.SetActive(false) ;
			battlefieldUnavailabelLB.gameObject.SetActive(true) ;
		}		
	}
	
	
	public virtual void SetupWarRoomController(){
		
		//Setup Unit Per Wave
		currentUnitPerWave = 0 ;
		// Sums Amount over the saved units; for example, amounts 2 and 3 give a total of 5.
		foreach(BattleUnitObject tempUnitObject in DataManager.battleField.Units){
			typeUnitToBFUnitInfoDic[tempUnitObject.ID].SetInfo(tempUnitObject) ;
			currentUnitPerWave += tempUnitObject.Amount ;
		}
		
		//Setup Wave Delay
		minWaveDelay = maxWaveDelay - DataManager.hero.Level/3 ;
		// A stored delay of 0 counts as unset, so the minimum is used and saved.
		if(DataManager.battleField.WaveDelay == 0){
			waveDelay = minWaveDelay ;
			DataManager.battleField.WaveDelay = waveDelay ;
			DataManager.SaveProfile() ;
		}else{
			waveDelay = DataManager.battleField.WaveDelay ;
		}

		UpdateMaxUnitPerWave() ;
	}

	public virtual void UpdateMaxUnitPerWave(){
		foreach(Hero tempHero in DataManager.heroConfig.heroList){
			string[] arraylvHero = tempHero.Id.Split('_') ;
			// Takes the level from the segment after the first underscore of the hero Id. An Id
			// with no underscore or a non-numeric segment throws.
			if(DataManager.hero.Level == int.Parse(arraylvHero[1])){
				// Integer division, so MaxUnitCreate 10 gives 3. If no hero matches, the previous
				// value stays.
				maxUnitPerWave = (tempHero.MaxUnitCreate) /3 ;
				break ;
			}
		}
		if(maxUnitPerWave<1)maxUnitPerWave = 1 ;
		
		//Setup Wave Delay
		minWaveDelay = maxWaveDelay - DataManager.hero.Level/3 ;
		
 		SetupLabel() ;
		CheckCanUseMPUnitPerWave() ;
		CheckCanUseUpdateDelayButton() ;
	}
	
	
	
	public virtual void CheckCanUseMPUnitPerWave(){
		foreach(BattleFieldUnitInfoScript tempUnitScript in bfUnitInfoList){
			tempUnitScript.CheckCanUseButton() ;
		}
	}
	
	/// <summary>
	/// Does no clamping; widgets rely on CheckCanUseButton to stop them from passing the cap.
	/// </summary>
	public virtual void AddCurrentUnitPerWave(int amount){
		currentUnitPerWave += amount ;
		SetupLabel() ;
		CheckCanUseMPUnitPerWave() ;
	}
	
	public virtual void SetupLabel(){
		unitPerWaveShowLB.text = (TextManager.GetText("UnitPerWaveTopic") + currentUnitPerWave + "/" + maxUnitPerWave) ;
		waveDelayLB.text = (waveDelay + " " + TextManager.GetText("Seconds")) ;

	}
	
	/// <summary>
	/// Any other object leaves the delay as it is but still saves and refreshes. The range holds
	/// only because the buttons are disabled at the limits.
	/// </summary>
	public virtual void UpdateDelay(GameObject btObj){
		if(btObj == plusWaveDelayBT.gameObject){
			waveDelay += 1 ;
		}else if(btObj == minusWaveDelayBT.gameObject){
			waveDelay -= 1 ;
		}
		DataManager.battleField.WaveDelay = waveDelay ;
		DataManager.SaveProfile() ;
		SetupLabel() ;
		CheckCanUseUpdateDelayButton() ;
		
	}
	
	public virtual void CheckCanUseUpdateDelayButton(){
		// For example, with min 17 and delay 17, minus is disabled and plus is enabled while the
		// delay is below 20.
		if(waveDelay > minWaveDelay){
			minusWaveDelayBT.isEnabled = true ;
		}else{
			minusWaveDelayBT.isEnabled = false ;
		}
		
		if(waveDelay < maxWaveDelay){
			plusWaveDelayBT.isEnabled = true ;
		}else{
			plusWaveDelayBT.isEnabled = false ;
		}
	}
	
	
	
	public virtual void OpenWarRoomPanel(float lenght){
		// Calls by method name, so renaming InvokeOpenWarRoomPanel breaks this delayed call.
		Invoke("InvokeOpenWarRoomPanel",lenght) ;
	}
	
	public virtual void InvokeOpenWarRoomPanel(){
		leftWarRoomPanel.SetActive(true) ;
		rightWarRoomPanel.SetActive(true) ;
		bottomWarRoomPanel.SetActive(true) ;
		
		// Recomputes the cap, labels and button states each time the panels open.
		UpdateMaxUnitPerWave() ;
	}
	
	public virtual void CloseWarRoomPanel(){
		leftWarRoomPanel.SetActive(false) ;
		rightWarRoomPanel.SetActive(false) ;
		bottomWarRoomPanel.SetActive(false) ;
	}
	
	public virtual void GoToEditBattleField(){
		// Both navigation methods load the same scene and differ only in the static mode set
		// beforehand.
		BattleFieldController.state = BattleFieldController.EditFieldMode ;
		ScreenController.DownloadScene("BattleField 09") ;
	}
	
	public virtual void GoToTestStrike(){
		BattleFieldController.state = BattleFieldController.TestStrikeMode ;
		ScreenController.DownloadScene("BattleField 09") ;
	}

}
