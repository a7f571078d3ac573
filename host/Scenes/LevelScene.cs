/*
 * Registers one scene per stage name found in levelconfig and builds each one with BuildLevel.
 * BuildLevel lays out the world first, then the HUD and dialog panels under the UI camera's
 * anchor, then the hero and the tutorial helpers, and last wires all of them into the controller's
 * GameControl, CutSceneController and Tutorial_Gameplay fields. Most objects are kept in locals so
 * the wiring at the end can reach them, and only a few are looked up again by name. Layers are
 * assigned last: everything under UI Root goes to 16, then the dialog windows move to 17.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// The battle scenes: one "Level NN" per stage in levelconfig, all built by BuildLevel. The play
/// area lies around the world origin along x: the player castle at x -30, the enemy castle at x 30,
/// the hero and the allies' spawn point near the player castle, the enemies' spawn near the enemy
/// castle. The UI lies at 5000,0,5000 like the menu's, away from the play area.
/// </summary>
public static partial class Scenes
{
	static void RegisterLevels()
	{
		// A null result from Load makes text.text throw, so the config asset must exist before
		// registration.
		TextAsset text = (TextAsset)Resources.Load("Config/levelconfig", typeof(TextAsset));
		// A match such as <NameStage>Level 01</NameStage> registers a scene named "Level 01"; a
		// stage name that isn't "Level" plus digits is skipped.
		foreach (Match m in Regex.Matches(text.text, "<NameStage>(Level [0-9]+)</NameStage>"))
		{
			string name = m.Groups[1].Value;
			// name is declared inside the loop, so each lambda captures its own value; the level
			// is only built when the lambda runs, not here.
			Application.RegisterScene(name, () => BuildLevel(name));
		}
	}

	static GameObject ImageButton(string name, GameObject parent, GameObject target, string function)
	{
		GameObject go = Build.Button(name, parent, target, function, true);
		// Build.Button has already added the UIImageButton; its target becomes a UISprite on the
		// same object, which Build.Add reuses if one is there.
		go.GetComponent<UIImageButton>().target = Build.Add<UISprite>(go);
		return go;
	}

	/// <summary>
	/// Panels that play move-in and move-out clips get an Animation; pass animated false for a
	/// plain container.
	/// </summary>
	static GameObject Panel(string name, GameObject parent, bool animated = true)
	{
		GameObject go = Build.Obj(name, parent);
		if (animated)
			Build.Add<Animation>(go);
		return go;
	}

	/// <summary>Builds a battle scene (also used by the war room's "BattleField 09").</summary>
	internal static void BuildLevel(string sceneName)
	{
		// ---- the controller: GameControl with its cut scene, tutorial and shop parts ----
		GameObject controller = Build.Obj("Controller");
		// BattleFieldScene finds this object, "Player", "SpawnPoint", "AOE Mover", both tutorial
		// helpers, "Enemy SpawnPoint", "Trap Generator", "Enemies Pool" and "UI
		// Root/Camera/Anchor" by name after this method returns, so renaming any of them breaks
		// that scene.
		controller.tag = "Controller";
		GameObject uiRoot = Build.Obj("UI Root", null, new Vector3(5000, 0, 5000));
		GameObject uiCameraObj = Build.Obj("Camera", uiRoot);
		Camera uiCamera = Build.Add<Camera>(uiCameraObj);
		// The mask sets bits 16 and 17 (65536 + 131072 = 196608), so the UI camera draws only the
		// HUD and dialog layers and never the world.
		uiCamera.cullingMask = (1 << 16) | (1 << 17);
		Build.Add<UICamera>(uiCameraObj);
		GameObject anchor = Build.Obj("Anchor", uiCameraObj);

		// ---- the world ----
		GameObject mainCamera = Build.Obj("Main Camera", null, new Vector3(0, 40, 0));
		mainCamera.tag = "MainCamera";
		// Euler(90, 0, 0) turns the camera's forward from +z to straight down, so from y 40 it
		// looks at the x-z play area from above.
		mainCamera.transform.rotation = Quaternion.Euler(90, 0, 0);
		Build.Add<Camera>(mainCamera);
		GameObject splineRoot = Build.Obj("Camera Spline");
		for (int i = 0; i < 3; i++)
			Build.Obj("Node " + i, splineRoot, new Vector3(0, 40, 0)).transform.rotation = Quaternion.Euler(90, 0, 0);
		Build.Add<SplineInterpolator>(mainCamera);
		SplineController spline = Build.Add<SplineController>(mainCamera);
		spline.SplineRoot = splineRoot;
		spline.AutoStart = false;

		GameObject ground = Build.Obj("Ground", null, new Vector3(0, -0.6f, 0));
		ground.layer = 11;
		// The ground's top face is at y -0.1, from a centre at -0.6 and a half height of 0.5.
		Build.Add<BoxCollider>(ground).size = new Vector3(200, 1, 200);
		GameObject floor = Build.Obj("Floor", null, new Vector3(0, -0.5f, 0));
		floor.layer = 10;
		// The floor's top face is at y 0 and it spans x -40..40 and z -15..15, so the castles,
		// spawn points and hero all stand on it.
		Build.Add<BoxCollider>(floor).size = new Vector3(80, 1, 30);

		// MarkPoint starts far from both the play area and the UI at 5000,0,5000.
		GameObject mark = Build.Obj("MarkPoint", null, new Vector3(1000, 1000, 1000));
		Build.Add<Animation>(Build.Obj("Mark", mark));

		// Player castle with its base, tower and sensor.
		// Units walk to the base (BasePlayer / BaseEnemy) and stop within their attack range of it,
		// but only fight what their sensor (atkRange / 6) touches: the base lies behind the castle,
		// so a unit stopping in range of the base (archers: 18) still touches the castle's collider.
		GameObject castlePlayer = Build.Obj("Player Castle", null, new Vector3(-30, 0, 0));
		castlePlayer.tag = "CastlePlayer";
		// The castle collider spans x -35..-25 and z -8..8, so the allies' spawn at x -25 sits on
		// its front face.
		Build.Add<BoxCollider>(castlePlayer).size = new Vector3(10, 6, 16);
		Sensor<PlayerTowerSensorTarget>(castlePlayer, 10f);
		// In world terms the base lies at x -40 behind the castle, and its tower child, offset
		// +10, lands at x -30, the castle's centre. The enemy side mirrors this with the base at
		// 40 and the tower at 30.
		GameObject playerBase = Build.Obj("Player Base", castlePlayer, new Vector3(-10, 0, 0));
		playerBase.tag = "BasePlayer";
		Build.Obj("Player Tower", playerBase, new Vector3(10, 0, 0));
		castlePlayer.AddComponent<PlayerTowerScript>();

		GameObject castleEnemy = Build.Obj("Enemy Castle", null, new Vector3(30, 0, 0));
		castleEnemy.tag = "CastleEnemy";
		Build.Add<BoxCollider>(castleEnemy).size = new Vector3(10, 6, 16);
		Sensor<EnemyTowerSensorTarget>(castleEnemy, 10f);
		GameObject enemyBase = Build.Obj("Enemy Base", castleEnemy, new Vector3(10, 0, 0));
		enemyBase.tag = "BaseEnemy";
		Build.Obj("Enemy Tower", enemyBase, new Vector3(-10, 0, 0));
		castleEnemy.AddComponent<EnemyTowerScript>();

		GameObject spawnPoint = Build.Obj("SpawnPoint", null, new Vector3(-25, 0, 0));
		spawnPoint.tag = "SpawnPoint";
		Build.Obj("Allies Pool");
		UnitSpawn unitSpawn = spawnPoint.AddComponent<UnitSpawn>();
		unitSpawn.spawnRange = 2;
		// BattleFieldScene creates its own "Enemies Pool" only when this one is missing.
		Build.Obj("Enemies Pool");
		// The enemy spawn at x 25 mirrors the allies' spawn at x -25, each on its castle's front
		// face, and both get spawnRange 2.
		UnitEnemySpawn enemySpawn = Build.Obj("Enemy SpawnPoint", null, new Vector3(25, 0, 0)).AddComponent<UnitEnemySpawn>();
		enemySpawn.spawnRange = 2;

		GameObject traps = Build.Obj("Trap Generator", null, new Vector3(10, 0, 0));
		// The floor trap lies across the lane the units walk (z about 0); its key stands beside the
		// lane, within reach of the allies' sensors, so they break it on their way.
		Build.Obj("Trigger Trap Point", traps, new Vector3(0, 0, 0));
		// In world terms the trap lies at (10, 0, 0) and its key at (14, 0, 1.5).
		Build.Obj("Trigger Key Trap Point", traps, new Vector3(4, 0, 1.5f));
		traps.AddComponent<Trap_Generator>();

		GameObject services = Build.Obj("Services");
		Build.Add<ResourcesLoader>(Build.Obj("ResourcesLoader", services));
		RandomItemSpawnController items = Build.Add<RandomItemSpawnController>(Build.Obj("RandomItemSpawnController", services));
		items.itemPoolObj = Build.Obj("Item Pool", services);
		GameObject sound = Build.Obj("SoundController", services);
		Build.Add<AudioSource>(sound);
		SoundController sc = Build.Add<SoundController>(sound);
		// One blank clip keeps the array from being empty.
		sc.unitAttackSound = new AudioClip[] { new AudioClip() };
		GameObject bgm = Build.Obj("SoundBGMController", services);
		Build.Add<AudioSource>(bgm);
		Build.Add<SoundBGMController>(bgm);

		// ---- the HUD ----
		GameObject hpPanel = Build.Obj("Panel(HP)", anchor);
		GameObject status = Build.Obj("Player Status Group", anchor);
		GameObject hpBar = Build.Sprite("HP Bar", status, "HPBar").gameObject;
		GameObject manaBar = Build.Sprite("Mana Bar", status, "ManaBar").gameObject;
		UISprite portrait = Build.Sprite("Wizard Portrait", status, "FaceLv1");
		GameObject food = Build.Sprite("Food Bar", anchor, "FoodBar").gameObject;
		UILabel unitLB = Build.Label("Unit Count Label", anchor, "0/0");
		GameObject unitGroup = Build.Obj("Unit Buttons", anchor);
		GameObject[] unitButtons = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			// The index order matches AllyKinds and the GameControl fields set later: button 1
			// goes to warriorUnitBT and button 5 to knightUnitBT. All five send the same GetFood
			// message.
			unitButtons[i] = ImageButton("Button Unit " + (i + 1), unitGroup, controller, "GetFood");
			Build.Add<Animator>(unitButtons[i]);
		}
		GameObject spellGroup = Build.Obj("Spell Buttons", anchor);
		GameObject cancelArea = Build.Obj("Spell Cancel Area", spellGroup);
		GameObject pauseButton = ImageButton("Pause Button", anchor, controller, "PauseGame");
		GameObject redPanel = Build.Sprite("Red Panel", anchor, "Red").gameObject;
		GameObject progressGroup = Build.Obj("Progress Group", anchor);
		Build.Obj("Progress Bar", progressGroup).transform.localScale = new Vector3(1, 1, 1);
		GameObject progressPanel = Build.Obj("Level Progess Panel", progressGroup);
		// The tag keeps the spelling "LevelProgessPanel", and any lookup by tag must use it as
		// written.
		progressPanel.tag = "LevelProgessPanel";
		UILabel stageLB = Build.Label("Stage Label", anchor);

		GameObject intruder = Build.Obj("Panel(INTRUDER)", anchor);
		// Build.Add reuses an existing component, so the GetComponent that follows returns this
		// same WarningUIScript, and its label is then hidden.
		Build.Add<WarningUIScript>(intruder).warningLB = Build.Label("Warning Label", intruder, "INTRUDER");
		intruder.GetComponent<WarningUIScript>().warningLB.gameObject.SetActive(false);
		GameObject warning = Build.Obj("Panel(Warning)", anchor);
		Build.Add<WarningUIScript>(warning).warningLB = Build.Label("Warning Label", warning, "WARNING");
		warning.GetComponent<WarningUIScript>().warningLB.gameObject.SetActive(false);

		GameObject noti = Build.Obj("OnScreenNoti", anchor);
		Build.Add<OnScreenNotiController>(noti).labelObj = Build.Label("Noti Label", noti).gameObject;

		// Pause panel.
		GameObject pausePanel = Build.Obj("Pause Panel", anchor);
		// Resume sends the same PauseGame message as the HUD's pause button. Restart and Menu both
		// send LoadScene, and they differ only in name and in the Label text Build.Button gives
		// them.
		ImageButton("Resume Button", pausePanel, controller, "PauseGame");
		ImageButton("Restart Button", pausePanel, controller, "LoadScene");
		ImageButton("Menu Button", pausePanel, controller, "LoadScene");

		// Result panel.
		GameObject result = Panel("Result Panel", anchor);
		foreach (string slot in new[] { "Copper", "Silver", "Golden" })
		{
			GameObject s = Panel(slot + " Star Slot", result);
			Build.Sprite("Star", s, slot + "StarOn");
		}
		UILabel coin = Build.Label("Coin Label", result, "0");
		Build.Sprite("Exp Progess", result, "ExpBar");
		Panel("Levelup Label", result);
		// Find searches only the result panel's direct children by name, so it returns the Levelup
		// Label panel made just before; renaming either one breaks the lookup.
		Build.Label("Label", result.transform.Find("Levelup Label").gameObject, "Level Up");
		ImageButton("Restart Button", result, controller, "LoadScene");
		ImageButton("Menu Button", result, controller, "LoadScene");
		GameObject share = ImageButton("Share Button", result, controller, "ShareScore");
		// The test strike result has only a menu button and starts hidden.
		GameObject testStrike = Build.Obj("Result Test Strike Panel", anchor);
		ImageButton("Menu Button", testStrike, controller, "LoadScene");
		testStrike.SetActive(false);

		// Lose panel: revive for money or gems, or give up.
		GameObject lose = Build.Obj("Lose Panel", anchor);
		GameObject reviveM = ImageButton("ReviveM Button", lose, controller, "Revive");
		GameObject reviveG = ImageButton("ReviveG Button", lose, controller, "Revive");
		ImageButton("Defeat Button", lose, controller, "ShowDefeatDialog");
		// The lose text sits on the anchor rather than inside the lose panel, so it is shown and
		// hidden on its own.
		GameObject loseText = Build.Label("Lose Text", anchor, "Defeat").gameObject;
		loseText.SetActive(false);

		// Cut scene panel with its dialog and the mini tutorial popup.
		GameObject cutPanel = Panel("Panel ( Cut Scene )", anchor);
		GameObject dialog = Build.Obj("Dialog Group", cutPanel);
		UILabel cutLabel = Build.Label("Cut Scene Label", dialog);
		UISprite left = Build.Sprite("Left Sprite", dialog);
		UISprite right = Build.Sprite("Right Sprite", dialog);
		GameObject miniTutor = Build.Obj("Mini Tutorial Panel", cutPanel);
		UISprite miniSprite = Build.Sprite("Tutorial Sprite", miniTutor);
		UILabel miniLabel = Build.Label("Tutorial Label", miniTutor);
		ImageButton("Close Mini Tutorial Button", miniTutor, controller, "CloseMiniTutorial");
		miniTutor.SetActive(false);

		// Gameplay tutorial panels.
		GameObject tutorialPanel = Panel("Tutorial Panel", anchor);
		Build.Label("Conversation Label", tutorialPanel);
		tutorialPanel.SetActive(false);
		GameObject optionPanel = Panel("Option Panel", anchor);
		GameObject blackTutorial = Build.Obj("Black Tutorial Panel", anchor);
		Build.Sprite("Black", blackTutorial, "Black");
		GameObject blackUpper = Build.Obj("Black Tutorial Upper Panel", anchor);
		GameObject blackLower = Build.Obj("Black Tutorial Lower Panel", anchor);
		GameObject blackUnit = Build.Obj("Black Tutorial Unit Panel", anchor);
		GameObject targetPanel = Build.Obj("Tutorial Target Panel", anchor);
		GameObject hand = Build.Sprite("Hand Point", anchor, "Hand").gameObject;

		// Boost shop.
		GameObject boostPanel = Panel("Boost Shop Panel", anchor);
		GameObject scroll = Build.Obj("Scroll View", boostPanel);
		GameObject grid = Build.Obj("Grid", scroll);
		ImageButton("Close Boost Button", boostPanel, controller, "CloseBoostShopAndGoNextStep");
		BoostShopController boost = Build.Add<BoostShopController>(Build.Obj("BoostShopController", anchor));
		boost.boostShopPanel = boostPanel;
		boost.mainScrollView = Build.Add<UIScrollView>(scroll);
		boost.grid = Build.Add<UIGrid>(grid);
		boost.blackAlpha = Build.Sprite("Black Alpha", boostPanel, "Black");

		// Popups and fades.
		GameObject popup = Build.Obj("Popup", anchor);
		PopupSSController pss = Build.Add<PopupSSController>(Build.Obj("PopupSSController", anchor));
		pss.popupPanel = popup;
		pss.label = Build.Label("Popup Label", popup);
		pss.dialogGroup = Build.Obj("Dialog Group", popup);
		pss.notiGroup = Build.Obj("Noti Group", popup);
		// OK goes to the PopupSSController's object, not to the controller.
		ImageButton("OK Button", pss.notiGroup, pss.gameObject, "ClosePopup");
		pss.trickGroup = Build.Obj("Trick Group", popup);
		pss.ynGroup = Build.Obj("YN Group", popup);
		pss.okGroup = Build.Obj("OK Group", popup);
		popup.SetActive(false);
		// The layer loop at the end finds "BlackAlphaController" as a direct child of the anchor,
		// so this call must stay before that loop and keep anchor as its parent.
		BuildFader(anchor);

		// The aim marker: a projector looking down, on an agent that follows the aim.
		GameObject aoeMover = Build.Obj("AOE Mover", null, new Vector3(0, 5, 0));
		Build.Add<NavMeshAgent>(aoeMover).speed = 60;
		GameObject aoe = Build.Obj("AOE Area", aoeMover);
		// Euler(90, 0, 0) points the projector's forward axis straight down, so from y 5 it
		// projects onto the floor below.
		aoe.transform.rotation = Quaternion.Euler(90, 0, 0);
		// Layer 2 is Unity's Ignore Raycast layer, so default raycasts pass through the aim's
		// trigger sphere.
		aoe.layer = 2;
		SphereCollider aoeCollider = Build.Add<SphereCollider>(aoe);
		aoeCollider.isTrigger = true;
		Build.Add<Projector>(aoe);
		Build.Add<AOESetting>(aoe);

		// ---- the hero ----
		GameObject hero = Build.Obj("Player", null, new Vector3(-22, 0, 0));
		hero.tag = "Player";
		GameObject heroSensor = Sensor<PlayerSensorTarget>(hero, 1f);
		Body(hero);
		PlayerAttack attack = Build.Add<PlayerAttack>(hero);
		PlayerMoveScript move = Build.Add<PlayerMoveScript>(hero);
		move.playerAttack = attack;
		move.animMove = "Run";
		move.animIdle = "Idle";
		heroSensor.GetComponent<PlayerSensorTarget>().mainMoveScript = move;
		PlayerSpellController spells = Build.Add<PlayerSpellController>(hero);
		spells.manaBarUI = manaBar;
		spells.spellCancelArea = cancelArea;
		spells.spellResourceType = SpellResourceType.Both;
		GameObject[] spellButtons = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			spellButtons[i] = ImageButton("Button - Spell " + (i + 1), spellGroup, hero, "TriggerSpell");
			// Each spell button gets a "Gray Scale BG" sprite with fillAmount 0, so none of its
			// overlay shows at first.
			Build.Sprite("Gray Scale BG", spellButtons[i]).fillAmount = 0;
		}
		spells.spellBT_1 = spellButtons[0];
		spells.spellBT_2 = spellButtons[1];
		spells.spellBT_3 = spellButtons[2];
		Build.Add<PlayerAnimationController>(hero);
		PlayerScript player = Build.Add<PlayerScript>(hero);
		player.uiHPObj = hpBar;
		player.reviveEffect = Build.Obj("Revive Effect", services);

		// Tutorial helpers in the world: the place to walk to and the trigger that brings two orcs.
		GameObject movePosition = Build.Obj("Tutorial Move Position", null, new Vector3(-14, 0, 0));
		BoxCollider moveCollider = Build.Add<BoxCollider>(movePosition);
		moveCollider.isTrigger = true;
		// This trigger box spans x -15.5..-12.5, 8 ahead of the hero's start.
		moveCollider.size = new Vector3(3, 2, 3);
		Tutorial_Move tmove = Build.Add<Tutorial_Move>(movePosition);
		GameObject orc = Build.Obj("Tutorial Orc Generator", null, new Vector3(-10, 0, 0));
		BoxCollider orcCollider = Build.Add<BoxCollider>(orc);
		orcCollider.isTrigger = true;
		// Its 30-wide z extent matches the floor's width (z -15..15), so nothing walking along the
		// floor past x -10 can go around it.
		orcCollider.size = new Vector3(2, 2, 30);
		orc.layer = 2;
		Tutorial_Orc torc = Build.Add<Tutorial_Orc>(orc);
		// This loads what RegisterBattlePrefabs registers under this path, a Foe with unitID 2, so
		// that registration must happen before the scene is built.
		torc.orcWarrior = (GameObject)Resources.Load("Unit/UnitEnemy - Warrior", typeof(GameObject));
		// Both spawns lie at x -2, 8 past the orc trigger, one on each side of the lane at z ±2.
		torc.placeToSpawn = Build.Obj("Orc Spawn 1", null, new Vector3(-2, 0, 2));
		torc.placeToSpawn2 = Build.Obj("Orc Spawn 2", null, new Vector3(-2, 0, -2));

		// ---- the controller's components ----
		GameControl gc = controller.AddComponent<GameControl>();
		gc.warriorUnitBT = unitButtons[0];
		gc.archerUnitBT = unitButtons[1];
		gc.heavyUnitBT = unitButtons[2];
		gc.rangerUnitBT = unitButtons[3];
		gc.knightUnitBT = unitButtons[4];
		gc.loseText = loseText;
		// These fields hold the registered prefabs themselves, not instances in the scene.
		gc.HPUIObj = (GameObject)Resources.Load("UI/HP Bar Ally", typeof(GameObject));
		gc.HPUIObj_2 = (GameObject)Resources.Load("UI/HP Bar Enemy", typeof(GameObject));
		gc.castUIObj = (GameObject)Resources.Load("UI/Cast Bar", typeof(GameObject));
		// These are two separate Material objects, so changing one leaves the other as it is.
		gc.gMat = new Material(Shader.Find("Diffuse"));
		gc.orangeMat = new Material(Shader.Find("Diffuse"));
		gc.resultPanelObj = result;
		gc.starLabel = Build.Label("Star Label", result);
		gc.expLabel = Build.Label("Exp Label", result);
		gc.moneyLabel = coin;
		gc.resultTestStrikePanel = testStrike;
		gc.losePanelObj = lose;
		gc.reviveMBT = reviveM.GetComponent<UIImageButton>();
		gc.reviveGBT = reviveG.GetComponent<UIImageButton>();
		gc.spell_1_Object = spellButtons[0];
		gc.spell_2_Object = spellButtons[1];
		gc.spell_3_Object = spellButtons[2];
		// Only three spell buttons exist, so the fourth slot gets a bare object with no button or
		// sprite.
		gc.spell_4_Object = Build.Obj("Button - Spell 4", spellGroup);
		gc.aoeAreaObj = aoe;
		gc.damageSpellEffectObj = (GameObject)Resources.Load("Special Effect/Normal Hit Effect", typeof(GameObject));
		gc.wizardPotrait = portrait;
		gc.pausePanel = pausePanel;
		gc.redPanel = redPanel;
		List<GameObject> sliders = new List<GameObject>();
		for (int i = 0; i < 4; i++)
			sliders.Add((GameObject)Resources.Load("UI/Progress Slider " + i, typeof(GameObject)));
		gc.progessSliderUIObj = sliders.ToArray();
		gc.winEffect = (GameObject)Resources.Load("Special Effect/Destroy Enemy Base", typeof(GameObject));
		gc.sharedBT = share.GetComponent<UIImageButton>();
		gc.unitLB = unitLB;

		CutSceneController cut = controller.AddComponent<CutSceneController>();
		cut.cutScenePanel = cutPanel;
		// CutSceneController and Tutorial_Gameplay get separate clip objects that share the same
		// names.
		cut.moveInAnimation = Clip("UI - Move Down To Center");
		cut.moveOutAnimation = Clip("UI - Move Up To Hide");
		cut.cutSceneLabel = cutLabel;
		cut.leftSprite = left;
		cut.rightSprite = right;
		cut.miniTutorPanel = miniTutor;
		cut.spriteShow = miniSprite;
		cut.descLB = miniLabel;

		Tutorial_Gameplay tutorial = controller.AddComponent<Tutorial_Gameplay>();
		tutorial.tutorialPanel = tutorialPanel;
		tutorial.optionPanel = optionPanel;
		tutorial.progessGroup = progressGroup;
		tutorial.blackTutorialPanel = blackTutorial;
		tutorial.blackTutorialUpperPanel = blackUpper;
		tutorial.blackTutorialLowerPanel = blackLower;
		tutorial.blackTutorialUnitPanel = blackUnit;
		tutorial.tutorialTargetPanel = targetPanel;
		tutorial.handPoint = hand;
		tutorial.moveInAnimation = Clip("UI - Move Down To Center");
		tutorial.moveOutAnimation = Clip("UI - Move Up To Hide");
		tutorial.movePosition = movePosition;
		tutorial.orcGenerator = orc;
		// Both tutorial helpers report back to this Tutorial_Gameplay, and Tutorial_Move also gets
		// the hero's move script.
		tmove.playerMoveScript = move;
		tmove.tutorial = tutorial;
		torc.tutorial = tutorial;

		// The in-app shop, the level's own, found on "Controller".
		InAppController inApp = BuildInAppShop(anchor, controller);
		controller.AddComponent<PopupAnimationScript>();
		controller.AddComponent<UiControl>().foodPointUI = food;

		// LevelSetup lives on its own root object, outside the UI and the controller.
		LevelSetup setup = Build.Obj("LevelSetup").AddComponent<LevelSetup>();
		setup.stageLB = stageLB;

		// The UI camera draws the HUD on layer 16 and the dialogs on 17; while a dialog, the pause
		// menu or the story is up, GameControl and CutSceneController have it draw 17 alone.
		Build.Layer(uiRoot, 16);
		// A window missing from this list stays on 16. Listing an object that is already under
		// another listed window only sets 17 again.
		foreach (GameObject window in new[] { pausePanel, result, testStrike, lose, cutPanel, tutorialPanel, boostPanel, boost.gameObject,
			inApp.inAppPanel, controller.GetComponent<PopupRestoreController>().popupPanel, popup, pss.gameObject, anchor.transform.Find("BlackAlphaController").gameObject })
			Build.Layer(window, 17);
	}
}
