/*
 * Runs the level intro in steps: an optional mini tutorial, then an optional boost shop popup,
 * then a dialog cutscene, each closing step starting the next. Dialog pages come from TextManager
 * under keys "Level N-i" or "Defeat Level N-i", are typed one character at a time, and then held
 * for readTime. The forceSkip flag set by Fire1 in Update is shared by every wait loop and cleared
 * by whichever loop uses it, so one tap finishes the typing and the next ends the page. While the
 * UI shows, the camera renders only layer 17.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CutSceneController : MonoBehaviour
{
	public GameObject cutScenePanel;
	public AnimationClip moveInAnimation;
	public AnimationClip moveOutAnimation;
	
	public UILabel cutSceneLabel;
	public UISprite leftSprite;
	public UISprite rightSprite;
	
	public float textSpeed = 3.0f;
	/// <summary>
	/// At 100000 seconds a page almost never times out, so the player in effect taps to move on.
	/// </summary>
	public float readTime = 100000;
	
	/// <summary>
	/// Seconds per typed character: 0.1 / |textSpeed|, so the default of 3 gives about 0.033 s, and
	/// zero falls back to 0.1.
	/// </summary>
	float realTextSpeed;

	bool forceSkip = false;
	
	bool onLoseCutScene = false;

	#region TutorialText


	public GameObject miniTutorPanel;

	public UISprite spriteShow;
	public UILabel descLB;


	



	#endregion

	public void Start ()
	{
		if (textSpeed > 0)
			realTextSpeed = 0.1f / textSpeed;
		else if (textSpeed < 0)
			realTextSpeed = 0.1f / Mathf.Abs (textSpeed);
		else
			realTextSpeed = 0.1f;
		
		// The clips are added under their own names so the later Play(name) calls can find them.
		cutScenePanel.GetComponent<Animation>().AddClip (moveInAnimation, moveInAnimation.name);
		cutScenePanel.GetComponent<Animation>().AddClip (moveOutAnimation, moveOutAnimation.name);
		
		cutSceneLabel.text = string.Empty;
		// These text assets load before any sequence queries TextManager for dialog or tutorial
		// text.
		TextManager.LoadTextAssetName("description");
		TextManager.LoadTextAssetName("tutorial");
		TextManager.LoadTextAssetName("level_dialog");
		TextManager.LoadTextMiniTutorial();
		// The sprite name "null" is how the portraits are blanked.
		leftSprite.spriteName = "null";
		rightSprite.spriteName = "null";
	}

	public void Update()
	{
		if(Input.GetButtonDown("Fire1") && !forceSkip)
		{
			forceSkip = true;
		}
	}

	/// <summary>
	/// True when any level entry whose Id parses to the current level has Star above -1; int.Parse
	/// throws on a non-numeric Id.
	/// </summary>
	public bool CheckShowBoost ()
	{
		foreach (LevelStar star in DataManager.level.levelList) {
			if(int.Parse(star.Id) == GameControl.instance.Level 
			   && star.Star > -1)
			{
				return true;
			}
		}
		return false;
	}

	public void CutSceneActive()
	{
		if(TextManager.CheckHaveMiniTutorForLevel(GameControl.instance.Level))
		{
			StartCoroutine(StartMiniTutorial());
		}
		else if(CheckShowBoost())
		{
			Debug.Log("CheckShowBoost true");
			// The 1 << 17 mask means the camera renders layer 17 alone.
			GameObject.Find("Camera").GetComponent<Camera>().cullingMask = 1 << 17;
			GameControl.Paused();
			BoostShopController.instance.OpenBoostPopup();
		}
		else
		{
			// Clearing the flag stops a tap made before the start from skipping the first page.
			forceSkip = false;
			StartCoroutine (CutSceneSequence ());
		}
	}

	public IEnumerator CutSceneSequence ()
	{ 
		GameControl.Paused();
		cutSceneLabel.text = string.Empty;
		leftSprite.spriteName = "null";
		rightSprite.spriteName = "null";
		GameObject.Find("Camera").GetComponent<Camera>().cullingMask = 1 << 17;
		// The panel slides in after a 1 s delay, and the text starts 0.25 s after the slide-in
		// animation ends.
		yield return new WaitForSeconds(1.0f);
		cutScenePanel.GetComponent<Animation>().Play(moveInAnimation.name);
		yield return new WaitForSeconds (moveInAnimation.length + 0.25f);
		
		int pageLength = TextManager.GetDialogPageLength("Level " + LevelSetup.levelIndexToSet);
		for (int i = 0; i < pageLength; i++) {

			// A "Hero01" portrait is swapped for the hero's current outfit: a Body of "Cloth2"
			// gives Substring "2", plus one, so "Hero03".
			if(TextManager.GetLeftSprite("Level " + LevelSetup.levelIndexToSet + "-" + (i + 1)) == "Hero01"
				&& DataManager.hero.Body != "null")
				leftSprite.spriteName = "Hero0" + (int.Parse(DataManager.hero.Body.Substring("Cloth".Length))+1);
			else
				leftSprite.spriteName = TextManager.GetLeftSprite("Level " + LevelSetup.levelIndexToSet + "-" + (i + 1));
			rightSprite.spriteName = TextManager.GetRightSprite ("Level " + LevelSetup.levelIndexToSet + "-" + (i + 1));
			leftSprite.MakePixelPerfect();
			rightSprite.MakePixelPerfect();
			// The page timer below starts only once the typing coroutine finishes.
			yield return StartCoroutine (ReadStory (TextManager.GetText ("Level " + LevelSetup.levelIndexToSet + "-" + (i + 1))));
			float timer = 0;
			// A tap sets the timer to readTime to leave the loop and clears the flag so the next
			// page types normally.
			while (timer < readTime) {
				if(!forceSkip)
					timer += Time.deltaTime;
				else
				{
					timer = readTime;
					forceSkip = false;
				}
				yield return null;
			}
			
		}
	
	
		cutScenePanel.GetComponent<Animation>().Play (moveOutAnimation.name);
		yield return new WaitForSeconds (moveOutAnimation.length + 0.25f);
		GameControl.UnPaused(); 	
		// The |= adds layer 16 to layer 17, so the camera then draws both layers.
		GameObject.Find("Camera").GetComponent<Camera>().cullingMask |= 1 << 16;
		// This hides the label's parent; LoseCutSceneSequence turns it back on.
		cutSceneLabel.transform.parent.gameObject.SetActive(false);
	}
	public void LoseCutSceneActive()
	{
		onLoseCutScene = true;
		forceSkip = false;
		StartCoroutine (LoseCutSceneSequence ());
	}
	
	/// <summary>
	/// Same page loop as the intro, but with no pause and no opening delay, and the camera mask is
	/// left as set when it ends.
	/// </summary>
	public IEnumerator LoseCutSceneSequence ()
	{
		cutSceneLabel.text = string.Empty;
		leftSprite.spriteName = "null";
		rightSprite.spriteName = "null";
		cutSceneLabel.transform.parent.gameObject.SetActive(true);
		GameObject.Find("Camera").GetComponent<Camera>().cullingMask = 1 << 17;
		cutScenePanel.GetComponent<Animation>().Play (moveInAnimation.name);
		yield return new WaitForSeconds (moveInAnimation.length + 0.25f);

		int pageLength = TextManager.GetDialogPageLength("Defeat Level " + LevelSetup.levelIndexToSet);
		for (int i = 0; i < pageLength; i++) {
			
			if(TextManager.GetLeftSprite("Defeat Level " + LevelSetup.levelIndexToSet + "-" + (i + 1)) == "Hero01"
				&& DataManager.hero.Body != "null")
				leftSprite.spriteName = "Hero0" + (int.Parse(DataManager.hero.Body.Substring("Cloth".Length))+1);
			else
				leftSprite.spriteName = TextManager.GetLeftSprite("Defeat Level " + LevelSetup.levelIndexToSet + "-" + (i + 1));
			rightSprite.spriteName = TextManager.GetRightSprite ("Defeat Level " + LevelSetup.levelIndexToSet + "-" + (i + 1));
			leftSprite.MakePixelPerfect();
			rightSprite.MakePixelPerfect();
			yield return StartCoroutine (ReadStory (TextManager.GetText ("Defeat Level " + LevelSetup.levelIndexToSet + "-" + (i + 1))));
			float timer = 0;
			while (timer < readTime) {
				if(!forceSkip)
					timer += Time.deltaTime;
				else
				{
					timer = readTime;
					forceSkip = false;
				}
				yield return null;
			}
			
		}

		cutScenePanel.GetComponent<Animation>().Play (moveOutAnimation.name);
		yield return new WaitForSeconds (moveOutAnimation.length + 0.25f);
		cutSceneLabel.transform.parent.gameObject.SetActive(false);
		onLoseCutScene = false;
	}
	
	/// <summary>
	/// One character is added per realTextSpeed seconds; a tap jumps to the full text and clears
	/// the flag, so the same tap does not also end the page wait.
	/// </summary>
	public IEnumerator ReadStory(string storyText)
	{
		int index = 0;
		string currentText = string.Empty;
		while(index < storyText.Length)
		{
			if(!forceSkip)
			{
				currentText += storyText[index];
				cutSceneLabel.text = currentText;
				index ++;
				yield return new WaitForSeconds(realTextSpeed);
			}
			else
			{ 
				index = storyText.Length;
				forceSkip = false;
			}
		} 
		currentText = storyText;
		cutSceneLabel.text = currentText;
	}

	public bool IsOnLoseCutScene()
	{
		return onLoseCutScene;
	}

	#region Tutorial
	/// <summary>
	/// Pauses and restricts the camera, then shows the panel after 1.5 s; closing it is left to
	/// CloseMiniTutorial.
	/// </summary>
	public IEnumerator StartMiniTutorial()
	{
		GameControl.Paused();
		GameObject.Find("Camera").GetComponent<Camera>().cullingMask = 1 << 17;
		yield return new WaitForSeconds(1.5f);
		miniTutorPanel.SetActive(true);
		descLB.text = TextManager.GetTextMiniTutorial(GameControl.instance.Level);
		spriteShow.spriteName = TextManager.GetSpriteNameMiniTutorialForLevel(GameControl.instance.Level);
	}

	/// <summary>
	/// Moves on from the tutorial to the boost popup or the cutscene; the camera mask is already
	/// restricted by StartMiniTutorial.
	/// </summary>
	public void CloseMiniTutorial()
	{

		Debug.Log("CloseMiniTutorial");
		miniTutorPanel.SetActive(false);
		if (CheckShowBoost())
		{
			Debug.Log("CheckShowBoost true");
			BoostShopController.instance.OpenBoostPopup();
		}
		else
		{
			forceSkip = false;
			StartCoroutine(CutSceneSequence());
		}
	}
    #endregion

	/// <summary>
	/// The last step before the dialog: it closes the boost popup and starts the cutscene with a
	/// fresh skip flag.
	/// </summary>
	public void CloseBoostShopAndGoNextStep()
	{
		BoostShopController.instance.CloseBoostPopup();
		forceSkip = false;
        StartCoroutine(CutSceneSequence());
	}
}
