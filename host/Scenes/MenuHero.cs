using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Hero view of the "Menu Scene": HeroController with its two tabs. Equipment: EquipController
/// with five tab panels whose grids get one EquipBTInfo row per itemconfig item, the detail panel
/// (DetailClothController: buy for money or gems, equip, remove, the avatar under the core's
/// main character) and the stat panel (StatController). Spells: SpellController with one panel per
/// spell group holding a cell per spellconfig spell (main button, drag icon with DragAndDropSpell,
/// its home cell), the three slots (SlotSpellController on the UI root, as SpellBTInfo looks it up
/// through transform.root) and the unsaved-changes popup (PopupSpellSaveController).
/// </summary>
public static partial class Scenes
{
	static readonly string[] HeroEquipTabs = { "Cloth", "Staff", "Foot", "Acc", "Set" };
	static readonly string[] HeroActiveGroups = { "fire", "water", "thunder", "mix", "support" };
	static readonly string[] HeroPassiveGroups = { "magicpower", "int", "spell" };

	static void RegisterMenuHeroPrefabs()
	{
		// One item row of the equipment grids: EquipController fills it and points its message at itself.
		Resources.RegisterPrefab("MenuHero/ItemPF", () =>
		{
			GameObject row = Build.Obj("ItemPF");
			Build.Add<BoxCollider>(row);
			Build.Add<UIDragScrollView>(row);
			Build.Add<UIButtonMessage>(row).functionName = "ChangeCloth";
			EquipBTInfo info = Build.Add<EquipBTInfo>(row);
			info.sprItem = Build.Sprite("Item Sprite", row);
			info.label = Build.Label("Label", row);
			info.noInBagObj = Build.Sprite("Not In Bag", row, "lock").gameObject;
			Build.Add<HeroRowName>(row);
			return row;
		});
		// The avatar's parts, by level (an item id ending in digit d is level d + 1, level 1 the default).
		for (int lv = 1; lv <= 3; lv++)
		{
			int level = lv;
			Resources.RegisterPrefab("MenuHero/Wizard Level " + level, () =>
			{
				GameObject body = Build.Obj("Wizard Level " + level);
				Build.Add<Animator>(body);
				Build.Obj("Socket Staff", body).tag = "Socket Staff";
				Build.Obj("Socket Acc", body).tag = "Socket Acc";
				return body;
			});
			Resources.RegisterPrefab("MenuHero/Wizard Boot " + level, () => { GameObject go = Build.Obj("Wizard Boot " + level); Build.Add<Animator>(go); return go; });
			Resources.RegisterPrefab("MenuHero/Wizard Staff " + level, () => Build.Obj("Wizard Staff " + level));
			Resources.RegisterPrefab("MenuHero/Wizard Acc " + level, () => Build.Obj("Wizard Acc " + level));
		}
	}

	static GameObject HeroPart(string kind, string id)
	{
		int level = id == null ? 1 : id[id.Length - 1] - '0' + 1;
		return (GameObject)Resources.Load("MenuHero/Wizard " + kind + " " + level, typeof(GameObject));
	}

	static UIImageButton HeroButton(string name, GameObject parent, GameObject target, string functionName)
	{
		return Build.Button(name, parent, target, functionName, true).GetComponent<UIImageButton>();
	}

