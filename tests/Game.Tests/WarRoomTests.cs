using System;
using System.Collections;
using System.IO;
using Xunit;

public class WarRoomTests
{
	/// <summary>The component of that type on the scene object at path (through the host's Find).</summary>
	static object Component(Session game, string path, string type)
	{
		object go = Find(game, path);
		return go.GetType().GetMethod("GetComponent", new[] { typeof(Type) }).Invoke(go, new object[] { game.Type(type) });
	}

	[Fact]
	public void WarRoomSetsTheArmyEditsTheFieldAndTestStrikes()
	{
		// A returning player at hero level 6: 20/3 = 6 units per wave, a wave delay from 20 - 6/3 = 18 to 20.
		using (Session game = Session.Returning(hero => hero.Replace("<Level>1<", "<Level>6<")))
		{
			game.Do("wait 3");
			game.Do("key W");
			game.Do("wait 2");
			Assert.Equal("ok", game.Do("click Button Plus Warrior"));
			game.Do("click Button Plus Warrior");
			Assert.Equal("disabled: Button Plus Archer", game.Do("click Button Plus Archer"));
			Assert.Equal("disabled: Button Minus Delay", game.Do("click Button Minus Delay"));
			game.Do("click Button Plus Delay");
			Assert.Contains("Unit Per Wave Label label \"Units per wave: 2/6\"", game.Do("show War Room"));
			object warriors = ((IList)game.Get("DataManager.battleField.Units"))[0];
			Assert.Equal(2, warriors.GetType().GetField("Amount").GetValue(warriors));
			Assert.Equal(19, game.Get("DataManager.battleField.WaveDelay"));

			// Edit mode: the guide walks to slot 2; a tap builds its fortress, slot 3 is built and cleared again.
			game.Do("click Button Edit BattleField");
			game.Do("wait 3");
			Assert.Contains("Building Point Label label \"Building points: 0/6\"", game.Do("show"));
			game.Do("click Button Next");
			game.Do("wait 2");
			Assert.Equal(Position(game, "Box Fortress 2"), Position(game, "Guide"));
			game.Do("tap Box Fortress 2");
			game.Do("tap Box Fortress 3");
			game.Do("tap Box Fortress 3");
			// The barricade built on slot 5, tapped where it reaches past the slot's box, is cleared again.
			game.Do("tap Box Fortress 5");
			game.Do("tap 20 10.8");
			Assert.Contains("Building points: 1/6", game.Do("show"));
			game.Do("click Button Back To Menu");
			game.Do("wait 3");
			IList fortresses = (IList)game.Get("DataManager.battleField.Fortresses");
			Assert.Equal(new[] { 0, 1, 0, 0, 0 }, Sets(fortresses));
			game.Do("key W");
			game.Do("wait 2");
			Assert.DoesNotContain("Battlefield Unavailable Label", game.Do("show War Room"));

			// Test strike: two warriors a wave, the first 4 s in, the next 19 s later; the hero falls, the test panel shows.
			game.Do("click Button Test Strike");
			game.Do("wait 8");
			Assert.True(Active(game, "Fortresses/EU101_1 Tower 2"));
			Assert.False(Active(game, "Fortresses/EU101_1 Tower 1"));
			Assert.Equal(19, game.Get("BattleFieldSpawnEnemy.instance.timePerWave"));
			Assert.Equal(2, game.Get("BattleFieldSpawnEnemy.instance.enemyIndex"));
			game.Do("wait 19");
			Assert.Equal(4, game.Get("BattleFieldSpawnEnemy.instance.enemyIndex"));
			game.Type("PlayerScript").GetField("playerHP").SetValue(Component(game, "Player", "PlayerScript"), 0);
			game.Do("wait 4");
			Assert.Equal(2, game.Get("GameControl.state"));
			Assert.Equal("ok", game.Do("click Game Play Field Group/Anchor/Result Test Strike Panel/Menu Button"));
			game.Do("wait 3");
			Assert.StartsWith("scene: Menu Scene", game.Do("show"));
		}
	}

	static object Find(Session game, string path)
	{
		return game.Type("GameHost").GetMethod("Find").Invoke(null, new object[] { path });
	}

	static bool Active(Session game, string path)
	{
		object go = Find(game, path);
		return (bool)go.GetType().GetProperty("activeSelf").GetValue(go);
	}

	static string Position(Session game, string path)
	{
		object go = Find(game, path);
		object t = go.GetType().GetProperty("transform").GetValue(go);
		return t.GetType().GetProperty("position").GetValue(t).ToString();
	}

	static int[] Sets(IList fortresses)
	{
		int[] sets = new int[fortresses.Count];
		for (int i = 0; i < sets.Length; i++)
			sets[i] = (int)fortresses[i].GetType().GetField("Set").GetValue(fortresses[i]);
		return sets;
	}
}
