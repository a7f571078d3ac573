/*
 * Plays a click-through cutscene as a chain of coroutines. Start fades in and runs shot 0; each
 * shot coroutine stages its effects, then runs TutorialSequence_Main, which types out that shot's
 * dialogue pages and, when done, increments currentShot and calls Controller to start the next
 * shot. Update reads Fire1: while canGetNextStep is set and currentShot is below 5 it advances a
 * shot directly, otherwise it sets forceSkip, which ReadStory and the page timer consume. Update
 * also ramps the ambient light to white and fades in the rainbow while their flags are set. After
 * shot 5, CloseCutScene blocks input, fades out and loads the menu scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class CutSceneMovieController : MonoBehaviour
{
	public GameObject tutorialPanel_Base;
	
	public AnimationClip moveInAnimation;
	
	public AnimationClip moveOutAnimation;
	
	public float textSpeed = 3f;
	
	/// <summary>
	/// Seconds a fully typed page waits before the next one; at 100000 a page in practice stays up
	/// until a click sets forceSkip.
	/// </summary>
	public float readTime = 100000f;
	
	public GameObject soundSource;
	
	public AudioClip skipSound;
	
	private UILabel tutorialLabel;
	
	private float realTextSpeed;
	
	public GameObject playerCharacter;
	
	public GameObject playerBoot;
	
	public GameObject particleWizard;
	
	public  List<GameObject> particleFire;
	
	public GameObject orcGroup;
	
	public UISprite whiteSpr;
	
	public float speedWhite = 0.5f;
	
	public GameObject rainbowObj;
	
	public float speedAmbient = 0.005f;
	
	public GameObject stuff1;
	
	public GameObject stuff2;
	
	public AudioClip openWizardSound;
	
	public AudioClip spellSound;
	
	private bool startRemoveAmbient;
	
	private bool startRainbow;
	
	private float rainbowStartTime;
	
	private bool forceSkip;
	
	private bool canGetNextStep;
	
	private int currentShot;
	
	private Vector3 startCameraPos;
	
	private Vector3 startCameraRot;
	
	/// <summary>
	/// Fixed camera pose applied instantly by StartShot5.
	/// </summary>
	private Vector3 cameraZoomPos = new Vector3(122.9389f,19.83747f,114.9113f);
	
	private Vector3 cameraZoomRot = new Vector3(355.9018f,303.2744f,355.1151f);
	
	private bool force;
	
	public virtual void  Start()
	{
		TextManager.LoadTextAssetName("cutscene_movie");
		startCameraPos = Camera.main.transform.localPosition;
		startCameraRot = Camera.main.transform.localEulerAngles;
		tutorialPanel_Base.SetActive(true);
		// The panel stays active but is parked 10000 units down, out of view, until its move-in
		// animation plays.
		tutorialPanel_Base.transform.localPosition = new Vector3(0, -10000, 0);
		// realTextSpeed is the delay per character: textSpeed 3 gives 0.1 / 3 ≈ 0.033 s, a
		// negative speed uses its magnitude, and zero falls back to 0.1 s.
		if(textSpeed > 0)
		{
			realTextSpeed = 0.1f / textSpeed;
		}
		else
		{
			if(textSpeed < 0)
			{
				realTextSpeed = 0.1f / Mathf.Abs(textSpeed);
			}
			else
			{
				realTextSpeed = 0.1f;
			}
		}
		StartCoroutine("StartShot0");
	}
	
	public virtual void  Update()
	{
		if(Input.GetButtonDown("Fire1") == true)
		{
			// Once CloseCutScene has set force, clicks do nothing.
			if(force == true)
			{
				return;
			}
			if((canGetNextStep == true) && (currentShot < 5))
			{
				Debug.Log("click");
				canGetNextStep = false;
				currentShot += 1;
				Controller();
				return;
			}
			else
			{
				// forceSkip is a one-shot flag cleared by whichever loop reads it: a click while
				// typing completes the page, a click while waiting ends the wait.
				if(!forceSkip)
				{
					forceSkip = true;
				}
			}
		}
		if(startRemoveAmbient == true)
		{
			Color ambientLight;
			// Each channel rises by speedAmbient per frame, so at 0.005 a channel starting at 0
			// needs 200 frames to reach 1.
			if(RenderSettings.ambientLight.r < 1)
			{
				ambientLight = RenderSettings.ambientLight;
				ambientLight.r = RenderSettings.ambientLight.r + speedAmbient;
				RenderSettings.ambientLight = ambientLight;
			}
			if(RenderSettings.ambientLight.g < 1)
			{
				ambientLight = RenderSettings.ambientLight;
				ambientLight.g = RenderSettings.ambientLight.g + speedAmbient;
				RenderSettings.ambientLight = ambientLight;
			}
			if(RenderSettings.ambientLight.b < 1)
			{
				ambientLight = RenderSettings.ambientLight;
				ambientLight.b = RenderSettings.ambientLight.b + speedAmbient;
				RenderSettings.ambientLight = ambientLight;
			}
			// Snaps to exact white, since the last step can overshoot 1, and stops the ramp.
			if(((RenderSettings.ambientLight.r >= 1) && (RenderSettings.ambientLight.b >= 1)) && (RenderSettings.ambientLight.g >= 1))
			{
				RenderSettings.ambientLight = Color.white;
				startRemoveAmbient = false;
			}
		}
		if(startRainbow == true)
		{
			Color color = rainbowObj.GetComponent<Renderer>().material.GetColor("_TintColor");
			// Alpha is the seconds since rainbowStartTime, clamped to 0..1 by Lerp, so the fade
			// lasts one second.
			color.a = Mathf.Lerp(0, 1, Time.time - rainbowStartTime);
			rainbowObj.GetComponent<Renderer>().material.SetColor("_TintColor", color);
			if(rainbowObj.GetComponent<Renderer>().material.GetColor("_TintColor").a >= 1)
			{
				startRainbow = false;
			}
		}
	}
	
	/// <summary>
	/// Starts the coroutine for currentShot by name; 6 closes the cutscene and any value outside
	/// 1..6 starts nothing.
	/// </summary>
	public virtual void  Controller()
	{
		int shot = currentShot;
		if(shot == 1)
		{
			StartCoroutine("StartShot1");
		}
		else if(shot == 2)
		{
			StartCoroutine("StartShot2");
		}
		else if(shot == 3)
		{
			StartCoroutine("StartShot3");
		}
		else if(shot == 4)
		{
			StartCoroutine("StartShot4");
		}
		else if(shot == 5)
		{
			StartCoroutine("StartShot5");
		}
		else if(shot == 6)
		{
			StartCoroutine("CloseCutScene");
		}
	}
	
	public virtual IEnumerator StartShot0()
	{
		BlackAlphaController.FadeIn(2f);
		yield return new WaitForSeconds(2f);
		StartCoroutine(TutorialSequence_Main("Shot 0"));
	}
	
	public virtual IEnumerator StartShot1()
	{
		Camera.main.GetComponent<Animation>().Play("camera_MainToOrc");
		yield return new WaitForSeconds(2.5f);
		StartCoroutine(TutorialSequence_Main("Shot 1"));
	}
	
	public virtual IEnumerator StartShot2()
	{
		particleWizard.SetActive(true);
		playerCharacter.SetActive(true);
		PlaySound(openWizardSound);
		yield return new WaitForSeconds(2f);
		StartCoroutine(TutorialSequence_Main("Shot 2"));
	}
	
	public virtual IEnumerator StartShot3()
	{
		((Animator)playerCharacter.GetComponent(typeof(Animator))).SetBool("UseSpell", true);
		((Animator)playerBoot.GetComponent(typeof(Animator))).SetBool("UseSpell", true);
		yield return new WaitForSeconds(1f);
		PlaySound(spellSound);
		// Fades the white overlay in over speedWhite seconds; the wait covers the tween plus one
		// second.
		TweenAlpha.Begin(whiteSpr.gameObject, speedWhite, 1);
		yield return new WaitForSeconds(speedWhite + 1f);
		StartCoroutine(TutorialSequence_Main("Shot 3"));
	}
	
	public virtual IEnumerator StartShot4()
	{
		((Animator)playerCharacter.GetComponent(typeof(Animator))).SetBool("UseSpell", false);
		((Animator)playerBoot.GetComponent(typeof(Animator))).SetBool("UseSpell", false);
		TweenAlpha.Begin(whiteSpr.gameObject, speedWhite, 0);
		// The orcs are removed while the screen is white, so they vanish unseen.
		orcGroup.SetActive(false);
		yield return new WaitForSeconds(speedWhite + 0.1f);
		startRemoveAmbient = true;
        {
			// Fire objects are switched off one at a time, half a second apart.
			var fireEnumerator = UnityRuntimeServices.GetEnumerator(particleFire);
			while (fireEnumerator.MoveNext())
			{
				GameObject pa;
                pa = (GameObject)fireEnumerator.Current;

				pa.SetActive(false);
				UnityRuntimeServices.Update(fireEnumerator, pa);
				yield return new WaitForSeconds(0.5f);
			}
		}
		yield return new WaitForSeconds(0.5f);
		rainbowStartTime = Time.time;
		startRainbow = true;
		stuff1.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		stuff2.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(TutorialSequence_Main("Shot 4"));
	}
	
	public virtual IEnumerator StartShot5()
	{
		Camera.main.transform.localPosition = cameraZoomPos;
		Camera.main.transform.localEulerAngles = cameraZoomRot;
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(TutorialSequence_Main("Shot 5"));
	}
	
	public virtual IEnumerator TutorialSequence_Main(string keyStr)
	{
		tutorialPanel_Base.SetActive(true);
		// The label is looked up on every call as the child named "Conversation Label".
		tutorialLabel = (UILabel)tutorialPanel_Base.transform.FindChild("Conversation Label").gameObject.GetComponent(typeof(UILabel));
		tutorialLabel.text = string.Empty;
		tutorialPanel_Base.GetComponent<Animation>().Play(moveInAnimation.name);
		yield return new WaitForSeconds(moveInAnimation.length + 0.25f);
		int currentTutorialLength = TextManager.GetDialogPageLength(keyStr);
		// Cleared here so a click during the move-in does not skip the first page.
		forceSkip = false;
		
		for (int index = 0; index < currentTutorialLength; index++) {
			// Pages are keyed keyStr-1 to keyStr-N, e.g. "Shot 2-1" for the first page of shot 2;
			// each page finishes typing before its read timer starts.
			yield return StartCoroutine(ReadStory(TextManager.GetText((keyStr + "-") + (index + 1))));
			float timer = 0f;
			while (timer < readTime)
			{
				if(forceSkip == false)
				{
					timer += Time.deltaTime;
				}
				else
				{
					timer = readTime;
					forceSkip = false;
				}
				yield return null;
			}
		}
		
		tutorialPanel_Base.GetComponent<Animation>().Play(moveOutAnimation.name);
		yield return new WaitForSeconds(1f);
		// Advancing here is what chains the shots: finishing shot 5 makes currentShot 6, and
		// Controller then closes the cutscene.
		currentShot += 1;
		Controller();
	}
	
	public virtual IEnumerator ReadStory(string storyText)
	{
		var index = 0;
		var currentText = string.Empty;
		while (index < storyText.Length)
		{
			if(forceSkip == false)
			{
				currentText += storyText[index];
				tutorialLabel.text = currentText;
		        ++index;
		        yield return new WaitForSeconds(realTextSpeed);
			}
			else
			{
				index = storyText.Length;
				forceSkip = false;
			}
		}
		// Shows the whole text even when a skip ended the typing loop early.
		currentText = storyText;
		tutorialLabel.text = currentText;
	}
	
	public virtual void  SkipCutScene()
	{
		if(force == true)
		{
			return;
		}
		// Shares the force guard with clicks, so a skip during closing does not start a second
		// fade and load.
		StartCoroutine("CloseCutScene");
	}
	
	public virtual IEnumerator CloseCutScene()
	{
		force = true;
		BlackAlphaController.FadeOut(2f);
		yield return new WaitForSeconds(2f);
		ScreenController.DownloadScene("Menu Scene");
	}
	
	public virtual void  PlaySound(AudioClip sound)
	{
		// A temporary object at the camera's position plays the clip and is destroyed after 5
		// seconds, which cuts off any longer clip.
		var soundObject = new GameObject();
		soundObject.name = "Sound Effect Object";
		soundObject.transform.parent = transform;
		var sound_container = (AudioSource)soundObject.AddComponent(typeof(AudioSource));
		sound_container.rolloffMode = AudioRolloffMode.Linear;
		sound_container.maxDistance = 30;
		soundObject.transform.position = Camera.main.gameObject.transform.position;
		UnityEngine.Object.Destroy(soundObject, 5);
		soundObject.GetComponent<AudioSource>().PlayOneShot(sound);
	}
}
