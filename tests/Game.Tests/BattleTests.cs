using System;
using System.Reflection;
using Xunit;

public class BattleTests
{
	/// <summary>A component of a scene object (the battle's own objects have no static path).</summary>
	internal static object Comp(Session game, string obj, string type)
	{
		object go = game.Type("UnityEngine.GameObject").GetMethod("Find", new[] { typeof(string) }).Invoke(null, new object[] { obj });
		return go.GetType().GetMethod("GetComponent", new[] { typeof(Type) }).Invoke(go, new object[] { game.Type(type) });
	}

	internal static object Field(object o, string name)
	{
		return o.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
	}

	/// <summary>An item dropped in the play area (ItemDropInfoScript on an active object), or null.</summary>
	static object ActiveDrop(Session game)
	{
		return game.Type("UnityEngine.Object").GetMethod("FindObjectOfType", new[] { typeof(Type) }).Invoke(null, new object[] { game.Type("ItemDropInfoScript") });
	}

	internal static object[] AllOf(Session game, string type)
	{
		return (object[])game.Type("UnityEngine.Object").GetMethod("FindObjectsOfType", new[] { typeof(Type) }).Invoke(null, new object[] { game.Type(type) });
	}

	internal static object Position(object component)
	{
		object t = component.GetType().GetProperty("transform").GetValue(component);
		return t.GetType().GetProperty("position").GetValue(t);
	}

