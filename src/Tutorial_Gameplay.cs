using UnityEngine;
using System.Collections;

[System.Serializable]
public class Tutorial_Gameplay : MonoBehaviour
{
	/// <summary>
	/// Seconds TutorialSequence_Enemies waits before it sets GameControl.stopEnemiesMove, unless
	/// skipStopEnemiesMove is true.
	/// </summary>
	public float timeBeforeEnemiesStopMove = 15.0f;
	
	public GameObject tutorialPanel;
	public GameObject optionPanel;
	public GameObject progessGroup;
	/// <summary>
	/// Full-screen dark overlay, shown while text is being read; the upper and lower panels replace
	/// it while the player acts, and the unit panel joins the upper one during the spell step.
	/// </summary>
	public GameObject blackTutorialPanel;
	public GameObject blackTutorialUpperPanel;
	public GameObject blackTutorialLowerPanel;
	public GameObject blackTutorialUnitPanel;
	/// <summary>
	/// Highlighted targets are reparented under this panel while their step runs, and preParent
	/// keeps their old parent so they can be put back.
	/// </summary>
	public GameObject tutorialTargetPanel;
	public GameObject handPoint;
	
	public AnimationClip moveInAnimation;
	public AnimationClip moveOutAnimation;
	
	/// <summary>
	/// Converted in Start to realTextSpeed: 3 gives 0.1 / 3 ≈ 0.033 seconds per character, -3 gives
	/// the same, and 0 falls back to 0.1.
	/// </summary>
	public float textSpeed = 3.0f;
	/// <summary>
	/// Read waits add Time.deltaTime until they reach this value, so at 100000 seconds a step in
	/// practice ends only when a click sets forceSkip.
	/// </summary>
	public float readTime = 100000.0f;
	
	private UILabel tutorialLabel;
	private float realTextSpeed;
	/// <summary>
	/// Set by a Fire1 press in Update and consumed by ReadStory and the read waits. Each step
	/// clears it at the end so a click in one step does not skip the next.
	/// </summary>
	private bool forceSkip = false;
	/// <summary>
	/// Set only by NextTutorial; the Move step and clickable-target steps poll it each frame and
	/// clear it afterwards.
	/// </summary>
	private bool nextTutorial = false;
	/// <summary>
	/// Object currently being highlighted or pointed at; PointHand reads its position every cycle.
	/// </summary>
	private GameObject tutorialTargetObject;
	private GameObject preParent;
	private GameObject subTarget;
	private GameObject preSubParent;
	private bool skipStopEnemiesMove = false;
	
	void Start ()
	{
		blackTutorialPanel.SetActive(false);
		blackTutorialUpperPanel.SetActive(false);
		blackTutorialLowerPanel.SetActive(false);
		blackTutorialUnitPanel.SetActive(false);
		handPoint.SetActive(false);
		
		// Sign of textSpeed is ignored, and zero is mapped to a fixed delay to avoid dividing by
		// zero.
		if(textSpeed > 0) 			realTextSpeed = 0.1f / textSpeed;
		else if (textSpeed < 0)		realTextSpeed = 0.1f / Mathf.Abs(textSpeed);
		else						realTextSpeed = 0.1f;
		
		// The generator and move marker stay hidden until ActiveTutorial and the Move step switch
		// them on.
		if(orcGenerator != null)	orcGenerator.SetActive(false);
		if(movePosition != null)	movePosition.SetActive(false);
	}
	
	private bool hasSelectedLanguage = false;
	
	void Update()
	{
		if(Input.GetButtonDown("Fire1") && !forceSkip)		forceSkip = true;
	}
	
	public GameObject movePosition;
	
	public GameObject orcGenerator;
	
	/// <summary>
	/// Unlike Start, this does not null-check orcGenerator, so it must be assigned before this is
	/// called.
	/// </summary>
	public void ActiveTutorial()
	{
		orcGenerator.SetActive(true);
		StartCoroutine("TutorialSequence_Gameplay");
	}
	
	/// <summary>
	/// Setting the flag releases the polling loop in SelectLanguage, which then starts the
	/// tutorial.
	/// </summary>
	public void ToggleOptionPopup()
	{
		hasSelectedLanguage = true;
		optionPanel.GetComponent<Animation>().Play("UI - Move Up To Hide");
	}
	
