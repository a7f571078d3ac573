/*
 * Runs the stage map. Start enables the stage buttons from the saved stars, and button handlers
 * load the chosen stage or page scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapSceneController : MonoBehaviour {
	
	public UIButton stage1BT;
	public UIButton stage2BT;
	public UIButton stage3BT;
	
	/// <summary>
	/// Key is a level Id whose earned star enables the mapped button; a star on level 1 enables
	/// stage2BT.
	/// </summary>
	Dictionary<int, UIButton> levelToNextBTDic;
	
	public MapSceneController()
	{
		levelToNextBTDic = new Dictionary<int, UIButton>();
	}

	public void Awake ()
	{
		levelToNextBTDic.Add(0, stage1BT);
		levelToNextBTDic.Add(1, stage2BT);
		levelToNextBTDic.Add(2, stage3BT);
	}
	
	public void Start ()
	{
		DataManager.LoadProfile();
		
		// The map button is disabled because the map is the current page.
		GameObject.Find("MapButton").GetComponent<UIButton>().isEnabled = false;
		stage2BT.isEnabled = false;
		stage3BT.isEnabled = false;
		
		foreach(LevelStar item in DataManager.level.levelList)
		{
			if((item as LevelStar).Star > 0 && levelToNextBTDic.ContainsKey(int.Parse((item as LevelStar).Id))){
				levelToNextBTDic[int.Parse((item as LevelStar).Id)].isEnabled = true;
			}
		}
	}
	
	public void Update ()
	{
		
	}
	
	public void GoToStage(GameObject obj)
	{
		// "Stage2" yields "2", which is matched against each configured level Id.
		string levelId = obj.name.Substring("Stage".Length, obj.name.Length - "Stage".Length);
		foreach(Level item in DataManager.levelConfig.levelList)
		{
			if(item.Id == levelId){
				ScreenController.DownloadScene(item.NameStage);
				break;
			}
		}
	}
	
	public void ChangePage(GameObject btObj)
	{
		// "HeroButton" yields "Hero"; only Hero and City load a scene.
		string buttonName = btObj.name.Substring(0, btObj.name.Length - "Button".Length); 
		if(buttonName == "Hero" || buttonName == "City")
			ScreenController.DownloadScene(buttonName);
	}
}
