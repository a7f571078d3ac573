/*
 * When play starts, loads the description text asset, shows the play panel, and hides the
 * fortresses whose saved flag is 0. BackToMenu loads the menu scene.
 */
using System;
using UnityEngine;
using Parse;

// controller สนามเมื่อ strikemode
[Serializable]
public class BattleFieldGamePlayController:MonoBehaviour
{
	public GameObject gamePlayPanel;
	public virtual void  Start ()
	{
        TextManager.LoadTextAssetName("description");
		gamePlayPanel.SetActive (true);
		BattleFieldController.instance.SetUpGamePlayFortress ();
	}

	public virtual void  Update ()
	{
		
	}

	public virtual void BackToMenu ()
	{
		ScreenController.DownloadScene ("Menu Scene");
	}
}
