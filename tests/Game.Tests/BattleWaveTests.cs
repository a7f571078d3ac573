using System;
using System.Collections;
using System.Globalization;
using Xunit;

/// <summary>Job 6 (battle): enemy waves and the boss, the hero's spells and stats, the on-screen notices.</summary>
public class BattleWaveTests
{
	/// <summary>The row of a config list whose field holds value, or null.</summary>
	internal static object Find(IEnumerable list, string field, string value)
	{
		foreach (object o in list)
			if ((string)BattleTests.Field(o, field) == value)
				return o;
		return null;
	}

	static object[] Warriors(Session game)
	{
		return Array.FindAll(BattleTests.AllOf(game, "EnemyScript"), e => ((string)e.GetType().GetProperty("name").GetValue(e)).Contains("Warrior"));
	}

	/// <summary>A wave that empties its pool still gets the stage's stats; the boss keeps its time over two pauses (GameControl.Paused and UnPaused, as a death and a revive call them).</summary>
	[Fact]
	public void WaveUnitsKeepTheirStatsAndTheBossComesOnTimeAfterTwoPauses()
	{
		using (Session game = new Session())
		{
			BattleTests.StartFight(game);
			object spawn = BattleTests.Comp(game, "Enemy SpawnPoint", "UnitEnemySpawn");
			((IList)((IList)BattleTests.Field(spawn, "warriorMemberArray"))[0]).Clear();
			game.Do("wait 16");
			object[] warriors = Warriors(game);
			Assert.NotEmpty(warriors);
			Assert.All(warriors, e => Assert.Equal(120, (int)BattleTests.Field(e, "enemyMaxHP")));

			// The hero holds out while the waves come.
			object player = BattleTests.Comp(game, "Player", "PlayerScript");
			BattleTests.SetField(player, "playerMaxHP", 100000);
			BattleTests.SetField(player, "playerHP", 100000);
			game.Do("wait 4");
			for (int i = 0; i < 2; i++)
			{
				game.Call("GameControl", "Paused");
				game.Do("wait 2");
				game.Call("GameControl", "UnPaused");
				game.Do("wait 20");
			}
			game.Do("wait 10");
			Assert.Equal(0, (int)game.Get("GameControl.state"));
			Assert.Equal(1, (int)BattleTests.Field(spawn, "countBoss"));
		}
	}

	/// <summary>An instant spell's side effect (Fire1's burn) reaches the enemies it hit; each notice starts at the same place.</summary>
	[Fact]
	public void InstantSpellBurnsItsTargetsAndNoticesStartInPlace()
	{
		using (Session game = new Session())
		{
			BattleTests.StartFight(game);
			BattleTests.SetField(Find((IEnumerable)game.Get("DataManager.spellConfig.spellList"), "Name", "Fire1"), "EffectChance", 100f);
			// The first warriors come to fight the hero; Fire1 is cast at the hero's feet.
			object player = BattleTests.Comp(game, "Player", "PlayerScript");
			Func<object, float> x = o => { object at = BattleTests.Position(o); return (float)at.GetType().GetField("x").GetValue(at); };
			for (int i = 0; i < 30 && !Array.Exists(Warriors(game), e => Math.Abs(x(e) - x(player)) < 3); i++)
				game.Do("wait 1");
			Assert.Equal("ok", game.Do("click Button - Spell 1"));
			Assert.Equal("ok", game.Do("tap Player"));
			for (int i = 0; i < 15 && !Array.Exists(BattleTests.AllOf(game, "EnemyScript"), e => (bool)BattleTests.Field(e, "onBurn")); i++)
				game.Do("wait 1");
			Assert.Contains(BattleTests.AllOf(game, "EnemyScript"), e => (bool)BattleTests.Field(e, "onBurn"));

			object label = BattleTests.Comp(game, "Noti Label", "UILabel");
			object start = BattleTests.Position(label);
			game.Call("OnScreenNotiController", "AddNewNoti", "Gem + 1");
			game.Do("wait 1");
			game.Call("OnScreenNotiController", "AddNewNoti", "Gem + 2");
			Assert.Equal(start, BattleTests.Position(label));
		}
	}

	/// <summary>Fractional item bonuses count, and a passive's decimal value reads the same under a comma-decimal locale.</summary>
	[Fact]
	public void FractionalBonusesCountUnderACommaLocale()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		try
		{
			CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
			using (Session game = new Session())
			{
				game.Do("wait 3");
				BattleTests.SetField(Find((IEnumerable)game.Get("DataManager.itemConfig.itemList"), "Id", "Acc2"), "ManaRegen", 0.5f);
				object wisdom = Find((IEnumerable)game.Get("DataManager.spellConfig.spellList"), "Name", "Wisdom1");
				BattleTests.SetField(wisdom, "Effect1", "MaxMana:20.5");
				BattleTests.SetField(wisdom, "Effect2", "ManaRegen:1.5");
				game.Set("DataManager.hero.Acc", "Acc2");
				((IList)game.Get("DataManager.hero.SpellsList")).Add("Wisdom1");
				BattleTests.EnterLevel(game);
				object spells = BattleTests.Comp(game, "Player", "PlayerSpellController");
				// Base 100 mana and 2 regen; Acc2 adds 40 mana and 0.5 regen, Wisdom1 20.5% mana and 1.5 regen.
				Assert.Equal(160, (int)BattleTests.Field(spells, "playerMaxMana"));
				Assert.Equal(0.25f, (float)BattleTests.Field(spells, "manaRegenRate"), 3);
			}
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}
}
