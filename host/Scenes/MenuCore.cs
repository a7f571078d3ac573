using UnityEngine;

/// <summary>
/// The core of the "Menu Scene": the main camera with its view clips, MenuController with the five
/// view buttons and the panels it slides, the options (language, sound, help, credits, reset,
/// quit, promotion code), the achievements list, the daily reward and cheer prompts, the money and
/// gem display, the fades and the shared popup.
/// </summary>
public static partial class Scenes
{
	static readonly string[] CameraClips = { "basetomap_n", "citytobase_n", "herotobase_n", "basttosocial_n", "citytomap_n", "herotomap_n", "maptosocial_n", "herotocity_n", "citytococial_n", "herotosocial_n" };

	static void RegisterMenuCorePrefabs()
	{
		// One row of the achievements list: the scripts fill its sprites and labels, and its claim
		// button calls ClaimAchievement on the row.
		Resources.RegisterPrefab("UI/AchievementPF", () =>
		{
			GameObject row = Build.Obj("AchievementPF");
			Build.Add<BoxCollider>(row);
			Build.Add<UIDragScrollView>(row);
			AchievementInfoScript info = Build.Add<AchievementInfoScript>(row);
			info.showSpr = Build.Sprite("Icon", row);
			info.topicLB = Build.Label("Topic", row);
			info.detailLB = Build.Label("Detail", row);
			info.slider = Build.Add<UISlider>(Build.Obj("Progress", row));
			info.targetLB = Build.Label("Target", row);
			for (int i = 1; i <= 2; i++)
			{
				info.rewardList.Add(Build.Sprite("Reward" + i, row));
				info.rewardLBList.Add(Build.Label("Reward" + i + " Amount", row));
			}
			GameObject stars = Build.Obj("Stars", row);
			for (int i = 1; i <= 3; i++)
				info.starList.Add(Build.Sprite("Star" + i, stars, "StarHole"));
			info.completeLB = Build.Label("Complete", row);
			Localize(info.completeLB, "Complete");
			info.claimButton = ImageButton("ClaimButton", row, row, "ClaimAchievement", "claimBT", "Claim").GetComponent<UIImageButton>();
			return row;
		});
	}