	public IEnumerator SelectLanguage()
	{
		GameControl.freezePlayerMove = true;
		while(!hasSelectedLanguage)
		{
			yield return null;
		}
		StartCoroutine("TutorialSequence_Gameplay");
	}
	
	/// <summary>
	/// Runs one tutorial page per loop pass and branches on the target name read for that page;
	/// each branch leaves the overlays, pause state and flags as the next page expects.
	/// </summary>
	public virtual IEnumerator TutorialSequence_Gameplay()
    {
		// Clears the layer on three levels of the progress group for the duration, and the end of
		// the sequence sets them to 16; deeper descendants are not touched.
		foreach(Transform child in progessGroup.transform)
		{
			child.gameObject.layer = 0;
			foreach(Transform child_2 in child.transform)
			{
				child_2.gameObject.layer = 0;
				foreach(Transform child_3 in child_2.transform)
				{
					child_3.gameObject.layer = 0;
				}
			}
		}
		
		GameControl.freezePlayerMove = true;
		blackTutorialPanel.SetActive(true);
		
		yield return new WaitForSeconds(1.0f);
		
		tutorialPanel.SetActive(true);
		// Requires a child named "Conversation Label" with a UILabel, and must run before
		// ReadStory, which writes to tutorialLabel.
		tutorialLabel = (UILabel)tutorialPanel.transform.FindChild("Conversation Label").gameObject.GetComponent(typeof(UILabel));
		tutorialLabel.text = "";
		tutorialPanel.GetComponent<Animation>().Play(moveInAnimation.name);
		yield return new WaitForSeconds(moveInAnimation.length + 0.25f);
		
		// Pages are keyed "Tutorial GamePlay 1-1", "-2" and so on, so tutorialStep is 1-based.
		int currentTutorialLength = TextManager.GetDialogPageLength("Tutorial GamePlay 1");
		// The literal text "null" marks a page with no target.
		string tutorialTarget = "null";
		// Name of a target the status/pause branch left reparented; empty means nothing needs
		// restoring.
		string preHighlight = "";
		GameObject.Find ("Pause Button").GetComponent<Collider>().enabled = false;
		forceSkip = false;
		for(int i = 0; i < currentTutorialLength; i ++)
		{
			GameControl.tutorialStep = i + 1;
			yield return StartCoroutine(ReadStory(TextManager.GetText("Tutorial GamePlay 1" + "-" + (i + 1))));
			float timer = 0.0f;
			
			tutorialTarget = TextManager.GetTutorialTarget("Tutorial GamePlay 1" + "-" + (i + 1));
			
			if(tutorialTarget == "null")
			{
				if(preHighlight != "")
				{
					preHighlight = "";
					// Turning the object off and on again makes its components rerun their disable
					// and enable callbacks under the new parent.
					tutorialTargetObject.transform.parent = preParent.transform;
					tutorialTargetObject.SetActive(false);
					tutorialTargetObject.SetActive(true);
				}
				
				while(timer < readTime)
				{
					if(!forceSkip)	timer += Time.deltaTime;
					else
					{
						timer = readTime;
						forceSkip = false;
					}
					yield return null;
				}
			}
			else if(tutorialTarget == "Move")
			{
				// Only the player is unfrozen here, and the step holds until NextTutorial is
				// called.
				movePosition.SetActive(true);
				
				blackTutorialPanel.SetActive(false);
				blackTutorialUpperPanel.SetActive(true);
				blackTutorialLowerPanel.SetActive(true);
				
				yield return new WaitForSeconds(0.25f);
				
				GameControl.onlyPlayerCanMove = true;
				GameControl.freezePlayerMove = false;
				while(!nextTutorial)
				{
					yield return null;
				}
				GameControl.onlyPlayerCanMove = false;
				GameControl.freezePlayerMove = true;
				
				blackTutorialPanel.SetActive(true);
				blackTutorialUpperPanel.SetActive(false);
				blackTutorialLowerPanel.SetActive(false);
				
				yield return new WaitForSeconds(0.25f);
				nextTutorial = false;
				forceSkip = false;
			}
			else if(tutorialTarget == "UnPaused")
			{
				// After the read wait, the game is unpaused for ten seconds of player-only play,
				// then paused again with enemies stopped.
				while(timer < readTime)
				{
					if(!forceSkip)	timer += Time.deltaTime;
					else
					{
						timer = readTime;
						forceSkip = false;
					}
					yield return null;
				}
				
				blackTutorialPanel.SetActive(false);
				blackTutorialUpperPanel.SetActive(true);
				blackTutorialLowerPanel.SetActive(true);
				
				GameControl.onTutorial = false;
				GameControl.UnPaused();
				
				GameControl.onlyPlayerCanMove = true;
				
				tutorialPanel.SetActive(false);
				
				yield return new WaitForSeconds(10.0f);
				
				GameControl.onlyPlayerCanMove = false;
				blackTutorialPanel.SetActive(true);
				
				GameControl.Paused();
				GameControl.stopEnemiesMove = true;
				
				tutorialPanel.SetActive(true);
				blackTutorialPanel.SetActive(true);
				blackTutorialUpperPanel.SetActive(false);
				blackTutorialLowerPanel.SetActive(false);
				
				nextTutorial = false;
				forceSkip = false;
			}
			else if(tutorialTarget == "Button - Spell 1")
			{
				// Spell step: the hand bobs over the spell button, and the step waits until a
				// "Fire1(Clone)" object appears and then until it is gone again.
				tutorialTargetObject = GameObject.Find(tutorialTarget);
				subTarget = GameObject.Find("Player");
				
				blackTutorialPanel.SetActive(false);
				blackTutorialUpperPanel.SetActive(true);
				blackTutorialUnitPanel.SetActive(true);
				
				GameControl.stopEnemiesMove = false;
				GameControl.onTutorial = true;
				
				// Started by name so that StopCoroutine("PointHand") below can stop it.
				StartCoroutine("PointHand");
				
				yield return new WaitForSeconds(1.0f);
				
				GameControl.onlyPlayerCanMove = true;
				
				while(GameObject.Find("Fire1(Clone)") == null)
				{
					yield return null;
				}
				
				while(GameObject.Find("Fire1(Clone)") != null)
				{
					yield return null;
				}
				
				yield return new WaitForSeconds(1.0f);
				
				StopCoroutine("PointHand");
				
				handPoint.SetActive(false);
				
				GameControl.onTutorial = false;
				GameControl.onlyPlayerCanMove = false;
				
				blackTutorialPanel.SetActive(true);
				blackTutorialUpperPanel.SetActive(false);
				blackTutorialUnitPanel.SetActive(false);
				
				GameControl.Paused();
				
				nextTutorial = false;
				forceSkip = false;
			}
			else if(tutorialTarget == "Player Status Group" || tutorialTarget == "Pause Button")
			{
				// The highlight stays on after this step's read wait; a later branch that checks
				// preHighlight puts the object back.
				if(preHighlight != "")
				{
					tutorialTargetObject.transform.parent = preParent.transform;
					tutorialTargetObject.SetActive(false);
					tutorialTargetObject.SetActive(true);
				}
				
				preHighlight = tutorialTarget;
				
				tutorialTargetObject = GameObject.Find(tutorialTarget);
				preParent = tutorialTargetObject.transform.parent.gameObject;
				tutorialTargetObject.transform.parent = tutorialTargetPanel.transform;
				tutorialTargetObject.SetActive(false);
				tutorialTargetObject.SetActive(true);
				
				while(timer < readTime)
				{
					if(!forceSkip)	timer += Time.deltaTime;
					else
					{
						timer = readTime;
						forceSkip = false;
					}
					yield return null;
				}
				
				nextTutorial = false;
				forceSkip = false;
			}
			else
			{
				if(tutorialTarget == "Button Unit 1")	GameControl.Paused();
				
				if(preHighlight != "")
				{
					preHighlight = "";
					tutorialTargetObject.transform.parent = preParent.transform;
					tutorialTargetObject.SetActive(false);
					tutorialTargetObject.SetActive(true);
				}
				
				// The named object must be active, because GameObject.Find returns null otherwise.
				tutorialTargetObject = GameObject.Find(tutorialTarget);
				preParent = tutorialTargetObject.transform.parent.gameObject;
				tutorialTargetObject.transform.parent = tutorialTargetPanel.transform;
				
				// When clicked, the target sends "NextTutorial" to this object, which ends the
				// wait below.
				UIButtonMessage message = (UIButtonMessage)tutorialTargetObject.AddComponent(typeof(UIButtonMessage));
				message.target = gameObject;
				message.functionName = "NextTutorial";
				
				tutorialTargetObject.SetActive(false);
				tutorialTargetObject.SetActive(true);
				
				while(!nextTutorial)
				{
					yield return null;
				}
				
				nextTutorial = false;
				forceSkip = false;
				
				tutorialTargetObject.transform.parent = preParent.transform;
				tutorialTargetObject.SetActive(false);
				tutorialTargetObject.SetActive(true);
			}
		}
		
		// After the last page, the sequence unpauses, frees player movement, slides the panel out,
		// fades the overlay sprite and re-enables pausing.
		yield return new WaitForSeconds(1.0f);
		
		GameControl.UnPaused();
		
		GameControl.onlyPlayerCanMove = true;
		
		tutorialPanel.GetComponent<Animation>().Play(moveOutAnimation.name);
		// Color is a struct, so it is copied, its alpha changed, and then assigned back.
		Color newTutorialBlackBackgroundColor = blackTutorialPanel.transform.GetChild(0).GetComponent<UISprite>().color;
		newTutorialBlackBackgroundColor.a = 0;
		blackTutorialPanel.transform.GetChild(0).GetComponent<UISprite>().color = newTutorialBlackBackgroundColor;
		
		blackTutorialPanel.SetActive(false);
		
		GameObject.Find ("Pause Button").GetComponent<Collider>().enabled = true;
		
		// Stores PlayTimes as 2 and saves the profile.
		DataManager.hero.PlayTimes = 2;
		DataManager.SaveProfile();
		
		foreach(Transform child in progessGroup.transform)
		{
			child.gameObject.layer = 16;
			foreach(Transform child_2 in child.transform)
			{
				child_2.gameObject.layer = 16;
				foreach(Transform child_3 in child_2.transform)
				{
					child_3.gameObject.layer = 16;
				}
			}
		}
	}
	