	static partial void BuildMenuHero(GameObject uiRoot)
	{
		GameObject root = Build.Obj("Hero", uiRoot);
		HeroController hero = Build.Add<HeroController>(root);
		EquipController equip = Build.Add<EquipController>(Build.Obj("EquipController", root));
		SpellController spell = Build.Add<SpellController>(Build.Obj("SpellController", root));
		hero.equipController = equip;
		hero.spellController = spell;
		equip.mainHeroControl = hero;
		spell.mainHeroControl = hero;

		// Hero panel: the tab buttons, the stat panel and its detail.
		hero.heroPanel = Build.Obj("Hero Panel", root);
		hero.equipBT = HeroButton("ButtonEquip", hero.heroPanel, root, "ChangeTab");
		hero.spellBT = HeroButton("ButtonSpell", hero.heroPanel, root, "ChangeTab");
		StatController stat = Build.Add<StatController>(Build.Obj("Stat Panel", hero.heroPanel));
		GameObject sp = stat.gameObject;
		stat.lvLabel = Build.Label("Level", sp);
		stat.expPoint = Build.Sprite("Exp", sp, "expBar");
		stat.hpLabel = Build.Label("Hp", sp);
		stat.mnLabel = Build.Label("Mana", sp);
		stat.atkLabel = Build.Label("Atk", sp);
		stat.defLabel = Build.Label("Def", sp);
		stat.moveLabel = Build.Label("Move", sp);
		stat.castSpeedLabel = Build.Label("Cast Speed", sp);
		stat.aspdLabel = Build.Label("Aspd", sp);
		stat.hpReLabel = Build.Label("Hp Regen", sp);
		stat.mnReLabel = Build.Label("Mana Regen", sp);
		stat.maxCreateUnitLB = Build.Label("Max Units", sp);
		HeroButton("ShowDetailStat", sp, root, "ShowDetailStat");
		hero.showDeatailStat = Build.Obj("Detail Stat", sp);
		HeroButton("HideDetailStat", hero.showDeatailStat, root, "HideDetailStat");
		hero.showDeatailStat.SetActive(false);

		// Equipment: tabs, one scrolled grid per tab, the page button.
		hero.heroPanel_2 = Build.Obj("Hero Panel 2", root);
		equip.statControl = stat;
		equip.itemPF = (GameObject)Resources.Load("MenuHero/ItemPF", typeof(GameObject));
		equip.lockSetStr = "";
		equip.equipPanel = Build.Obj("Equip Panel", hero.heroPanel_2);
		foreach (string tab in HeroEquipTabs)
		{
			UIImageButton tabBT = HeroButton("BT" + tab + "Tab", equip.equipPanel, equip.gameObject, "ChangeEquipTab");
			GameObject panel = Build.Obj(tab + " Tab", equip.equipPanel);
			Build.Add<UIPanel>(panel);
			GameObject scroll = Build.Obj(tab + " Scroll View", panel);
			Build.Add<UIPanel>(scroll);
			Build.Add<UIScrollView>(scroll);
			UIGrid grid = Build.Add<UIGrid>(Build.Obj(tab + " Grid", scroll));
			grid.arrangement = UIGrid.Arrangement.Vertical;
			grid.maxPerLine = 2;
			grid.cellWidth = grid.cellHeight = 120;
			Build.Set(equip, tab.ToLower() + "TabBT", tabBT);
			Build.Set(equip, tab.ToLower() + "TabPanel", panel);
			Build.Set(equip, tab.ToLower() + "GridItem", grid);
		}
		HeroButton("BTNextPage", equip.equipPanel, equip.gameObject, "MoveCloth");

		// The item detail: buttons to the fuller DetailClothController.BuyCloth (it opens the shop on a shortfall).
		GameObject detailObj = Build.Obj("Detail Cloth", hero.heroPanel_2);
		DetailClothController detail = Build.Add<DetailClothController>(detailObj);
		equip.detailControl = detail;
		detail.statControl = stat;
		detail.nameLabel = Build.Label("Name", detailObj);
		detail.detailLabel = Build.Label("Detail", detailObj);
		detail.gemBT = HeroButton("GemBT", detailObj, detailObj, "BuyCloth");
		detail.gemLabel = detail.gemBT.transform.Find("Label").GetComponent<UILabel>();
		detail.moneyBT = HeroButton("MoneyBT", detailObj, detailObj, "BuyCloth");
		detail.moneyLabel = detail.moneyBT.transform.Find("Label").GetComponent<UILabel>();
		detail.equipBT = HeroButton("EquipItemBT", detailObj, detailObj, "EquipCloth");
		detail.removeBT = HeroButton("RemoveItemBT", detailObj, detailObj, "RemoveCloth");
		HeroButton("CloseDetailBT", detailObj, detailObj, "CloseDetail");
		detailObj.SetActive(false);

		// The avatar dressed by the detail panel: the main character's first child (the map borrows it).
		GameObject character = GameObject.Find("MainCharacter") ?? GameObject.Find("Main Character") ?? Build.Obj("MainCharacter");
		detail.defaultAvatar = HeroPart("Level", null);
		detail.defaultFoot = HeroPart("Boot", null);
		detail.defaultStaff = HeroPart("Staff", null);
		detail.defaultAcc = HeroPart("Acc", null);
		foreach (Item item in DataManager.itemConfig.itemList)
		{
			switch (item.Position.ToLower())
			{
				case "body": detail.clothStrList.Add(item.Id); detail.clothList.Add(HeroPart("Level", item.Id)); break;
				case "foot": detail.footStrList.Add(item.Id); detail.footList.Add(HeroPart("Boot", item.Id)); break;
				case "acc": detail.accStrList.Add(item.Id); detail.accList.Add(HeroPart("Acc", item.Id)); break;
				case "staff": detail.staffStrList.Add(item.Id); detail.staffList.Add(HeroPart("Staff", item.Id)); break;
			}
		}
		detail.avatarObj = NGUITools.AddChild(character, detail.defaultAvatar);
		detail.avatarObj.transform.SetAsFirstSibling();
		detail.footObj = NGUITools.AddChild(detail.avatarObj, detail.defaultFoot);
		detail.staffObj = NGUITools.AddChild(detail.avatarObj.transform.Find("Socket Staff").gameObject, detail.defaultStaff);
		detail.accObj = NGUITools.AddChild(detail.avatarObj.transform.Find("Socket Acc").gameObject, detail.defaultAcc);

		// Spells: points and levels, the group panels, the slots and the detail with its buy buttons.
		hero.spellPanel_2 = Build.Obj("Spell Panel 2", root);
		spell.spellPanel = Build.Obj("Spell Panel", hero.spellPanel_2);
		GameObject s = spell.spellPanel;
		spell.subSpellPF = Build.Blank("subSpellPF", s);
		spell.typeSpellLB = Build.Label("Spell Type", s);
		spell.spellpointLabel = Build.Label("Spell Point", s);
		spell.activeSpellLabel = Build.Label("Active Level", s);
		spell.passiveSpellLabel = Build.Label("Passive Level", s);
		spell.upgradeActiveSpellBT = HeroButton("UpgradeActiveBT", s, spell.gameObject, "UpgradeSpell");
		spell.upgradePassiveSpellBT = HeroButton("UpgradePassiveBT", s, spell.gameObject, "UpgradeSpell");
		spell.confirmBT = HeroButton("ConfirmSpellBT", s, spell.gameObject, "SaveProfile");
		HeroButton("ResetSpellBT", s, spell.gameObject, "ResetSpellPoint");
		HeroButton("ActiveTabBT", s, spell.gameObject, "ChangeTabSpell");
		HeroButton("PassiveTabBT", s, spell.gameObject, "ChangeTabSpell");
		spell.avtiveSpellPanel = Build.Obj("Active Spells", s);
		spell.passiveSpellPanel = Build.Obj("Passive Spells", s);
		SlotSpellController slots = Build.Add<SlotSpellController>(uiRoot);
		for (int i = 1; i <= 3; i++)
		{
			GameObject slot = Build.Obj("Slot" + i, s);
			slot.tag = "SlotSpell";
			Build.Add<BoxCollider>(slot);
			// The frame is on the slot itself: DragAndDropSpell reads a filled slot's first child as its icon.
			Build.Add<UISprite>(slot).spriteName = "slot";
			slots.slotSpellsList.Add(slot);
		}
		foreach (string group in HeroActiveGroups)
			Build.Set(spell, HeroGroupField(group), HeroSpellGroup(group, spell.avtiveSpellPanel));
		foreach (string group in HeroPassiveGroups)
			Build.Set(spell, HeroGroupField(group), HeroSpellGroup(group, spell.passiveSpellPanel));

		spell.spellDetailPanel = Build.Obj("Spell Detail", hero.spellPanel_2);
		GameObject d = spell.spellDetailPanel;
		spell.spellShowSpr = Build.Sprite("Spell Show", d);
		spell.detailSpellLabel = Build.Label("Spell Name", d);
		spell.requireSpellLabel = Build.Label("Spell Require", d);
		GameObject requireObj = Build.Obj("Require Text", d);
		Build.Add<UIScrollView>(requireObj);
		spell.requireSpellText = Build.Add<UITextList>(requireObj);
		spell.requireSpellText.textLabel = Build.Label("Require Label", requireObj);
		Build.Add<BoxCollider>(spell.requireSpellText.textLabel.gameObject).enabled = false;
		spell.detailSpellScrollBar = Build.Add<UIScrollBar>(Build.Obj("Require Scroll Bar", d));
		spell.haveScrollDownSpr = Build.Sprite("Scroll Down", d, "arrowDown");
		spell.buyMSpellBT = HeroButton("BuyMSpellBT", d, spell.gameObject, "buySpell");
		spell.buyGSpellBT = HeroButton("BuyGSpellBT", d, spell.gameObject, "buySpell");

		// The unsaved-changes prompt: save and go on, go on without saving, or stay.
		GameObject popup = Build.Obj("Popup Spell Save", uiRoot);
		hero.spellSavePanel = Build.Add<PopupSpellSaveController>(popup);
		Build.Add<PopupAnimationScript>(popup);
		Build.Label("Message", popup, "Save your spell points?");
		GameObject save = Build.Button("SaveSpellBT", popup, spell.gameObject, "SaveProfile", true);
		UIButtonMessage then = save.AddComponent<UIButtonMessage>();
		then.target = popup;
		then.functionName = "ClosePopup";
		Build.Button("NoSaveSpellBT", popup, popup, "ChangeWithoutSave", true);
		Build.Button("StaySpellBT", popup, popup, "SetClosePopup", true);
		popup.SetActive(false);
	}

