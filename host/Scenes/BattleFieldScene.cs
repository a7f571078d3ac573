using UnityEngine;

/// <summary>
/// "BattleField 09", the player's own battlefield: a battle scene from BuildLevel whose gameplay
/// part (controller, hero, allies' spawn, HUD) sits in BattleFieldController's gamePlayFieldGroup,
/// opened only in test-strike mode, with BattleFieldSpawnEnemy on "Spawn Point" sending the
/// player's own army (the battlefield profile) in waves in place of the level's enemy spawner. The
/// fortresses stand between the castles (towers "EU101_1 ...", a trap "Generator", a barricade
/// "Fortress ..."), one per slot of the edit group's "boxFortressGroupObj" (slot i is fortress i);
/// in edit mode the guide walks between the slots, tapped slots build or clear their fortress, and
/// the edit UI (next/previous, building points, back to the menu) sits in the four panels.
/// </summary>
public static partial class Scenes
{
	/// <summary>Slot positions: between the castles, clear of the world origin (below the UI camera's ray there).</summary>
	static readonly Vector3[] FortressSlots = { new Vector3(6, 0, 8), new Vector3(6, 0, -8), new Vector3(14, 0, 6), new Vector3(14, 0, -6), new Vector3(20, 0, 9) };

	static void RegisterBattleField()
	{
		Application.RegisterScene("BattleField 09", () =>
		{
			BuildLevel("BattleField 09");
			BuildBattleField();
		});
	}

	static void BuildBattleField()
	{
		// Gameplay only in test strike: the level's controller, hero, allies' spawn, tutorial
		// helpers and HUD move into the group (world positions kept).
		GameObject gamePlayGroup = Build.Obj("Game Play Field Group");
		foreach (string name in new[] { "Controller", "Player", "SpawnPoint", "AOE Mover", "Tutorial Move Position", "Tutorial Orc Generator", "UI Root/Camera/Anchor" })
		{
			GameObject go = GameHost.Find(name);
			if (go != null)
				go.transform.parent = gamePlayGroup.transform;
		}
		// The level's own enemy spawner and trap give way to the battlefield's.
		foreach (string name in new[] { "Enemy SpawnPoint", "Trap Generator" })
		{
			GameObject go = GameHost.Find(name);
			if (go != null)
				Object.DestroyImmediate(go);
		}
		GameObject gamePlayPanel = Build.Obj("Game Play Panel", GameHost.Find("UI Root/Camera/Anchor") ?? gamePlayGroup);
		gamePlayPanel.SetActive(false);
		BattleFieldGamePlayController gamePlay = Build.Add<BattleFieldGamePlayController>(Build.Obj("BattleFieldGamePlayController", gamePlayGroup));
		gamePlay.gamePlayPanel = gamePlayPanel;
		Build.Button("Button Back To Menu", gamePlayPanel, gamePlay.gameObject, "BackToMenu", true);
		Build.Layer(gamePlayPanel, 16);
		gamePlayGroup.SetActive(false);

		// The own army's spawner near the enemy castle ("Enemies Pool" comes from the level).
		GameObject spawnPoint = Build.Obj("Spawn Point", null, new Vector3(25, 0, 0));
		Build.Add<BattleFieldSpawnEnemy>(spawnPoint).spawnRange = 2;
		if (GameHost.Find("Enemies Pool") == null)
			Build.Obj("Enemies Pool");

		// The controller wakes before the fortresses, so that the gameplay group (GameControl and
		// the HP bars the towers take from it) is up first in test strike.
		BattleFieldController field = Build.Add<BattleFieldController>(Build.Obj("BattleFieldController"));
		field.gamePlayFieldGroup = gamePlayGroup;
		// The fortresses, standing (SetUpGamePlayFortress and SetupBox hide the unbuilt ones).
		GameObject fortresses = Build.Obj("Fortresses");
		for (int i = 0; i < FortressSlots.Length; i++)
			field.fortressList.Add(i == 2 ? TrapFortress(fortresses, FortressSlots[i]) : i == 4 ? Barricade(fortresses, FortressSlots[i]) : Tower("EU101_1 Tower " + (i + 1), fortresses, FortressSlots[i]));

		// Edit mode: the guide, the slots and the edit UI.
		GameObject editGroup = Build.Obj("Edit Field Group");
		field.editFieldGroup = editGroup;
		EditFieldController edit = Build.Add<EditFieldController>(editGroup);
		GameObject guide = Build.Obj("Guide", editGroup, new Vector3(-20, 0, 0));
		edit.navMeshAgent = Build.Add<NavMeshAgent>(guide);
		edit.navMeshAgent.speed = 20;
		edit.boxFortressGroupObj = Build.Obj("boxFortressGroupObj", editGroup);
		for (int i = 0; i < FortressSlots.Length; i++)
		{
			// Taller than the fortress on it, so a tap from above always lands on the slot.
			GameObject box = Build.Obj("Box Fortress " + (i + 1), edit.boxFortressGroupObj, FortressSlots[i]);
			box.tag = "BoxFortress";
			Build.Add<BoxCollider>(box).size = new Vector3(3, 8, 3);
			// The last slot shows its box through a child.
			Build.Add<MeshRenderer>(i == FortressSlots.Length - 1 ? Build.Obj("Box", box) : box);
		}
		edit.towerBox = Build.Blank("towerBox", editGroup);
		edit.trapBox = Build.Blank("trapBox", editGroup);
		edit.barricadeBox = Build.Blank("barricadeBox", editGroup);

		GameObject ui = Build.Obj("Edit Field UI", editGroup, new Vector3(5000, 0, 5000));
		edit.editBFLeftPanel = EditPanel("Edit Left Panel", ui, "UI - Option Move In", "UI - Option Move Out");
		edit.editBFRightPanel = EditPanel("Edit Right Panel", ui, "UI - AchievementButton MoveIn", "UI - AchievementButton MoveOut");
		edit.editBFBottomLeftPanel = EditPanel("Edit Bottom Left Panel", ui, "BottomLeftMoveIn", "BottomLeftMoveOut");
		edit.editBFTopRightPanel = EditPanel("Edit Top Right Panel", ui, "TopLeftMoveIn", "TopLeftMoveOut");
		edit.prevBT = Build.Button("Button Prev", edit.editBFLeftPanel, editGroup, "PrevBox", true).GetComponent<UIImageButton>();
		edit.nextBT = Build.Button("Button Next", edit.editBFRightPanel, editGroup, "NextBox", true).GetComponent<UIImageButton>();
		Build.Button("Button Back To Menu", edit.editBFBottomLeftPanel, editGroup, "GoToMainMenu", true);
		edit.buildingPointLB = Build.Label("Building Point Label", edit.editBFTopRightPanel);
		Build.Layer(ui, 16);
		editGroup.SetActive(false);
	}

