using UnityEngine;

/// <summary>
/// The older stand-alone "Map" and "Hero" scenes. Map: MapSceneController with the stage buttons
/// "Stage1".."Stage3" (GoToStage) and the page buttons "MapButton" and "HeroButton" (ChangePage; the
/// City page has no scene). Hero: HeroSceneController with the equip and spell tabs, the four main
/// slot buttons, one grid per slot filled from itemconfig with copies of the EquipBT row, the stat
/// labels, the buy popup and Back.
/// </summary>
public static partial class Scenes
{
	static void RegisterOldScenes()
	{
		Application.RegisterScene("Map", () =>
		{
			GameObject uiRoot = Build.Obj("UI Root", null, new Vector3(5000, 0, 5000));
			GameObject controller = Build.Obj("MapController", uiRoot);
			MapSceneController map = Build.Add<MapSceneController>(controller);
			map.stage1BT = Build.Button("Stage1", uiRoot, controller, "GoToStage").GetComponent<UIButton>();
			map.stage2BT = Build.Button("Stage2", uiRoot, controller, "GoToStage").GetComponent<UIButton>();
			map.stage3BT = Build.Button("Stage3", uiRoot, controller, "GoToStage").GetComponent<UIButton>();
			Build.Button("MapButton", uiRoot, controller, "ChangePage");
			Build.Button("HeroButton", uiRoot, controller, "ChangePage");
		});

		Application.RegisterScene("Hero", () =>
		{
			GameObject uiRoot = Build.Obj("UI Root", null, new Vector3(5000, 0, 5000));
			GameObject controller = Build.Obj("HeroController", uiRoot);
			HeroSceneController hero = Build.Add<HeroSceneController>(controller);
			hero.moneyLabel = Build.Label("MoneyLabel", uiRoot);
			hero.mainPanel = Build.Add<UIPanel>(uiRoot);
			hero.equipTabBT = Build.Button("EquipButton", uiRoot, controller, "ChangeTap").GetComponent<UIButton>();
			hero.spellTabBT = Build.Button("SpellButton", uiRoot, controller, "ChangeTap").GetComponent<UIButton>();
			Build.Button("BackButton", uiRoot, controller, "Back");

			// The stat panel of the EquipBT rows (their previews and worn bonuses).
			GameObject gear = Build.Obj("GearStat", uiRoot);
			StatController stat = Build.Add<StatController>(gear);
			foreach (string f in new[] { "lvLabel", "hpLabel", "mnLabel", "atkLabel", "defLabel", "moveLabel", "castSpeedLabel", "aspdLabel", "hpReLabel", "mnReLabel", "maxCreateUnitLB" })
				Build.Set(stat, f, Build.Label(f, gear));
			stat.expPoint = Build.Sprite("expPoint", gear);

			GameObject equipTab = Build.Obj("EquipTab", uiRoot);
			Build.Add<UIPanel>(equipTab);
			hero.equipTapPanelObj = equipTab;
			GameObject spellTab = Build.Obj("SpellTab", uiRoot);
			Build.Add<UIPanel>(spellTab);
			Build.Label("Label", spellTab, "Spells");
			spellTab.SetActive(false);
			hero.spellTapPanelObj = spellTab;

			string[] slots = { "Body", "Foot", "Acc", "Staff" };
			foreach (string slot in slots)
			{
				GameObject main = Build.Button("Main" + slot, equipTab, controller, "ChangeCloth");
				EquipBTInfo info = Build.Add<EquipBTInfo>(main);
				info.isMain = true;
				info.sprItem = Build.Sprite("Item", main);
				info.label = main.transform.Find("Label").GetComponent<UILabel>();
				info.statControl = stat;
				Build.Set(hero, "main" + slot + "BT", main.GetComponent<UIButton>());
				GameObject panel = Build.Obj("Panel" + slot, equipTab);
				Build.Add<UIGrid>(panel);
				Build.Set(hero, "panel" + slot + "Obj", panel);
			}

			// The row copied per item: an inactive holder keeps the template itself out of sight.
			GameObject templates = Build.Obj("Templates", uiRoot);
			templates.SetActive(false);
			GameObject row = Build.Button("EquipBT", templates, null, null);
			row.AddComponent<UIButtonMessage>().functionName = "ChangeCloth";
			EquipBTInfo rowInfo = Build.Add<EquipBTInfo>(row);
			rowInfo.label = row.transform.Find("Label").GetComponent<UILabel>();
			rowInfo.sprItem = Build.Sprite("Item", row);
			rowInfo.noInBagObj = Build.Sprite("NoInBag", row, "Lock").gameObject;
			rowInfo.statControl = stat;
			hero.equipBTPF = row;

			GameObject stats = Build.Obj("Stats", uiRoot);
			hero.hpLabel = Build.Label("HP", stats);
			hero.atkLabel = Build.Label("ATK", stats);
			hero.defLabel = Build.Label("DEF", stats);
			hero.moveLabel = Build.Label("MOVE", stats);
			hero.castSpeedLabel = Build.Label("CastSpeed", stats);
			hero.aspdLabel = Build.Label("ASPD", stats);
			hero.hpReLabel = Build.Label("HPRG", stats);
			hero.manaReLabel = Build.Label("MNRG", stats);

			GameObject popup = Build.Obj("Popup", uiRoot);
			hero.popupPanelObj = popup;
			hero.topicPopupLabel = Build.Label("Topic", popup);
			hero.textPopupLabel = Build.Label("Text", popup);
			hero.moneyPopupBT = Build.Button("MoneyButton", popup, controller, "BuyCloth").GetComponent<UIButton>();
			hero.gemPopupBT = Build.Button("GemButton", popup, controller, "BuyCloth").GetComponent<UIButton>();
			Build.Button("CloseButton", popup, controller, "ClosePopup");
		});
	}
}