	public virtual IEnumerator TutorialSequence_Enemies()
    {
		yield return new WaitForSeconds(timeBeforeEnemiesStopMove);
		
		if(!skipStopEnemiesMove)		GameControl.stopEnemiesMove = true;
	}
	
	/// <summary>
	/// Moves the hand from 0.15 units right of the target up by 1 unit, then jumps back and repeats
	/// until it is stopped by name. At 2/3 of the path per second each sweep takes 1.5 seconds.
	/// </summary>
	public virtual IEnumerator PointHand()
	{
		handPoint.SetActive(true);
		
		while(true)
		{
		    Vector3 startPosition = tutorialTargetObject.transform.position + new Vector3(0.15f, 0, 0);
		    Vector3 endPosition = tutorialTargetObject.transform.position + new Vector3(0.15f, 1, 0);
		    float percent = 0.0f;
		    float step = 2.0f / 3.0f;
		    while (percent < 1.0f)
		    {
		        percent += step * Time.deltaTime;
		        // Clamping makes the last frame of a sweep land exactly on endPosition.
		        if (percent > 1.0f) percent = 1;
		        handPoint.transform.position = Vector3.Lerp(startPosition, endPosition, percent);
		        yield return null;
		    }
			yield return null;
		}
	}
	
	/// <summary>
	/// Adds one character every realTextSpeed seconds, so a 30-character page at textSpeed 3 takes
	/// about one second; a click jumps straight to the full text.
	/// </summary>
	public virtual IEnumerator ReadStory(string storyText)
    {			
		int index = 0;
		string currentText = "";
		while(index < storyText.Length)
		{
			if(!forceSkip)
			{
				currentText += storyText[index];
				tutorialLabel.text = currentText;
				index += 1;						
				yield return new WaitForSeconds(realTextSpeed);
			}
			else
			{
				index = storyText.Length;
				forceSkip = false;
			}
		}
		
		// Sets the full text whether it was typed out or skipped.
		currentText = storyText;
		tutorialLabel.text = currentText;
    }
	
    public virtual void Main()
    {
    }
	
	public virtual void NextTutorial()
	{
		nextTutorial = true;
	}
}