	static partial void BuildMenuCore(GameObject uiRoot, GameObject controller)
	{
		// The 3D side: the camera that flies between the views and the hero turned by a drag.
		GameObject camObj = Build.Obj("Main Camera", null, new Vector3(21.69f, 11.22f, -21.1f));
		camObj.tag = "MainCamera";
		camObj.transform.localEulerAngles = new Vector3(2.16f, 3.65f, 0.3f);
		Camera cam = Build.Add<Camera>(camObj);
		Build.Add<AudioListener>(camObj);
		Animation camAnim = Build.Add<Animation>(camObj);
		camAnim.playAutomatically = false;
		foreach (string clip in CameraClips)
			camAnim.AddClip(new AnimationClip { name = clip }, clip);

		GameObject hero = Build.Obj("Main Character", null, new Vector3(21.69f, 0, -10f));
		Build.Add<SphereCollider>(hero).enabled = false;
		Build.Add<Rigidbody>(hero);
		CharacterRotation rotation = Build.Add<CharacterRotation>(hero);

		// Persistent-looking parts first: their Start loads the profile before MenuController reads it.
		MoneyAndGemScript money = Build.Add<MoneyAndGemScript>(Build.Obj("MoneyAndGem", uiRoot));
		money.moneyAndGemPanel = Build.Obj("MoneyAndGem Panel", money.gameObject);
		money.moneyLabel = Build.Label("Money Label", money.moneyAndGemPanel);
		money.gemLabel = Build.Label("Gem Label", money.moneyAndGemPanel);

		BuildFader(uiRoot);
		BuildPopupSS(uiRoot);

		// _Controller: options (PopupSSController.OKTrick sends AcceptResetProfile there) and the
		// tween popups that InAppController and others ask for by message.
		Build.Add<PopupAnimationScript>(controller);
		OptionController option = Build.Add<OptionController>(controller);

		// The menu's main controller and its panels.
		GameObject menuObj = Build.Obj("MenuController", uiRoot);
		MenuController menu = Build.Add<MenuController>(menuObj);
		Build.Add<Tutorial_Menu>(menuObj);
		menu.mainCam = cam;
		menu.mainCharacterRotation = rotation;
		menu.mainButtonPanel = AnimatedPanel("Main Button Panel", uiRoot);
		menu.buttonBase = ImageButton("ButtonBase", menu.mainButtonPanel, menuObj, "GoToBase", "baseBT", null).GetComponent<UIImageButton>();
		menu.buttonMap = ImageButton("ButtonMap", menu.mainButtonPanel, menuObj, "GoToMap", "mapBT", null).GetComponent<UIImageButton>();
		menu.buttonCity = ImageButton("ButtonCity", menu.mainButtonPanel, menuObj, "GoToCity", "cityBT", null).GetComponent<UIImageButton>();
		menu.buttonHero = ImageButton("ButtonHero", menu.mainButtonPanel, menuObj, "GoToHero", "heroBT", null).GetComponent<UIImageButton>();
		menu.buttonSocial = ImageButton("ButtonSocial", menu.mainButtonPanel, menuObj, "GoToSocial", "socialBT", null).GetComponent<UIImageButton>();
		menu.alliesGroup = AnimatedPanel("Allies Group", null);
		menu.alliesGroup.transform.position = new Vector3(21.69f, 0, -5f);
		menu.gameLogoPanel = AnimatedPanel("Game Logo Panel", uiRoot);
		Build.Sprite("Logo", menu.gameLogoPanel, "logo");

		// Option button and the option menu it drops down.
		menu.optionPanel = AnimatedPanel("Option Panel", uiRoot);
		ImageButton("ButtonOption", menu.optionPanel, menuObj, "ToggleOptionPopup", "optionBT", "Option");
		menu.optionMenuPanel = AnimatedPanel("Option Menu Panel", uiRoot);
		GameObject om = menu.optionMenuPanel;
		Localize(Build.Label("Title", om), "Option");
		GameObject lang = ImageButton("ButtonLanguage", om, controller, "ChangeLanguage", "UK", "Language");
		Build.Add<CheckLanguage>(lang);
		option.languageButton = lang;
		GameObject sound = ImageButton("ButtonSound", om, controller, "ToggleSound", "audio_on", "Sound");
		Build.Add<CheckSound>(sound);
		option.soundBT = sound.GetComponent<UIImageButton>();
		ImageButton("ButtonHelp", om, controller, "ToggleHelp", "helpBT", "Help");
		ImageButton("ButtonCredit", om, controller, "OpenCreditPopup", "creditBT", "Credit");
		ImageButton("ButtonResetProfile", om, controller, "ResetProfile", "resetBT", "ResetProfile");
		ImageButton("ButtonQuit", om, controller, "QuitGame", "quitBT", "Quit");
		ImageButton("ButtonCloseOption", om, menuObj, "ToggleOptionPopup", "closeBT", "Close");
		menu.optionBlackAlpha = Build.Sprite("Option Black Alpha", uiRoot, "black").gameObject;
		Build.Add<BoxCollider>(menu.optionBlackAlpha);
		menu.optionBlackAlpha.SetActive(false);

		option.creditPanel = AnimatedPanel("Credit Panel", uiRoot);
		Localize(Build.Label("Title", option.creditPanel), "Credit");
		Localize(Build.Label("Credit Text", option.creditPanel), "CreditText");
		ImageButton("ButtonCloseCredit", option.creditPanel, controller, "CloseCreditPopup", "closeBT", "Close");

		// Promotion code: the panel stays active, parked out of view until opened.
		PromotionCodeController promo = Build.Add<PromotionCodeController>(Build.Obj("PromotionCodeController", uiRoot));
		ImageButton("ButtonPromotionCode", om, promo.gameObject, "OpenPromotionCode", "promoBT", "PromotionCode");
		promo.mainPanel = Build.Obj("Promotion Code Panel", promo.gameObject);
		Localize(Build.Label("Title", promo.mainPanel), "PromotionCode");
		GameObject inputObj = Build.Obj("Promotion Code Input", promo.mainPanel);
		Build.Add<BoxCollider>(inputObj);
		promo.input = Build.Add<UIInput>(inputObj);
		promo.input.label = Build.Label("Label", inputObj);
		promo.submitBT = ImageButton("ButtonSubmitCode", promo.mainPanel, promo.gameObject, "SubmitPromotionCode", "submitBT", "Submit").GetComponent<UIImageButton>();
		ImageButton("ButtonClosePromotionCode", promo.mainPanel, promo.gameObject, "ClosePromoCodePopup", "closeBT", "Close");

		// Achievements: the button panel on the base view and the list popup.
		AchievementController ach = Build.Add<AchievementController>(Build.Obj("AchievementController", uiRoot));
		menu.achievementPanel = AnimatedPanel("Achievement Button Panel", uiRoot);
		ImageButton("ButtonAchievement", menu.achievementPanel, ach.gameObject, "OpenAchievementPopup", "achievementBT", "Achievement");
		ach.unlockAchievementLB = Build.Label("Unlock Achievement Label", menu.achievementPanel, "!");
		ach.achievementPanel = AnimatedPanel("Achievement Popup", uiRoot);
		Localize(Build.Label("Title", ach.achievementPanel), "Achievement");
		ach.mainScrollView = Build.Add<UIScrollView>(Build.Obj("Achievement Scroll View", ach.achievementPanel));
		ach.grid = Build.Add<UIGrid>(Build.Obj("Achievement Grid", ach.mainScrollView.gameObject));
		ach.grid.arrangement = UIGrid.Arrangement.Vertical;
		ach.grid.cellHeight = 100;
		ImageButton("ButtonCloseAchievement", ach.achievementPanel, ach.gameObject, "CloseAchievementPopup", "closeBT", "Close");
		ach.blackAlpha = Build.Sprite("Achievement Black Alpha", uiRoot, "black");
		Build.Add<BoxCollider>(ach.blackAlpha.gameObject);
		ach.blackAlpha.gameObject.SetActive(false);

		// Daily reward popup: five day slots, each with a "Label" and an "Active" mark.
		DailyRewardController daily = Build.Add<DailyRewardController>(Build.Obj("DailyRewardController", uiRoot));
		daily.mainpanel = Build.Obj("Daily Reward Panel", daily.gameObject);
		Localize(Build.Label("Title", daily.mainpanel), "DailyReward");
		for (int i = 1; i <= 5; i++)
		{
			GameObject day = Build.Obj("Day" + i, daily.mainpanel);
			Build.Label("Label", day);
			Build.Sprite("Active", day, "dayActive").gameObject.SetActive(false);
			daily.rewardList.Add(day);
		}
		daily.amountLabel = Build.Label("Daily Amount Label", daily.mainpanel);
		ImageButton("ButtonCollectReward", daily.mainpanel, daily.gameObject, "CollectReward", "collectBT", "OK");
		daily.mainpanel.SetActive(false);

		// Cheer prompt: review, social connect or news.
		CheerController cheer = Build.Add<CheerController>(Build.Obj("CheerController", uiRoot));
		cheer.cheerPanel = Build.Obj("Cheer Panel", cheer.gameObject);
		cheer.type1Group = Build.Obj("Cheer Type1", cheer.cheerPanel);
		cheer.type1Label = Build.Label("Cheer Type1 Label", cheer.type1Group);
		cheer.type2Group = Build.Obj("Cheer Type2", cheer.cheerPanel);
		cheer.type2Label = Build.Label("Cheer Type2 Label", cheer.type2Group);
		cheer.type2Texture = Build.Add<UITexture>(Build.Obj("Cheer Type2 Texture", cheer.type2Group));
		ImageButton("ButtonCheerAccept", cheer.cheerPanel, cheer.gameObject, "OpenURL", "okBT", "OK");
		ImageButton("ButtonCheerClose", cheer.cheerPanel, cheer.gameObject, "ClosePopup", "closeBT", "Close");
		cheer.cheerPanel.SetActive(false);
	}

