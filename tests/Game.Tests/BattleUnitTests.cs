using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using static BattleTests;

public class BattleUnitTests
{
	static IList List(object sensor)
	{
		return (IList)Field(sensor, "targetList");
	}

	static object Call(object o, string method, params object[] args)
	{
		return o.GetType().GetMethod(method).Invoke(o, args);
	}

	static object Transform(object o)
	{
		return o.GetType().GetProperty("transform").GetValue(o);
	}

	/// <summary>Enemies that cannot strike keep retargeting among the allies in range, one entry each; a target listed twice that leaves is dropped.</summary>
	[Fact]
	public void EnemySensorsKeepOneEntryPerTargetAndDropWhatLeaves()
	{
		using (Session game = new Session())
		{
			StartFight(game);
			object listed = null, sensor = null;
			for (int t = 0; t < 40; t++)
			{
				if (t % 6 == 5)
					game.Do("click Button Unit 1");
				foreach (object e in AllOf(game, "EnemyScript"))
					SetField(e, "canAttack", false);
				game.Do("wait 1");
				foreach (object s in AllOf(game, "EnemySensorTarget"))
				{
					List<object> list = List(s).Cast<object>().ToList();
					Assert.Equal(list.Count, list.Distinct().Count());
					if (list.Count > 0 && list[0] != null && (string)list[0].GetType().GetProperty("tag").GetValue(list[0]) == "UnitPlayer")
					{
						sensor = s;
						listed = list[0];
					}
				}
			}

			// An ally listed twice side by side walks out of the enemy's reach.
			Assert.NotNull(sensor);
			List(sensor).Insert(0, listed);
			object t1 = Transform(listed);
			t1.GetType().GetProperty("position").SetValue(t1, game.Type("UnityEngine.Vector3").GetConstructor(new[] { typeof(float), typeof(float), typeof(float) }).Invoke(new object[] { -28f, 0f, 20f }));
			game.Do("wait 0.2");
			Assert.DoesNotContain(listed, List(sensor).Cast<object>());
		}
	}

	/// <summary>The castle's intruder warning keeps its 10 s cooldown after a reset; a key of a two-key trap comes back at full HP; Rebirth revives a fallen enemy and a fallen ally.</summary>
	[Fact]
	public void CastleWarningKeyRespawnAndRebirth()
	{
		using (Session game = new Session())
		{
			StartFight(game);
			object castle = Comp(game, "Player Castle", "PlayerTowerScript");
			SetField(castle, "towerHP", (int)Field(castle, "towerHP") - 1);
			game.Do("wait 11");
			Assert.False((bool)Field(castle, "isStartIntruder"));
			SetField(castle, "towerHP", (int)Field(castle, "towerHP") - 1);
			game.Do("wait 3.5");
			Assert.True((bool)Field(castle, "isStartIntruder"));
			Assert.InRange((int)Field(castle, "cntReset"), 2, 4);

			object key = AllOf(game, "KeyTrapScript")[0];
			object trap = Comp(game, (string)Field(key, "trapTarget").GetType().GetProperty("name").GetValue(Field(key, "trapTarget")), "TrapScript");
			SetField(trap, "keyTrapActive", 2);
			Call(key, "UpdateHealth", -1000, 0);
			Assert.True((bool)Field(key, "isUseKey"));
			game.Do("wait " + ((float)Field(key, "trapTime") + 1));
			Assert.False((bool)Field(key, "isUseKey"));
			Assert.Equal(Field(key, "trapMaxHP"), Field(key, "trapHP"));

			// No spell of the configuration carries Rebirth; it is applied as a spell applies it.
			game.Do("click Button Unit 1");
			game.Do("wait 1");
			object enemy = AllOf(game, "EnemyScript").First(e => (int)Field(e, "enemyHP") > 0 && !(bool)Field(e, "isTower"));
			object ally = AllOf(game, "UnitScript")[0];
			SetField(enemy, "enemyHP", 0);
			SetField(ally, "unitHP", 0);
			game.Do("wait 0.5");
			Call(enemy, "ActiveSideEffect", "Rebirth", 0f, 100f);
			Call(ally, "ActiveSideEffect", "Rebirth", 0f, 100f);
			Assert.False((bool)Field(enemy, "onDie"));
			Assert.False((bool)Field(ally, "onDie"));
			game.Do("wait 7");
			Assert.True((bool)enemy.GetType().GetProperty("isActiveAndEnabled").GetValue(enemy));
		}
	}
}
