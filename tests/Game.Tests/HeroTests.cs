using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

public class HeroTests
{
	const string Stats = "UI Root/Hero/Hero Panel/Stat Panel";
	const string Detail = "UI Root/Hero/Hero Panel 2/Detail Cloth";
	const string Spells = "UI Root/Hero/Spell Panel 2/Spell Panel/";

	/// <summary>A returning player's profile (past the tutorial) opened on the Hero view.</summary>
	static Session HeroView()
	{
		Session game = Session.Returning();
		game.Do("wait 3");
		game.Do("click ButtonHero");
		game.Do("wait 1");
		return game;
	}

	// Job 9: item rows from itemconfig in their tabs; a robe's detail previews its stats, is bought for
	// money, equipped and removed; the set is too dear in money (the shop opens, nothing is bought) but
	// bought for gems and worn whole; the stat panel follows each step.
	[Fact]
	public void EquipmentBuyEquipRemoveAndSetMoveTheStats()
	{
		using (Session game = HeroView())
		{
			string tabs = game.Do("show UI Root/Hero/Hero Panel 2/Equip Panel");
			Assert.Contains("Cloth Grid/Cloth2/Not In Bag", tabs);
			Assert.Contains("Set Grid/Set1/Item Sprite sprite Set1", tabs);
			Assert.Contains("Hp label \"300\"", game.Do("show " + Stats));

			game.Do("click Cloth1");
			string detail = game.Do("show " + Detail);
			Assert.Contains("MoneyBT/Label label \"500\"", detail);
			Assert.Contains("GemBT/Label label \"5\"", detail);
			Assert.Contains("Hp label \"300(+50)\"", game.Do("show " + Stats));
			game.Do("click MoneyBT");
			Assert.Equal(500, game.Get("DataManager.hero.Money"));
			Assert.Contains("Cloth1", (List<string>)game.Get("DataManager.hero.ItemsList"));
			game.Do("click EquipItemBT");
			Assert.Equal("Cloth1", game.Get("DataManager.hero.Body"));
			Assert.Contains("Hp label \"350\"", game.Do("show " + Stats));
			game.Do("click RemoveItemBT");
			game.Do("click CloseDetailBT");
			Assert.Equal("null", game.Get("DataManager.hero.Body"));
			Assert.Contains("Hp label \"300\"", game.Do("show " + Stats));

			game.Do("click BTSetTab");
			game.Do("click Set1");
			game.Do("click MoneyBT");
			Assert.True((bool)game.Get("InAppController.instance.openInApp"));
			Assert.Equal(500, game.Get("DataManager.hero.Money"));
			Assert.DoesNotContain("Boot1", (List<string>)game.Get("DataManager.hero.ItemsList"));
			game.Do("click GemBT");
			Assert.Equal(5, game.Get("DataManager.hero.Gem"));
			game.Do("click EquipItemBT");
			Assert.Equal("Boot1", game.Get("DataManager.hero.Foots"));
			Assert.Equal("Staff1", game.Get("DataManager.hero.Staff"));
			string stats = game.Do("show " + Stats);
			Assert.Contains("Hp label \"350\"", stats);
			Assert.Contains("Atk label \"25\"", stats);
			Assert.Contains("Move label \"75\"", stats);
		}
	}

	// Job 9 with a second, one-piece set (Boot2) and an item of no known position in itemconfig, the
	// staff Staff2 worn: the rows are all built; a set's preview leaves the slots it does not use, and
	// going from the four-piece set to the one-piece set previews the one-piece set. Back on the Hero
	// view after the spell tab, the equipment panel is in place.
	[Fact]
	public void SecondSetPreviewAndReturnToEquipTab()
	{
		using (Session game = Session.Returning(h => h.Replace("<Staff>null</Staff>", "<Staff>Staff2</Staff>").Replace("<Items/>", "<Items><Item>Staff2</Item></Items>")))
		{
			object items = game.Get("DataManager.itemConfig");
			string xml = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Config", "itemconfig.xml"));
			xml = xml.Replace("<Detail>Move+20 Def+1</Detail><SetID>0</SetID>", "<Detail>Move+20 Def+1</Detail><SetID>2</SetID>").Replace("<Item Id=\"Set1\">",
				"<Item Id=\"Ring1\"><Position>ring</Position><StatUpgrade>NA</StatUpgrade><SetID>0</SetID></Item><Item Id=\"Set2\"><Position>set</Position><StatUpgrade>null</StatUpgrade><Detail></Detail><SetID>2</SetID></Item><Item Id=\"Set1\">");
			items.GetType().GetMethod("Init", new[] { typeof(string) }).Invoke(items, new object[] { xml });
			game.Do("wait 3");
			System.Collections.IDictionary texts = (System.Collections.IDictionary)game.Get("TextManager.allText");
			texts["Set2"] = texts["Set1"];
			texts["DescSet2"] = texts["DescSet1"];
			game.Do("click ButtonHero");
			game.Do("wait 1");
			Assert.Contains("Atk label \"30\"", game.Do("show " + Stats));

			game.Do("click BTSetTab");
			game.Do("click Set2");
			game.Do("click CloseDetailBT");
			Assert.Contains("Atk label \"30\"", game.Do("show " + Stats));
			game.Do("click Set1");
			Assert.Contains("Atk label \"30(-5)\"", game.Do("show " + Stats));
			game.Do("click Set2");
			string stats = game.Do("show " + Stats);
			Assert.Contains("Atk label \"30\"", stats);
			Assert.Contains("Move label \"65(+20)\"", stats);

			game.Do("click ButtonSpell");
			game.Do("click ButtonBase");
			game.Do("wait 1.5");
			game.Do("click ButtonHero");
			game.Do("wait 1");
			Assert.Equal(0f, BattleTests.Field(BattleTests.Position(BattleTests.Comp(game, "Hero Panel 2", "UnityEngine.Transform")), "y"));
		}
	}