	static string HeroGroupField(string group)
	{
		switch (group)
		{
			case "magicpower": return "magicPowerPanel";
			case "int": return "intPanel";
			case "spell": return "spellArealPanel";
			default: return group + "SpellPanel";
		}
	}

	/// <summary>
	/// One spell group panel with a cell per spell of that group in spellconfig, each named
	/// "Spell N" until SpellController names it after its spell: the main button "mainSubSpellPF",
	/// its border and select marks, and the drag icon in its home cell.
	/// </summary>
	static GameObject HeroSpellGroup(string group, GameObject parent)
	{
		GameObject panel = Build.Obj(char.ToUpper(group[0]) + group.Substring(1) + " Group", parent);
		int n = 0;
		foreach (Spell spell in DataManager.spellConfig.spellList)
		{
			if (spell.Id.ToLower() != group)
				continue;
			GameObject cell = Build.Obj("Spell " + ++n, panel);
			GameObject main = Build.Obj("mainSubSpellPF", cell);
			Build.Add<UISprite>(main);
			Build.Add<BoxCollider>(main);
			Build.Add<UIButtonMessage>(main).functionName = "ShowDetailSpell";
			SpellBTInfo info = Build.Add<SpellBTInfo>(main);
			info.label = Build.Label("Label", main);
			// A serialized Spell as the editor leaves it before SetInfo: blank strings.
			info.spellInfo = new Spell { Type = "", Id = "", Name = "", Require = "" };
			Build.Sprite("Spell Border", cell, "SkillFrameG");
			Build.Sprite("Spell Select", cell, "SkillSelect").enabled = false;
			GameObject home = Build.Obj(spell.Name + " Home", cell);
			Build.Add<BoxCollider>(home).enabled = false;
			GameObject icon = Build.Obj(spell.Name + " Icon", home);
			Build.Add<UISprite>(icon);
			Build.Add<BoxCollider>(icon);
			Build.Add<UIButtonMessage>(icon).functionName = "ShowDetailSpell";
			SpellBTInfo drag = Build.Add<SpellBTInfo>(icon);
			drag.isSubSpellDrag = true;
			drag.mainSpellBTInfo = info;
			DragAndDropSpell dd = Build.Add<DragAndDropSpell>(icon);
			dd.mainParent = home;
			dd.prefab = icon;
			info.subSpellDragObj = icon;
		}
		return panel;
	}
}

/// <summary>
/// Host-side only: names an equipment row after the item it shows, so typed commands can reach
/// it ("click Cloth1"); the game's rows are all clones of one prefab.
/// </summary>
public class HeroRowName : MonoBehaviour
{
	void Start()
	{
		EquipBTInfo info = GetComponent<EquipBTInfo>();
		if (info != null && !string.IsNullOrEmpty(info.id))
			name = info.id;
	}
}
