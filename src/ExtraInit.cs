/*
 * One second after Start, loads sceneToLoad asynchronously with activation held back and mirrors
 * the load progress on the slider until Unity reports 0.9, where a held load waits. It then fills
 * the bar for one frame, allows activation and calls PB.Init.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ExtraInit : MonoBehaviour
{
	public string sceneToLoad;
	public UISlider slider;
	
	private string expPath, mainPath, patchPath;
	private bool downloadStarted;
	
	public virtual IEnumerator LoadScene() {
		var asyn = Application.LoadLevelAsync(sceneToLoad);
		
		asyn.allowSceneActivation = false;

		while (asyn.progress < 0.9f) {
			slider.sliderValue = asyn.progress;
			yield return null;
		}
		
		slider.sliderValue = 1f;
		
		yield return null;		
		
		asyn.allowSceneActivation = true;
		
		NorriLix.PB.Init();
	}
	
	public virtual IEnumerator Start() {
		yield return new WaitForSeconds(1);
		
		StartCoroutine(LoadScene());
	}
}
