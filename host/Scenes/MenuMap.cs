using UnityEngine;

/// <summary>
/// The menu's world map view: MapController lays one stage flag (StageBTInfo, from the prefab
/// "Map/Stage Flag") per stage row of levelconfig on the scrolling map, with stars and locks; the
/// wizard avatar (WizardMapController) walks along the map path, whose waypoint i sits under the
/// stage whose Waypoint is i. A first tap on a flag walks there, a second tap loads the stage.
/// </summary>
public static partial class Scenes
{
	// Waypoints in map coordinates, at the stage buttons of levelconfig (PositionButton), one per Waypoint index.
	static readonly Vector3[] mapWaypoints =
	{
		new Vector3(-150, -250, -10), new Vector3(0, -700, -10), new Vector3(150, -1150, -10),
		new Vector3(-100, -1600, -10), new Vector3(300, -2100, -10), new Vector3(200, -2600, -10),
	};

	static partial void BuildMenuMap(GameObject uiRoot)
	{
		Resources.RegisterPrefab("Map/Stage Flag", BuildStageFlag);

		GameObject group = Build.Obj("Map View", uiRoot);
		MapController map = Build.Add<MapController>(Build.Obj("MapController", group));
		map.flagBTPF = (GameObject)Resources.Load("Map/Stage Flag");
		map.mapPanel = Build.Obj("Map Panel", group);
		Build.Add<UIPanel>(map.mapPanel).clipRange = new Vector4(0, 0, 1280, 720);
		Build.Add<UIScrollView>(map.mapPanel);
		map.map = Build.Obj("Map", map.mapPanel);
		UITexture texture = Build.Add<UITexture>(map.map);
		texture.height = 800;
		map.mapCount = 5;
		map.blackBGObj = Build.Sprite("Black BG", group, "Black").gameObject;
		map.blockBG = Build.Obj("Block BG", group);
		Build.Add<BoxCollider>(map.blockBG);
		map.blockBG.SetActive(false);
		map.mapLabel = Build.Label("Map Label", group, "More stages are coming soon!");
		map.mapLabel.gameObject.SetActive(false);

		// The path on the map and the avatar that walks it (it borrows MainCharacter's model while the map is open).
		GameObject path = Build.Obj("Map Path", map.map);
		for (int i = 0; i < mapWaypoints.Length; i++)
			Build.Obj("Waypoint " + i, path, mapWaypoints[i]);
		GameObject avatar = Build.Obj("Wizard Avatar", map.map, mapWaypoints[0]);
		WizardMapController wizard = Build.Add<WizardMapController>(avatar);
		wizard.pathContainer = Build.Add<PathManager>(path);
		wizard.speed = 250;
		wizard.spellSound = new AudioClip { name = "spell" };
		map.wizardControl = wizard;

		// MainCharacter, with the menu's hero, holds the wizard model that the hero view dresses
		// (MenuHero.cs) and the avatar borrows while the map is open.
		Build.Obj("MainCharacter", GameObject.Find("Main Character"));
	}

	/// <summary>A stage flag: its sprite, three stars, the start button and the locked "have/need stars" group.</summary>
	static GameObject BuildStageFlag()
	{
		GameObject flag = Build.Obj("Stage Flag");
		Build.Add<BoxCollider>(flag);
		StageBTInfo info = Build.Add<StageBTInfo>(flag);
		Build.Add<UIDragScrollView>(flag);
		UIButtonMessage message = Build.Add<UIButtonMessage>(flag);
		message.target = flag;
		message.functionName = "MoveToStage";
		info.flagSpr = Build.Sprite("Flag", flag, "redflags");
		for (int i = 0; i < 3; i++)
			info.starList.Add(Build.Sprite("Star " + (i + 1), flag, "StarHole"));
		GameObject start = Build.Button("Start Button", flag, flag, "GoToStage", true);
		info.startBT = start.GetComponent<UIImageButton>();
		info.startBT.normalSprite = info.startBT.hoverSprite = info.startBT.pressedSprite = info.startBT.disabledSprite = "StartBT";
		Build.Add<AutoLocalization>(start.transform.Find("Label").gameObject).descriptionName = "Start";
		start.SetActive(false);
		info.needStarGroup = Build.Obj("Need Star", flag);
		Build.Sprite("Star Icon", info.needStarGroup, "Star");
		info.needStarLB = Build.Label("Label", info.needStarGroup);
		info.needStarGroup.SetActive(false);
		return flag;
	}
}
