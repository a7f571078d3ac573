/*
 * Drives the main menu by moving the main camera between five spots (base, map, city, hero,
 * social) with named Animation clips, and keeps the menu buttons, side panels and option popup in
 * step with the spot in `lookAt`. Each GoTo method picks a clip from the spot being left, plays it
 * forward or backward, then updates the buttons and panels and records the new spot. If the camera
 * is still playing a different clip, `CheckIsPlayAnimation` defers the move to `GoFromeBase`,
 * which fades to black, snaps the camera to the base pose and calls the GoTo method again from
 * base. Static `instance` and `showPopup` let other code block and restore the buttons' colliders
 * while a popup is open.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
public class MenuController : MonoBehaviour {

	public Camera mainCam;
	/// <summary>
	/// Turned on only by `GoToHero`; every other move that leaves the hero spot turns it off first.
	/// </summary>
	public CharacterRotation mainCharacterRotation;
	
	/// <summary>
	/// `isEnabled` is turned off only on the button of the current spot. The popup code works
	/// separately on the buttons' colliders, so a popup can block clicks without changing which
	/// button looks disabled.
	/// </summary>
	public UIImageButton buttonBase;
	public UIImageButton buttonMap;
	public UIImageButton buttonCity;
	public UIImageButton buttonHero;
	public UIImageButton buttonSocial;
	
	/// <summary>
	/// Slides out when the hero spot is entered and back in when it is left, either by a GoTo
	/// method or by `GoFromeBase`.
	/// </summary>
	public GameObject alliesGroup;
	
	public GameObject gameLogoPanel;
	public GameObject optionPanel;
	public GameObject optionMenuPanel;
	public GameObject optionBlackAlpha;
	public GameObject achievementPanel;
	public GameObject mainButtonPanel;
	
	/// <summary>
	/// Holds the spot the camera is at, or is moving to. Each GoTo method chooses its clip from the
	/// old value in its switch and only writes the new spot at the end.
	/// </summary>
	public MenuSpot lookAt = MenuSpot.BASE;
	/// <summary>
	/// These start values are replaced in `Awake` by the main camera's real pose. `GoFromeBase`
	/// snaps the camera back to this pose before it restarts a move from base.
	/// </summary>
	private Vector3 basedMainCameraPos = new Vector3(21.690f,11.220f,-21.1f);
	private Vector3 basedMainCameraRot = new Vector3(2.16f,3.650001f,0.3f);
	
	public MenuSpot lastLookAt = MenuSpot.BASE;
	
	/// <summary>
	/// When false, the social button is disabled in `Awake`, and neither `EnableAllButtons` nor the
	/// popup code turns it or its collider back on.
	/// </summary>
	public bool enabledSocial = true;
    
    public static MenuController instance;
	/// <summary>
	/// Set by `ShowPopup` and `ToggleOptionPopup` and cleared by `ClosePopup`. `Awake` resets it
	/// because it is static and would otherwise keep its value across scene loads.
	/// </summary>
	public static bool showPopup = false;

	private UILabel labelOfBase;
	private UILabel labelOfMap;
	private UILabel labelOfCity;
	private UILabel labelOfHero;
	private UILabel labelOfSocial;
	
	private int timesPlay = 0;

	/// <summary>
	/// Set by `GoFromeBase` when it snaps the camera to base from another spot. While it is set,
	/// the next GoTo method skips sliding the logo, option and achievement panels out, since the
	/// previous spot already had them out. That GoTo method clears it again.
	/// </summary>
	private bool isBlackFadeBeforeMove = false;

	/// <summary>
	/// Blocks the main buttons by turning off their colliders and leaves `isEnabled` untouched.
	/// `ClosePopup` is the matching undo. It reads `instance`, so it needs `Awake` to have run
	/// first.
	/// </summary>
	public static void ShowPopup()
	{
		showPopup = true;
		instance.buttonBase.GetComponent<Collider>().enabled = false;
		instance.buttonMap.GetComponent<Collider>().enabled = false;
		instance.buttonCity.GetComponent<Collider>().enabled = false;
		instance.buttonHero.GetComponent<Collider>().enabled = false;
		if(instance.enabledSocial)
			instance.buttonSocial.GetComponent<Collider>().enabled = false;
	}
	
	/// <summary>
	/// Ignores the call while the option menu's slide animation is running, so a second click in
	/// mid-slide cannot flip the state. Opening slides the menu down and the option and achievement
	/// panels out, and shows the dark backdrop half a second later. Closing does all of this in
	/// reverse.
	/// </summary>
	public virtual void ToggleOptionPopup()
	{
		if(!optionMenuPanel.GetComponent<Animation>().isPlaying)
		{
			if(!showPopup)
			{
				showPopup = true;
				instance.buttonBase.GetComponent<Collider>().enabled = false;
				instance.buttonMap.GetComponent<Collider>().enabled = false;
				instance.buttonCity.GetComponent<Collider>().enabled = false;
				instance.buttonHero.GetComponent<Collider>().enabled = false;
				if(enabledSocial)
					instance.buttonSocial.GetComponent<Collider>().enabled = false;
				
				optionMenuPanel.GetComponent<Animation>().Play("UI - Move Down To Center");
				MoveOptionPanelOut();

				// The backdrop is delayed by 0.5 s through Invoke, so a close that comes within
				// that time has to cancel the pending call (see below).
				Invoke("ShowOptionBlackAlpha", 0.5f);
			}
			else
			{
				showPopup = false;
				// The comparison uses the enum name as a string. The button of the current spot
				// keeps its collider off and stays unclickable. For example, at MAP every button
				// except `buttonMap` gets its collider back.
				if(instance.lookAt.ToString() != "BASE")
					instance.buttonBase.GetComponent<Collider>().enabled = true;
				if(instance.lookAt.ToString() != "MAP")
					instance.buttonMap.GetComponent<Collider>().enabled = true;
				if(instance.lookAt.ToString() != "CITY")
					instance.buttonCity.GetComponent<Collider>().enabled = true;
				if(instance.lookAt.ToString() != "HERO")
					instance.buttonHero.GetComponent<Collider>().enabled = true;
				if(instance.lookAt.ToString() != "SOCIAL" && enabledSocial)
					instance.buttonSocial.GetComponent<Collider>().enabled = true;
				
				optionMenuPanel.GetComponent<Animation>().Play("UI - Move Up To Hide");
				MoveOptionAndAchievementPanelIn();
				OptionController.instance.CloseOnlyCreditPopup();

				// Without this cancel, closing within 0.5 s of opening would let the queued
				// `ShowOptionBlackAlpha` show the backdrop again after it had been hidden.
				if(IsInvoking("ShowOptionBlackAlpha"))
					CancelInvoke("ShowOptionBlackAlpha");
				optionBlackAlpha.SetActiveRecursively(false);
			}
		}
	}
	
	public virtual void ShowOptionBlackAlpha()
	{
		optionBlackAlpha.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// Undoes `ShowPopup`: it clears the flag and turns the colliders back on for every button
	/// except the one for `lookAt`. The social button is included only when `enabledSocial` is
	/// true.
	/// </summary>
	public static void ClosePopup()
	{
		showPopup = false;
		if(instance.lookAt.ToString() != "BASE")
			instance.buttonBase.GetComponent<Collider>().enabled = true;
		if(instance.lookAt.ToString() != "MAP")
			instance.buttonMap.GetComponent<Collider>().enabled = true;
		if(instance.lookAt.ToString() != "CITY")
			instance.buttonCity.GetComponent<Collider>().enabled = true;
		if(instance.lookAt.ToString() != "HERO")
			instance.buttonHero.GetComponent<Collider>().enabled = true;
		if(instance.lookAt.ToString() != "SOCIAL" && instance.enabledSocial)
			instance.buttonSocial.GetComponent<Collider>().enabled = true;
	}
	
	public static string GetState()
	{
		return instance.lookAt.ToString();
	}
	
	/// <summary>
	/// Must run before any move. It sets the singleton, loads the text tables used by `Update`,
	/// caches each button's child "Label", and records the camera's scene pose as the base pose.
	/// </summary>
	public virtual void Awake()
	{
		MenuController.instance = this;
		MenuController.showPopup = false;
		
		TextManager.LoadTextAssetName("tutorial");
		TextManager.LoadTextAssetName("description");
		TextManager.LoadTextAssetName("item_desc");
		TextManager.LoadTextAssetName("mission");
		
		// Each button needs a child named "Label" that carries a `UILabel`; `Update` writes the
		// localized captions into these labels every frame.
		labelOfBase = ((UIImageButton)buttonBase).transform.FindChild("Label").GetComponent(typeof(UILabel)) as UILabel;
		labelOfMap = ((UIImageButton)buttonMap).transform.FindChild("Label").GetComponent(typeof(UILabel)) as UILabel;
		labelOfCity = ((UIImageButton)buttonCity).transform.FindChild("Label").GetComponent(typeof(UILabel)) as UILabel;
		labelOfHero = ((UIImageButton)buttonHero).transform.FindChild("Label").GetComponent(typeof(UILabel)) as UILabel;
		labelOfSocial = ((UIImageButton)buttonSocial).transform.FindChild("Label").GetComponent(typeof(UILabel)) as UILabel;
		
		if(!enabledSocial)
			buttonSocial.isEnabled = false;

		// Overwrites the field's start values, so the base pose `GoFromeBase` restores is always
		// the pose the camera had when the scene loaded.
		basedMainCameraPos = Camera.main.transform.position;
		basedMainCameraRot = Camera.main.transform.localEulerAngles;
	}
	
	/// <summary>
	/// The menu starts at BASE, so `buttonBase` starts disabled and character rotation starts off.
	/// </summary>
	public virtual void Start()
	{
		buttonBase.isEnabled = false;
		
		mainCharacterRotation.DeactiveCharacterRotation();
													
		//Tutorial Manage
		timesPlay = DataManager.hero.PlayTimes;
		// When `PlayTimes` is 0 the `Tutorial_Menu` on this object starts. Any other count is
		// stored back as 2.
		if(timesPlay == 0 || timesPlay == null)
		{
			Tutorial_Menu tuto0 = (Tutorial_Menu)gameObject.GetComponent(typeof(Tutorial_Menu));
			tuto0.ActiveTutorial();
		}
		else
			DataManager.hero.PlayTimes = 2;
	}
	
	/// <summary>
	/// Captions are read from `TextManager` every frame, so a change in what it returns shows up on
	/// the next frame.
	/// </summary>
	public virtual void Update()
	{
		labelOfBase.text = TextManager.GetText("Base");
		labelOfMap.text = TextManager.GetText("Map");
		labelOfCity.text = TextManager.GetText("City");
		labelOfHero.text = TextManager.GetText("Hero");
		labelOfSocial.text = TextManager.GetText("Social");

		//Reset tutorial
		if (Input.GetKeyDown (KeyCode.U)) {
			// Setting the count to 0 makes the tutorial check in `Start` fire the next time this
			// menu starts.
			DataManager.hero.PlayTimes = 0;
		}

		if (Input.GetKeyUp (KeyCode.W)) {
			OpenWarRoom ();
		}
	}

	/// <summary>
	/// Returns the camera to base. Leaving the map or social spot plays the outbound clip backward;
	/// leaving the city or hero spot plays their clip forward. Afterwards the logo, option and
	/// achievement panels slide back in.
	/// </summary>
	public virtual void GoToBase(GameObject sender)
	{
		if(lookAt == MenuSpot.HERO)
			mainCharacterRotation.DeactiveCharacterRotation();
		
		switch(lookAt)
		{
		case MenuSpot.MAP:
			// A true result means a different camera clip is still playing and `GoFromeBase` has
			// taken over the move, so this call stops here.
			if(CheckIsPlayAnimation("basetomap_n", sender, MenuSpot.BASE)) return;
			// `CheckIsPlayAnimation` has already returned if a different clip was playing, so
			// `isPlaying` here can only mean "basetomap_n" itself is running. Example: clicking
			// Base halfway through base-to-map skips the time reset and reverses from the halfway
			// frame. Otherwise the clip starts at its end so that speed -1 plays it backward.
			if(!Camera.main.GetComponent<Animation>().isPlaying)
				Camera.main.GetComponent<Animation>()["basetomap_n"].time = Camera.main.GetComponent<Animation>()["basetomap_n"].length;
			Camera.main.GetComponent<Animation>()["basetomap_n"].speed = -1.0f;
			Camera.main.GetComponent<Animation>().Play("basetomap_n");
			break;
			
		case MenuSpot.CITY:
			if(CheckIsPlayAnimation("citytobase_n", sender, MenuSpot.BASE)) return;
			Camera.main.GetComponent<Animation>()["citytobase_n"].speed = 1;
			Camera.main.GetComponent<Animation>().Play("citytobase_n");
			break;
		
		case MenuSpot.HERO:
			// When this returns true the move stops here. The method itself and the sender are
			// passed to it as a `GameObjectCallable`.
			if(SpellController.CheckNeedToShowSaveBeforeChange(new GameObjectCallable(GoToBase), sender)) return;
			if(CheckIsPlayAnimation("herotobase_n", sender, MenuSpot.BASE)) return;
			Camera.main.GetComponent<Animation>()["herotobase_n"].speed = 1;
			Camera.main.GetComponent<Animation>().Play("herotobase_n");
			break;
		
		case MenuSpot.SOCIAL:
			if(CheckIsPlayAnimation("basttosocial_n", sender, MenuSpot.BASE)) return;
			if(!Camera.main.GetComponent<Animation>().isPlaying)
				Camera.main.GetComponent<Animation>()["basttosocial_n"].time = Camera.main.GetComponent<Animation>()["basttosocial_n"].length;
			Camera.main.GetComponent<Animation>()["basttosocial_n"].speed = -1.0f;
			Camera.main.GetComponent<Animation>().Play("basttosocial_n");
			break;
		}
		
		// After any move every main button is clickable except the one for the new spot.
		EnableAllButtons();
		buttonBase.isEnabled = false;
		// The money and gem display is switched on only by `GoToCity`; every other move switches
		// it off.
		MoneyAndGemScript.EnabledMoneyAndGem(false);
		
		gameLogoPanel.GetComponent<Animation>().Play("UI - Logo Move In");
		optionPanel.GetComponent<Animation>().Play("UI - Option Move In");
		achievementPanel.GetComponent<Animation>().Play("UI - AchievementButton MoveIn");
					
		// `lookAt` still holds the spot being left, so this slides the allies back in only when
		// the move starts from the hero spot.
		if(lookAt == MenuSpot.HERO)
			alliesGroup.GetComponent<Animation>().Play("Allies - Move In");
		
		// Written last, because every check above depends on the old spot.
		lastLookAt = lookAt;
		lookAt = MenuSpot.BASE;
	}
	
	/// <summary>
	/// Map is reached from base with "basetomap_n" forward and from the city or hero spot with
	/// their own clips forward. Coming from social, "maptosocial_n" plays backward. The panels
	/// slide out only when the move starts from base.
	/// </summary>
	public virtual void GoToMap(GameObject sender)
	{		
		if(lookAt == MenuSpot.HERO)
			mainCharacterRotation.DeactiveCharacterRotation();
		
		switch(lookAt)
		{
		case MenuSpot.BASE:
			if(CheckIsPlayAnimation("basetomap_n", sender, MenuSpot.MAP)) return;
			Camera.main.GetComponent<Animation>()["basetomap_n"].speed = 1.0f;
			Camera.main.GetComponent<Animation>().Play("basetomap_n");
			break;
			
		case MenuSpot.CITY:
			if(CheckIsPlayAnimation("citytomap_n", sender, MenuSpot.MAP)) return;
			Camera.main.GetComponent<Animation>()["citytomap_n"].speed = 1;
			Camera.main.GetComponent<Animation>().Play("citytomap_n");
			break;
		
		case MenuSpot.HERO:
			if(SpellController.CheckNeedToShowSaveBeforeChange(new GameObjectCallable(GoToMap), sender)) return;
			if(CheckIsPlayAnimation("herotomap_n", sender, MenuSpot.MAP)) return;
			Camera.main.GetComponent<Animation>()["herotomap_n"].speed = 1;
			Camera.main.GetComponent<Animation>().Play("herotomap_n");
			break;
		
		case MenuSpot.SOCIAL:
			if(CheckIsPlayAnimation("maptosocial_n", sender, MenuSpot.MAP)) return;
			if(!Camera.main.GetComponent<Animation>().isPlaying)
				Camera.main.GetComponent<Animation>()["maptosocial_n"].time = Camera.main.GetComponent<Animation>()["maptosocial_n"].length;
			Camera.main.GetComponent<Animation>()["maptosocial_n"].speed = -1.0f;
			Camera.main.GetComponent<Animation>().Play("maptosocial_n");
			break;
		}

		EnableAllButtons();
		buttonMap.isEnabled = false;
		MoneyAndGemScript.EnabledMoneyAndGem(false);
		
		// The flag is true only right after `GoFromeBase` has snapped the camera to base from
		// another spot. The panels were already out there, so sliding them out again is skipped.
		if(lookAt == MenuSpot.BASE && !isBlackFadeBeforeMove)
		{
			gameLogoPanel.GetComponent<Animation>().Play("UI - Logo Move Out");
			optionPanel.GetComponent<Animation>().Play("UI - Option Move Out");
			achievementPanel.GetComponent<Animation>().Play("UI - AchievementButton MoveOut");
		}
		// Cleared here so the skip applies to this one move only.
		isBlackFadeBeforeMove = false;
		
		if(lookAt == MenuSpot.HERO)
			alliesGroup.GetComponent<Animation>().Play("Allies - Move In");
		
		lastLookAt = lookAt;
		lookAt = MenuSpot.MAP;
	}
	
	/// <summary>
	/// City is reached from base, map and social by playing their clips backward from the end, and
	/// from the hero spot with "herotocity_n" forward. This is the only spot that shows the money
	/// and gem display.
	/// </summary>
	public virtual void GoToCity(GameObject sender)
	{
		if(lookAt == MenuSpot.HERO)
			mainCharacterRotation.DeactiveCharacterRotation();
			
		switch(lookAt)
		{
		case MenuSpot.BASE:
			if(CheckIsPlayAnimation("citytobase_n", sender, MenuSpot.CITY)) return;
			// Unlike the base and map moves, this checks the named clip. If "citytobase_n" is
			// already running, it reverses from its current frame instead of jumping to the end.
			if(!Camera.main.GetComponent<Animation>().IsPlaying("citytobase_n"))
				Camera.main.GetComponent<Animation>()["citytobase_n"].time = Camera.main.GetComponent<Animation>()["citytobase_n"].length;
			Camera.main.GetComponent<Animation>()["citytobase_n"].speed = -1;
			Camera.main.GetComponent<Animation>().Play("citytobase_n");
			break;
			
		case MenuSpot.MAP:
			if(CheckIsPlayAnimation("citytomap_n", sender, MenuSpot.CITY)) return;
			if(!Camera.main.GetComponent<Animation>().IsPlaying("citytomap_n"))
				Camera.main.GetComponent<Animation>()["citytomap_n"].time = Camera.main.GetComponent<Animation>()["citytomap_n"].length;
			Camera.main.GetComponent<Animation>()["citytomap_n"].speed = -1.0f;
			Camera.main.GetComponent<Animation>().Play("citytomap_n");
			break;
		
		case MenuSpot.HERO:
			if(SpellController.CheckNeedToShowSaveBeforeChange(new GameObjectCallable(GoToCity), sender)) return;
			if(CheckIsPlayAnimation("herotocity_n", sender, MenuSpot.CITY)) return;
			Camera.main.GetComponent<Animation>()["herotocity_n"].speed = 1;
			Camera.main.GetComponent<Animation>().Play("herotocity_n");
			break;
		
		case MenuSpot.SOCIAL:
			if(CheckIsPlayAnimation("citytococial_n", sender, MenuSpot.CITY)) return;
			if(!Camera.main.GetComponent<Animation>().IsPlaying("citytococial_n"))
				Camera.main.GetComponent<Animation>()["citytococial_n"].time = Camera.main.GetComponent<Animation>()["citytococial_n"].length;
			Camera.main.GetComponent<Animation>()["citytococial_n"].speed = -1.0f;
			Camera.main.GetComponent<Animation>().Play("citytococial_n");
			break;
		}
		
		EnableAllButtons();
		buttonCity.isEnabled = false;
		MoneyAndGemScript.EnabledMoneyAndGem(true);
		
		if(lookAt == MenuSpot.BASE && !isBlackFadeBeforeMove)
		{
			gameLogoPanel.GetComponent<Animation>().Play("UI - Logo Move Out");
			optionPanel.GetComponent<Animation>().Play("UI - Option Move Out");
			achievementPanel.GetComponent<Animation>().Play("UI - AchievementButton MoveOut");
		}
		isBlackFadeBeforeMove = false;
		
		if(lookAt == MenuSpot.HERO)
			alliesGroup.GetComponent<Animation>().Play("Allies - Move In");
		
		lastLookAt = lookAt;
		lookAt = MenuSpot.CITY;
	}
	
	/// <summary>
	/// The hero spot has no forward clip from any other spot: each source plays its "heroto…" clip
	/// backward. The allies always slide out and character rotation turns on. Since the current
	/// spot is never HERO, there is no save check here.
	/// </summary>
	public virtual void GoToHero(GameObject sender)
	{
		switch(lookAt)
		{
		case MenuSpot.BASE:
			if(CheckIsPlayAnimation("herotobase_n", sender, MenuSpot.HERO)) return;
			if(!Camera.main.GetComponent<Animation>().IsPlaying("herotobase_n"))
				Camera.main.GetComponent<Animation>()["herotobase_n"].time = Camera.main.GetComponent<Animation>()["herotobase_n"].length;
			Camera.main.GetComponent<Animation>()["herotobase_n"].speed = -1;
			Camera.main.GetComponent<Animation>().Play("herotobase_n");
			break;
			
		case MenuSpot.MAP:
			if(CheckIsPlayAnimation("herotomap_n", sender, MenuSpot.HERO)) return;
			if(!Camera.main.GetComponent<Animation>().IsPlaying("herotomap_n"))
				Camera.main.GetComponent<Animation>()["herotomap_n"].time = Camera.main.GetComponent<Animation>()["herotomap_n"].length;
			Camera.main.GetComponent<Animation>()["herotomap_n"].speed = -1.0f;
			Camera.main.GetComponent<Animation>().Play("herotomap_n");
			break;
			
		case MenuSpot.CITY:
			if(CheckIsPlayAnimation("herotocity_n", sender, MenuSpot.HERO)) return;
			if(!Camera.main.GetComponent<Animation>().IsPlaying("herotocity_n"))
				Camera.main.GetComponent<Animation>()["herotocity_n"].time = Camera.main.GetComponent<Animation>()["herotocity_n"].length;
			Camera.main.GetComponent<Animation>()["herotocity_n"].speed = -1;
			Camera.main.GetComponent<Animation>().Play("herotocity_n");
			break;
		
		case MenuSpot.SOCIAL:
			if(CheckIsPlayAnimation("herotosocial_n", sender, MenuSpot.HERO)) return;
			if(!Camera.main.GetComponent<Animation>().IsPlaying("herotosocial_n"))
				Camera.main.GetComponent<Animation>()["herotosocial_n"].time = Camera.main.GetComponent<Animation>()["herotosocial_n"].length;
			Camera.main.GetComponent<Animation>()["herotosocial_n"].speed = -1.0f;
			Camera.main.GetComponent<Animation>().Play("herotosocial_n");
			break;
		}
		
		EnableAllButtons();
		buttonHero.isEnabled = false;
		MoneyAndGemScript.EnabledMoneyAndGem(false);
		
		if(lookAt == MenuSpot.BASE && !isBlackFadeBeforeMove)
		{
			gameLogoPanel.GetComponent<Animation>().Play("UI - Logo Move Out");
			optionPanel.GetComponent<Animation>().Play("UI - Option Move Out");
			achievementPanel.GetComponent<Animation>().Play("UI - AchievementButton MoveOut");
		}
		isBlackFadeBeforeMove = false;
		
		// Runs on every move into the hero spot. The other GoTo methods and `GoFromeBase` slide
		// the allies back in when the hero spot is left.
		alliesGroup.GetComponent<Animation>().Play("Allies - Move Out");

		mainCharacterRotation.ActiveCharacterRotation();
		
		lastLookAt = lookAt;
		lookAt = MenuSpot.HERO;
	}
	
	/// <summary>
	/// Social is reached from base, map and city by playing their clips forward, and from the hero
	/// spot with "herotosocial_n" forward. The city path uses the clip named "citytococial_n", the
	/// same name `GoToCity` plays backward.
	/// </summary>
	public virtual void GoToSocial(GameObject sender)
	{
		if(lookAt == MenuSpot.HERO)
			mainCharacterRotation.DeactiveCharacterRotation();
			
		switch(lookAt)
		{
		case MenuSpot.BASE:
			if(CheckIsPlayAnimation("basttosocial_n", sender, MenuSpot.SOCIAL)) return;
			Camera.main.GetComponent<Animation>()["basttosocial_n"].speed = 1.0f;
			Camera.main.GetComponent<Animation>().Play("basttosocial_n");
			break;
			
		case MenuSpot.MAP:
			if(CheckIsPlayAnimation("maptosocial_n", sender, MenuSpot.SOCIAL)) return;
			Camera.main.GetComponent<Animation>()["maptosocial_n"].speed = 1.0f;
			Camera.main.GetComponent<Animation>().Play("maptosocial_n");
			break;
			
		case MenuSpot.CITY:
			if(CheckIsPlayAnimation("citytococial_n", sender, MenuSpot.SOCIAL)) return;
			Camera.main.GetComponent<Animation>()["citytococial_n"].speed = 1.0f;
			Camera.main.GetComponent<Animation>().Play("citytococial_n");
			break;
		
		case MenuSpot.HERO:
			if(SpellController.CheckNeedToShowSaveBeforeChange(new GameObjectCallable(GoToSocial), sender)) return;
			if(CheckIsPlayAnimation("herotosocial_n", sender, MenuSpot.SOCIAL)) return;
			Camera.main.GetComponent<Animation>()["herotosocial_n"].speed = 1;
			Camera.main.GetComponent<Animation>().Play("herotosocial_n");
			break;
		}
		
		EnableAllButtons();
		buttonSocial.isEnabled = false;
		MoneyAndGemScript.EnabledMoneyAndGem(false);
		
		if(lookAt == MenuSpot.BASE && !isBlackFadeBeforeMove)
		{
			gameLogoPanel.GetComponent<Animation>().Play("UI - Logo Move Out");
			optionPanel.GetComponent<Animation>().Play("UI - Option Move Out");
			achievementPanel.GetComponent<Animation>().Play("UI - AchievementButton MoveOut");
		}
		isBlackFadeBeforeMove = false;
		
		if(lookAt == MenuSpot.HERO)
			alliesGroup.GetComponent<Animation>().Play("Allies - Move In");
		
		lastLookAt = lookAt;
		lookAt = MenuSpot.SOCIAL;
	}


	/// <summary>
	/// Turns on all five buttons, or four when `enabledSocial` is false. Each caller then disables
	/// the button for its new spot.
	/// </summary>
	public virtual void EnableAllButtons()
	{
		buttonBase.isEnabled = true;
		buttonMap.isEnabled = true;
		buttonCity.isEnabled = true;
		buttonHero.isEnabled = true;
		if(enabledSocial)
		buttonSocial.isEnabled = true;
	}
	
	/// <summary>
	/// Returns true, and hands the move to `GoFromeBase`, only when the camera is playing some clip
	/// other than `animationName`. Example: while "basetomap_n" runs, `GoToCity` checks
	/// "citytomap_n" and gets true. If nothing is playing, or the named clip itself is playing, it
	/// returns false and the caller animates directly.
	/// </summary>
	public virtual bool CheckIsPlayAnimation(string animationName, GameObject sender, MenuSpot needToGo)
	{
		if(Camera.main.GetComponent<Animation>().isPlaying && !Camera.main.GetComponent<Animation>().IsPlaying(animationName))
		{
			StartCoroutine(GoFromeBase(animationName, sender, needToGo));
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Fades in the dark overlay, waits 0.2 s, then stops the camera clip and snaps the camera to
	/// the base pose recorded in `Awake`. It then calls the target's GoTo method as if the move
	/// started from base. That call passes `CheckIsPlayAnimation` because the camera animation has
	/// just been stopped.
	/// </summary>
	public virtual IEnumerator GoFromeBase(string animationName, GameObject sender, MenuSpot needToGo)
	{
		BlackAlphaController.OpenBlackAlpha(0.5f);
		
		yield return new WaitForSeconds(0.2f);
			
		// Stopping every clip makes the camera's `isPlaying` false, so the GoTo method called
		// below plays its clip directly instead of coming back here.
		Camera.main.GetComponent<Animation>().Stop();
		Camera.main.transform.position = basedMainCameraPos;
		Camera.main.transform.localEulerAngles = basedMainCameraRot;
		
		// Marks that the side panels are already out from a non-base spot, so the GoTo method
		// below does not slide them out again.
		if(lookAt != MenuSpot.BASE)
			isBlackFadeBeforeMove = true;
			
		lastLookAt = lookAt;
		lookAt = MenuSpot.BASE;
		
		// The GoTo method below no longer sees the hero view being left, so the allies slide back
		// in here.
		if(lastLookAt == MenuSpot.HERO)
			alliesGroup.GetComponent<Animation>().Play("Allies - Move In");
		
		// BASE has no camera clip to play after the snap, so the end of `GoToBase` is repeated
		// here. The other targets go through their GoTo methods, which now see `lookAt` as BASE.
		switch(needToGo)
		{
		case MenuSpot.BASE:
			EnableAllButtons();
			buttonBase.isEnabled = false;
			MoneyAndGemScript.EnabledMoneyAndGem(false);
			gameLogoPanel.GetComponent<Animation>().Play("UI - Logo Move In");
			optionPanel.GetComponent<Animation>().Play("UI - Option Move In");
			achievementPanel.GetComponent<Animation>().Play("UI - AchievementButton MoveIn");
			
			// The panels slid in here instead of through a GoTo method, so the flag is cleared
			// here; otherwise it would suppress the panel slide-out on the next move.
			isBlackFadeBeforeMove = false;
			break;
		
		case MenuSpot.MAP:
			GoToMap(sender);
			break;
			
		case MenuSpot.CITY:
			GoToCity(sender);
			break;
			
		case MenuSpot.HERO:
			GoToHero(sender);
			break;
			
		case MenuSpot.SOCIAL:
			GoToSocial(sender);
			break;
		}
	}
	
	/// <summary>
	/// The option and achievement panels always slide together. The popup and the war room use
	/// these helpers; the GoTo methods play the same clips inline.
	/// </summary>
	public virtual void MoveOptionPanelOut()
	{
		optionPanel.GetComponent<Animation>().Play("UI - Option Move Out");
		achievementPanel.GetComponent<Animation>().Play("UI - AchievementButton MoveOut");
	}
	
	public virtual void MoveOptionAndAchievementPanelIn()
	{
		optionPanel.GetComponent<Animation>().Play("UI - Option Move In");
		achievementPanel.GetComponent<Animation>().Play("UI - AchievementButton MoveIn");
	}

	public virtual void LoadCutScene()
	{
		StartCoroutine(FadeAndLoadCutScene());
	}
	
	/// <summary>
	/// Waits the same 0.5 s as the fade, so the screen is dark before `OnExitMenu` fires and the
	/// "CutScene" scene is requested.
	/// </summary>
	public virtual IEnumerator FadeAndLoadCutScene()
	{
		BlackAlphaController.FadeOut(0.5f);
		yield return new WaitForSeconds(0.5f);
		EventManager.OnExitMenu();
		ScreenController.DownloadScene("CutScene");
	}

	public virtual void MoveMainButtonPanelOut()
	{
		mainButtonPanel.GetComponent<Animation>().Play("UI - MainButton MoveOut");
	}

	public virtual void MoveMainButtonPanelIn()
	{
		mainButtonPanel.GetComponent<Animation>().Play("UI - MainButton MoveIn");
	}

	/// <summary>
	/// Plays the camera clip "basetomap_n" forward and slides every menu panel out. It does not
	/// change `lookAt`, so the menu still counts as being at its current spot.
	/// </summary>
	public virtual void OpenWarRoom()
	{
		Camera.main.GetComponent<Animation>()["basetomap_n"].speed = 1.0f;
		Camera.main.GetComponent<Animation>().Play("basetomap_n");
		gameLogoPanel.GetComponent<Animation>().Play("UI - Logo Move Out");
		MoveOptionPanelOut();
		MoveMainButtonPanelOut();
		// The panel receives the clip length in seconds, so it can time its own opening to the end
		// of the camera move.
		WarRoomController.instance.OpenWarRoomPanel(Camera.main.GetComponent<Animation>()["basetomap_n"].length);
	}

	/// <summary>
	/// Reverses the war-room camera move from the clip's end. The menu panels come back only after
	/// a full clip length, when `InvokeCloseOpenWarRoom` runs.
	/// </summary>
	public virtual void CloseWarRoom()
	{
		// Without setting the time to the end, speed -1 would start from the clip's current
		// position and the camera would not replay the full way back.
		Camera.main.GetComponent<Animation>()["basetomap_n"].time = Camera.main.GetComponent<Animation>()["basetomap_n"].length;
		Camera.main.GetComponent<Animation>()["basetomap_n"].speed = -1.0f;
		Camera.main.GetComponent<Animation>().Play("basetomap_n");

		WarRoomController.instance.CloseWarRoomPanel();
		
		Invoke("InvokeCloseOpenWarRoom", Camera.main.GetComponent<Animation>()["basetomap_n"].length);
	}

	/// <summary>
	/// Undoes `OpenWarRoom`'s panel moves: option, achievement, main buttons and logo all slide
	/// back in.
	/// </summary>
	public virtual void InvokeCloseOpenWarRoom()
	{
		MoveOptionAndAchievementPanelIn();
		MoveMainButtonPanelIn();
		gameLogoPanel.GetComponent<Animation>().Play("UI - Logo Move In");
	}
}