	/// <summary>Whether the collider of the scene object at path is on (a filled slot's is off, so drops go to its icon).</summary>
	static bool ColliderOn(Session game, string path)
	{
		object go = game.Type("GameHost").GetMethod("Find").Invoke(null, new object[] { path });
		object collider = go.GetType().GetMethod("GetComponent", new[] { typeof(System.Type) }).Invoke(go, new object[] { game.Type("UnityEngine.Collider") });
		return (bool)collider.GetType().GetProperty("enabled").GetValue(collider);
	}

	// Job 10: a spell dropped onto the icon in a slot, or onto the filled slot, takes its place and
	// sends the other home; the slot stays closed to drops. A spell with no prerequisites is for sale.
	[Fact]
	public void ASlottedSpellIsSwappedAndASpellWithoutPrerequisitesIsForSale()
	{
		using (Session game = Session.Returning())
		{
			// Thunder1 given no prerequisites before the menu sets up its spell buttons.
			BattleTests.SetField(BattleWaveTests.Find((System.Collections.IEnumerable)game.Get("DataManager.spellConfig.spellList"), "Name", "Thunder1"), "Require", "");
			game.Do("wait 3");
			game.Do("click ButtonHero");
			game.Do("wait 1");
			game.Do("click ButtonSpell");
			game.Do("click " + Spells + "Active Spells/Thunder Group/Thunder1/mainSubSpellPF");
			game.Do("click BuyGSpellBT");
			Assert.Contains("Thunder1", (List<string>)game.Get("DataManager.hero.SpellsList"));
			game.Do("drag Thunder1 Icon Fire1 Icon");
			Assert.Equal("Thunder1", ((List<string>)game.Get("DataManager.hero.SpellsUseList"))[0]);
			Assert.Contains("Fire1 Home/Fire1 Icon", game.Do("show " + Spells + "Active Spells/Fire Group/Fire1"));
			Assert.False(ColliderOn(game, "Slot1"));
			game.Do("drag Fire1 Icon Slot1");
			Assert.Equal("Fire1", ((List<string>)game.Get("DataManager.hero.SpellsUseList"))[0]);
			Assert.False(ColliderOn(game, "Slot1"));
		}
	}

	// Job 10: a spell point spent and reset; spent again, leaving the view asks to save and saving goes
	// on to the base; an unowned spell won't go in a slot; Fire2, not for sale until its prerequisites (Fire1, Active 2) are met, is then
	// bought for gems and dragged into slot 2 and back out.
	[Fact]
	public void SpellPointsSavedOnLeavingThenASpellBoughtAndSlotted()
	{
		using (Session game = HeroView())
		{
			game.Do("click ButtonSpell");
			game.Do("click " + Spells + "Active Spells/Fire Group/Fire2/mainSubSpellPF");
			Assert.DoesNotContain("BuyGSpellBT", game.Do("show UI Root/Hero/Spell Panel 2/Spell Detail"));
			Assert.StartsWith("disabled", game.Do("drag Water1 Icon Slot2"));
			Assert.Equal("null", ((List<string>)game.Get("DataManager.hero.SpellsUseList"))[1]);
			game.Do("click UpgradeActiveBT");
			Assert.Contains("Spell Point label \"0\"", game.Do("show " + Spells + "Spell Point"));
			game.Do("click ResetSpellBT");
			Assert.Contains("Spell Point label \"1\"", game.Do("show " + Spells + "Spell Point"));

			game.Do("click UpgradeActiveBT");
			game.Do("click ButtonBase");
			Assert.Contains("SaveSpellBT", game.Do("show UI Root/Popup Spell Save"));
			Assert.Equal("HERO", game.Get("MenuController.instance.lookAt").ToString());
			game.Do("click SaveSpellBT");
			game.Do("wait 1.5");
			Assert.Equal("BASE", game.Get("MenuController.instance.lookAt").ToString());
			Assert.Equal(2, game.Get("DataManager.hero.ActiveSpell"));
			Assert.Equal(0, game.Get("DataManager.hero.SpellPoint"));

			game.Do("click ButtonHero");
			game.Do("wait 1");
			game.Do("click ButtonSpell");
			game.Do("click " + Spells + "Active Spells/Fire Group/Fire2/mainSubSpellPF");
			Assert.Contains("BuyGSpellBT/Label label \"8\"", game.Do("show UI Root/Hero/Spell Panel 2/Spell Detail"));
			game.Do("click BuyGSpellBT");
			Assert.Equal(12, game.Get("DataManager.hero.Gem"));
			Assert.Contains("Fire2", (List<string>)game.Get("DataManager.hero.SpellsList"));
			game.Do("drag Fire2 Icon Slot2");
			Assert.Equal("Fire2", ((List<string>)game.Get("DataManager.hero.SpellsUseList"))[1]);
			game.Do("drag Fire2 Icon Fire2 Home");
			Assert.Equal("null", ((List<string>)game.Get("DataManager.hero.SpellsUseList"))[1]);
			Assert.Contains("Fire2 Home/Fire2 Icon", game.Do("show " + Spells + "Active Spells/Fire Group/Fire2"));
		}
	}
}
