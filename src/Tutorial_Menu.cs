using UnityEngine;
using System.Collections;

/// <summary>
/// Starts a new player's path from the menu: PlayTimes 1 sends the request for Level 01 through
/// the Loading Scene to the intro CutScene, whose return to the menu then opens Level 01 and its
/// gameplay tutorial (see LoadSceneController.Start).
/// </summary>
[System.Serializable]
public class Tutorial_Menu : MonoBehaviour
{
	public virtual void ActiveTutorial()
	{
		DataManager.hero.PlayTimes = 1;
		DataManager.SaveProfile();
		ScreenController.DownloadScene("Level 01");
	}
}