	/// <summary>PopupSSController: one panel with its label and five button groups.</summary>
	static void BuildPopupSS(GameObject uiRoot)
	{
		PopupSSController popup = Build.Add<PopupSSController>(Build.Obj("PopupSSController", uiRoot));
		GameObject o = popup.gameObject;
		popup.popupPanel = Build.Obj("PopupSS Panel", o);
		popup.label = Build.Label("PopupSS Label", popup.popupPanel);
		popup.dialogGroup = Build.Obj("Dialog Group", popup.popupPanel);
		ImageButton("ButtonDialogYes", popup.dialogGroup, o, "Accept", "yesBT", "Yes");
		ImageButton("ButtonDialogNo", popup.dialogGroup, o, "ClosePopupSS", "noBT", "No");
		popup.notiGroup = Build.Obj("Noti Group", popup.popupPanel);
		ImageButton("ButtonNotiOK", popup.notiGroup, o, "ClosePopupSS", "okBT", "OK");
		popup.trickGroup = Build.Obj("Trick Group", popup.popupPanel);
		ImageButton("ButtonTrickOK", popup.trickGroup, o, "OKTrick", "okBT", "OK");
		ImageButton("ButtonTrickCancel", popup.trickGroup, o, "ClosePopupSS", "noBT", "Cancel");
		popup.ynGroup = Build.Obj("YN Group", popup.popupPanel);
		ImageButton("ButtonYes", popup.ynGroup, o, "Accept", "yesBT", "Yes");
		ImageButton("ButtonNo", popup.ynGroup, o, "ClosePopupSS", "noBT", "No");
		popup.okGroup = Build.Obj("OK Group", popup.popupPanel);
		ImageButton("ButtonOK", popup.okGroup, o, "Accept", "okBT", "OK");
		popup.popupPanel.SetActive(false);
	}

	/// <summary>A panel that the scripts slide with legacy animation clips.</summary>
	static GameObject AnimatedPanel(string name, GameObject parent)
	{
		GameObject go = Build.Obj(name, parent);
		Build.Add<Animation>(go).playAutomatically = false;
		return go;
	}

	/// <summary>
	/// An NGUI image button whose first child is its sprite (the scripts set it through GetChild(0)),
	/// then a "Label" child (localized by AutoLocalization when key is given), a collider and a
	/// UIButtonMessage to target.
	/// </summary>
	static GameObject ImageButton(string name, GameObject parent, GameObject target, string functionName, string sprite, string key)
	{
		GameObject go = Build.Obj(name, parent);
		UISprite background = Build.Sprite("Background", go, sprite);
		UILabel label = Build.Label("Label", go, key ?? name);
		if (key != null)
			Localize(label, key);
		Build.Add<BoxCollider>(go);
		UIImageButton button = Build.Add<UIImageButton>(go);
		button.target = background;
		button.normalSprite = button.hoverSprite = button.disabledSprite = sprite;
		button.pressedSprite = sprite + "Ac";
		UIButtonMessage message = go.AddComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = functionName;
		return go;
	}

	static void Localize(UILabel label, string key)
	{
		Build.Add<AutoLocalization>(label.gameObject).descriptionName = key;
	}
}
