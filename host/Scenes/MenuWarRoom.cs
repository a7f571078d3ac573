using UnityEngine;

/// <summary>
/// The menu's War Room view: WarRoomController with its three panels (hidden until MenuController
/// opens the war room with OpenWarRoom, from "ButtonWarRoom" or the W key): one
/// BattleFieldUnitInfoScript row per unit type of the battlefield profile with its "-"/"+" buttons,
/// the units-per-wave label, the wave delay with its buttons, the battlefield's screenshot (or the
/// "unavailable" label), and the edit and test-strike buttons that open "BattleField 09".
/// </summary>
public static partial class Scenes
{
	/// <summary>The unit ids of Template/battlefieldprofile.xml.</summary>
	static readonly string[] BattleUnitTypes = { "Warrior", "Archer", "MaceMan", "Ranger", "Knight" };

	static partial void BuildMenuWarRoom(GameObject uiRoot)
	{
		GameObject root = Build.Obj("War Room", uiRoot);
		WarRoomController warRoom = Build.Add<WarRoomController>(root);
		Transform menuObj = uiRoot.transform.Find("MenuController");

		// Left: the army of one wave.
		warRoom.leftWarRoomPanel = WarRoomPanel("War Room Left Panel", root);
		warRoom.unitPerWaveShowLB = Build.Label("Unit Per Wave Label", warRoom.leftWarRoomPanel);
		foreach (string type in BattleUnitTypes)
		{
			GameObject row = Build.Obj("Unit " + type, warRoom.leftWarRoomPanel);
			BattleFieldUnitInfoScript info = Build.Add<BattleFieldUnitInfoScript>(row);
			info.unitType = type;
			Build.Label("Name", row, type);
			info.unitLB = Build.Label("Amount", row, "0");
			info.minusBT = Build.Button("Button Minus " + type, row, row, "MinusUnit", true).GetComponent<UIImageButton>();
			info.plusBT = Build.Button("Button Plus " + type, row, row, "PlusUnit", true).GetComponent<UIImageButton>();
			warRoom.bfUnitInfoList.Add(info);
		}

		// Right: the battlefield's picture and the ways into it.
		warRoom.rightWarRoomPanel = WarRoomPanel("War Room Right Panel", root);
		UISprite frame = Build.Sprite("Screen Shot Frame", warRoom.rightWarRoomPanel, "frame");
		frame.width = 400;
		frame.height = 240;
		warRoom.screenShotTexture = Build.Add<UITexture>(Build.Obj("Screen Shot", frame.gameObject));
		warRoom.battlefieldUnavailabelLB = Build.Label("Battlefield Unavailable Label", warRoom.rightWarRoomPanel, "No battlefield yet");
		warRoom.editBattleFieldBT = Build.Button("Button Edit BattleField", warRoom.rightWarRoomPanel, root, "GoToEditBattleField", true).GetComponent<UIImageButton>();
		warRoom.selectBattleFieldBT = Build.Button("Button Test Strike", warRoom.rightWarRoomPanel, root, "GoToTestStrike", true).GetComponent<UIImageButton>();

		// Bottom: the delay between waves, and the way back to the base view.
		warRoom.bottomWarRoomPanel = WarRoomPanel("War Room Bottom Panel", root);
		warRoom.waveDelayLB = Build.Label("Wave Delay Label", warRoom.bottomWarRoomPanel);
		warRoom.minusWaveDelayBT = Build.Button("Button Minus Delay", warRoom.bottomWarRoomPanel, root, "UpdateDelay", true).GetComponent<UIImageButton>();
		warRoom.plusWaveDelayBT = Build.Button("Button Plus Delay", warRoom.bottomWarRoomPanel, root, "UpdateDelay", true).GetComponent<UIImageButton>();
		if (menuObj != null)
		{
			Build.Button("Button Close War Room", warRoom.bottomWarRoomPanel, menuObj.gameObject, "CloseWarRoom", true);
			MenuController menu = menuObj.GetComponent<MenuController>();
			GameObject openParent = menu != null && menu.mainButtonPanel != null ? menu.mainButtonPanel : root;
			Build.Button("ButtonWarRoom", openParent, menuObj.gameObject, "OpenWarRoom", true);
		}
	}

	/// <summary>A war room panel, closed until the war room opens.</summary>
	static GameObject WarRoomPanel(string name, GameObject parent)
	{
		GameObject go = Build.Obj(name, parent);
		go.SetActive(false);
		return go;
	}
}
