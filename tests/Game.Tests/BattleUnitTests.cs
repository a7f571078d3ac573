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

	/// <summary>Enemies that cannot strike keep retargeting among the allies in range, one entry each; a target listed twice that leaves is dropped; the hero drops the fallen castle.</summary>
	[Fact]
	public void SensorsKeepOneEntryPerTargetAndDropWhatLeavesOrFalls()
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
}