	internal static void SetField(object o, string name, object value)
	{
		o.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value);
	}

	/// <summary>From the menu into Level 01 with the tutorial done: mini tutorial, boost shop, then the story pages on taps.</summary>
	internal static void EnterLevel(Session game)
	{
		game.Do("wait 3");
		game.Set("DataManager.hero.PlayTimes", 2);
		game.Do("scene Level 01");
		game.Do("wait 2");
		Assert.Contains("Food fills up", game.Do("show Mini Tutorial Panel"));
		Assert.Equal("ok", game.Do("click Close Mini Tutorial Button"));
	}

	[Fact]
	public void BattleRunsFromStoryToResultAndMenu()
	{
		using (Session game = new Session())
		{
			EnterLevel(game);
			Assert.Equal("ok", game.Do("click Close Boost Button"));
			// While the story is up the UI camera draws the dialog layer alone: the HUD takes no click.
			game.Do("wait 2");
			Assert.StartsWith("not drawn", game.Do("click Pause Button"));
			for (int i = 0; i < 20 && (bool)game.Get("GameControl.isPaused"); i++)
			{
				game.Do("tap 0 0");
				game.Do("wait 0.5");
			}
			Assert.False((bool)game.Get("GameControl.isPaused"));

			// Food: refused while empty, then an ally is sent.
			Assert.StartsWith("disabled", game.Do("click Button Unit 1"));
			game.Do("wait 6");
			Assert.Equal("ok", game.Do("click Button Unit 1"));
			Assert.Contains("\"1/10\"", game.Do("show Unit Count Label"));

			// A spell costs mana; pause and resume.
			object spells = Comp(game, "Player", "PlayerSpellController");
			int mana = (int)Field(spells, "playerMana");
			game.Do("click Button - Spell 1");
			game.Do("tap Player");
			game.Do("wait 2");
			Assert.InRange((int)Field(spells, "playerMana"), mana - 20, mana - 15);
			// The spell costs mana and starts its cooldown (spellResourceType Both): the grey overlay fills, then ends.
			Assert.Contains("Gray Scale BG sprite Fire1G fill 0.", game.Do("show Button - Spell 1"));
			game.Do("wait 3");
			Assert.Contains("Gray Scale BG sprite Fire1G fill 0\n", game.Do("show Button - Spell 1") + "\n");
			game.Do("click Pause Button");
			Assert.True((bool)game.Get("GameControl.isPaused"));
			game.Do("click Resume Button");
			Assert.False((bool)game.Get("GameControl.isPaused"));

			// The ally kills an enemy, which drops an item where it fell (a diamond with this seed);
			// the hero walks to it on a tap and takes it: the item returns to the pool, the gem is kept for the result.
			object drop = null;
			for (int i = 0; i < 20 && (drop = ActiveDrop(game)) == null; i++)
				game.Do("wait 1");
			Assert.NotNull(drop);
			Assert.Contains(AllOf(game, "EnemyScript"), e => (int)Field(e, "enemyHP") <= 0 && Position(e).Equals(Position(drop)));
			Assert.Equal("D+1", (string)Field(Field(drop, "data"), "Detail"));
			object dropObj = drop.GetType().GetProperty("gameObject").GetValue(drop);
			Assert.Equal("ok", game.Do("tap " + dropObj.GetType().GetProperty("name").GetValue(dropObj)));
			for (int i = 0; i < 10 && (bool)dropObj.GetType().GetProperty("activeSelf").GetValue(dropObj); i++)
				game.Do("wait 1");
			Assert.False((bool)dropObj.GetType().GetProperty("activeSelf").GetValue(dropObj));
			Assert.Equal(1, (int)game.Get("GameControl.keepInGameGem"));

			// The hero walks to the enemy castle, hits it and falls to its defenders; revive for money.
			object castle = Comp(game, "Enemy Castle", "EnemyTowerScript");
			game.Do("tap 26 0");
			for (int i = 0; i < 20 && (int)game.Get("GameControl.state") != 2; i++)
				game.Do("wait 5");
			Assert.True((int)Field(castle, "towerHP") < 1000);
			Assert.Equal(2, (int)game.Get("GameControl.state"));
			game.Do("wait 4");
			Assert.Equal("ok", game.Do("click ReviveM Button"));
			Assert.Equal(700, (int)game.Get("DataManager.hero.Money"));
			Assert.Equal(0, (int)game.Get("GameControl.state"));

			// The castle falls: a win with stars, money and exp, saved.
			castle.GetType().GetField("towerHP").SetValue(castle, 0);
			for (int i = 0; i < 10 && !(bool)game.Get("GameControl.isWin"); i++)
				game.Do("wait 1");
			for (int i = 0; i < 25 && (int)game.Get("DataManager.hero.Money") == 700; i++)
				game.Do("wait 1");
			Assert.True((int)game.Get("GameControl.star") >= 1);
			Assert.True((int)game.Get("DataManager.hero.Money") > 700);
			// 3 stars give exactly the level-1 threshold: a level-up with Exp 0.
			Assert.True((int)game.Get("DataManager.hero.Exp") > 0 || (int)game.Get("DataManager.hero.Level") > 1);
			Assert.Equal("ok", game.Do("click UI Root/Camera/Anchor/Result Panel/Menu Button"));
			game.Do("wait 1");
			Assert.Contains((string)game.Get("UnityEngine.Application.loadedLevelName"), new[] { "Loading Scene", "Menu Scene" });
		}
	}

	/// <summary>Into the fight: mini tutorial, boost shop closed, story pages tapped through.</summary>
	internal static void StartFight(Session game)
	{
		EnterLevel(game);
		game.Do("click Close Boost Button");
		for (int i = 0; i < 20 && (bool)game.Get("GameControl.isPaused"); i++)
		{
			game.Do("tap 0 0");
			game.Do("wait 0.5");
		}
	}

	/// <summary>The unit cap refuses the buttons; a loss revives for gems only when they suffice; declining shows the defeat dialog, whose Restart reloads the level.</summary>
	[Fact]
	public void UnitCapReviveForGemsAndDefeatDialog()
	{
		using (Session game = new Session())
		{
			StartFight(game);
			object gc = Comp(game, "Controller", "GameControl");
			SetField(gc, "unitCreated", 9);
			game.Do("wait 6");
			Assert.Equal("ok", game.Do("click Button Unit 1"));
			Assert.Contains("\"10/10\"", game.Do("show Unit Count Label"));
			Assert.StartsWith("disabled", game.Do("click Button Unit 1"));

			object player = Comp(game, "Player", "PlayerScript");
			SetField(player, "playerHP", 0);
			game.Do("wait 4");
			Assert.Equal(2, (int)game.Get("GameControl.state"));
			game.Set("DataManager.hero.Gem", 2);
			Assert.Equal("ok", game.Do("click ReviveG Button"));
			Assert.True((bool)Field(Comp(game, "Controller", "InAppController"), "openInApp"));
			Assert.Equal(2, (int)game.Get("GameControl.state"));
			game.Set("DataManager.hero.Gem", 20);
			Assert.Equal("ok", game.Do("click ReviveG Button"));
			Assert.Equal(17, (int)game.Get("DataManager.hero.Gem"));
			Assert.Equal(0, (int)game.Get("GameControl.state"));

			SetField(player, "playerHP", 0);
			game.Do("wait 4");
			Assert.Equal("ok", game.Do("click Defeat Button"));
			for (int i = 0; i < 10 && !game.Do("show Result Panel").Contains("Restart Button button enabled"); i++)
			{
				game.Do("tap 0 0");
				game.Do("wait 0.5");
			}
			// The first tap skips the result animation (and saves), the second restarts.
			Assert.Equal("ok", game.Do("click UI Root/Camera/Anchor/Result Panel/Restart Button"));
			Assert.Equal("ok", game.Do("click UI Root/Camera/Anchor/Result Panel/Restart Button"));
			game.Do("wait 0.3");
			Assert.Equal("Loading Scene", (string)game.Get("UnityEngine.Application.loadedLevelName"));
			game.Do("wait 3");
			Assert.Equal("Level 01", (string)game.Get("UnityEngine.Application.loadedLevelName"));
		}
	}

	[Fact]
	public void BoostShopSellsForMoneyOrGemsAndOpensTheShopWhenShort()
	{
		using (Session game = new Session())
		{
			EnterLevel(game);
			object player = Comp(game, "Player", "PlayerScript");
			int hp = (int)Field(player, "playerMaxHP");
			Assert.Equal("ok", game.Do("click Money Button"));
			Assert.Equal(850, (int)game.Get("DataManager.hero.Money"));
			Assert.Equal(hp + hp * 20 / 100, (int)Field(player, "playerMaxHP"));
			game.Set("DataManager.hero.Gem", 0);
			Assert.Equal("ok", game.Do("click Diamond Button"));
			Assert.True((bool)Field(Comp(game, "Controller", "InAppController"), "openInApp"));
			// The level's shop offers iapconfig's packs; unpaid, the failure popup shows and nothing is
			// added; closing it goes back to the boost shop.
			game.Do("wait 1");
			Assert.Equal("ok", game.Do("click Button Gem 1"));
			Assert.Contains("Popup Label label \"Purchase failed.\"", game.Do("show Popup"));
			Assert.Equal(0, (int)game.Get("DataManager.hero.Gem"));
			game.Do("click OK Button");
			Assert.Equal("ok", game.Do("click Button Close Shop"));
			game.Do("wait 1");
			Assert.Contains("Close Boost Button button enabled", game.Do("show Boost Shop Panel"));
		}
	}
}
