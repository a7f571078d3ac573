using UnityEngine;

/// <summary>
/// The menu's City view: CityController with its six barracks standing in the world (each a
/// collider tapped through OnMouseDown, with its old and new models, selecter, build effects and
/// standing positions for the unit models) and each barrack's popup under the UI root (level,
/// description and cheer labels, "ButtonM"/"ButtonG" upgrade buttons for money or gems, close).
/// </summary>
public static partial class Scenes
{
	/// <summary>Where the city stands in the world, apart from the UI root and the other views.</summary>
	static readonly Vector3 CityPosition = new Vector3(-300, 0, -300);

	static partial void BuildMenuCity(GameObject uiRoot)
	{
		// BarrackController casts its tap through "Camera", NGUI's UI camera under the UI root, so a tap
		// that lands on a widget's collider does not open a barrack behind it.
		if (uiRoot.transform.Find("Camera") == null)
			Build.Add<Camera>(Build.Obj("Camera", uiRoot));
		GameObject city = Build.Obj("City", null, CityPosition);
		CityController cityController = Build.Add<CityController>(city);
		GameObject cityUI = Build.Obj("City UI", uiRoot);
		string[] names = { "Warrior", "Archer", "Heavy", "Ranger", "Knight", "Farm" };
		BarrackController[] barracks = new BarrackController[names.Length];
		for (int i = 0; i < names.Length; i++)
			barracks[i] = BuildBarrack(names[i], city, cityUI, new Vector3((i % 3 - 1) * 30, 0, (i / 3) * -30 + 15));
		cityController.barrackWarrior = barracks[0];
		cityController.barrackArcher = barracks[1];
		cityController.barrackHeavy = barracks[2];
		cityController.barrackRanger = barracks[3];
		cityController.barrackKnight = barracks[4];
		cityController.farm = barracks[5];
	}

	static BarrackController BuildBarrack(string barrackName, GameObject city, GameObject cityUI, Vector3 position)
	{
		GameObject go = Build.Obj(barrackName == "Farm" ? "Farm" : "Barrack " + barrackName, city, position);
		BoxCollider box = Build.Add<BoxCollider>(go);
		box.size = new Vector3(12, 8, 12);
		Build.Add<PopupAnimationScript>(go);
		BarrackController barrack = Build.Add<BarrackController>(go);
		barrack.barrackName = barrackName;
		barrack.oldBarrack = Build.Obj("Old", go);
		barrack.newBarrack = Build.Obj("New", go);
		barrack.newBarrack.SetActive(false);
		barrack.selecter = Build.Obj("Selecter", go);
		barrack.particleBuildObj1 = Build.Obj("Particle Build 1", go);
		barrack.particleBuildObj1.SetActive(false);
		barrack.particle1Duration = 1f;
		barrack.particleBuildObj2 = Build.Obj("Particle Build 2", go);
		barrack.particleBuildObj2.SetActive(false);
		barrack.particle2Duration = 1f;
		// Unit models stand in front of the barrack, off its collider, so taps still reach it.
		barrack.standingPosition = new GameObject[barrackName == "Farm" ? 0 : 3];
		for (int i = 0; i < barrack.standingPosition.Length; i++)
			barrack.standingPosition[i] = Build.Obj("Standing Position " + (i + 1), go, new Vector3((i - 1) * 4, 0, -10));

		GameObject popup = Build.Obj("Popup " + barrackName, cityUI);
		barrack.panelPopup = popup;
		Build.Sprite("Background", popup, "popup_bg");
		barrack.lvLabel = Build.Label("Level", popup);
		barrack.descLabel = Build.Label("Description", popup, barrackName);
		barrack.cheerLabel = Build.Label("Cheer", popup);
		barrack.upgradeMBT = Build.Button("ButtonM", popup, go, "Upgrade", true).GetComponent<UIImageButton>();
		barrack.upgradeGBT = Build.Button("ButtonG", popup, go, "Upgrade", true).GetComponent<UIImageButton>();
		CityShopLabel(Build.Button("Button Close", popup, go, "ClosePopup", true), "Close");
		return barrack;
	}
}