	static GameObject EditPanel(string name, GameObject parent, string moveIn, string moveOut)
	{
		GameObject go = Build.Obj(name, parent);
		Animation anim = Build.Add<Animation>(go);
		anim.playAutomatically = false;
		anim.AddClip(new AnimationClip { name = moveIn }, moveIn);
		anim.AddClip(new AnimationClip { name = moveOut }, moveOut);
		go.SetActive(false);
		return go;
	}

	/// <summary>A guard tower of the battlefield: a standing EnemyScript with its sensor.</summary>
	static GameObject Tower(string name, GameObject parent, Vector3 position)
	{
		GameObject go = Build.Obj(name, parent, position);
		go.tag = "FortressEnemy";
		Build.Add<BoxCollider>(go).size = new Vector3(2, 4, 2);
		Sensor<EnemySensorTarget>(go, 1.5f);
		Build.Add<NavMeshAgent>(go).speed = 0;
		EnemyScript e = go.AddComponent<EnemyScript>();
		e.isTower = true;
		e.unitTowerID = "EU101_1";
		e.modelOnUse = Model(go);
		e.animIdle = Clip("Idle");
		e.animMove = Clip("Idle");
		e.animAttack = Clip("Attack");
		e.animDie = Clip("Die");
		return go;
	}

	/// <summary>A trap field: Trap_Generator lays its traps on the "Trigger Trap Point" children.</summary>
	static GameObject TrapFortress(GameObject parent, Vector3 position)
	{
		GameObject go = Build.Obj("Trap Generator Fortress", parent, position);
		Build.Obj("Trigger Trap Point", go, new Vector3(0, 0, 0));
		Build.Obj("Trigger Key Trap Point", go, new Vector3(2, 0, 0));
		go.AddComponent<Trap_Generator>();
		return go;
	}

	/// <summary>A barricade: a block in the lane, longer than its slot's box (a tap beyond the box lands on it).</summary>
	static GameObject Barricade(GameObject parent, Vector3 position)
	{
		GameObject go = Build.Obj("Fortress Barricade", parent, position);
		Build.Add<BoxCollider>(Build.Obj("Fortress Block", go)).size = new Vector3(2, 2, 4);
		return go;
	}
}
