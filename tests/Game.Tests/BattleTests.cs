using System;
using Xunit;

public class BattleTests
{
	[Fact]
	public void Explore()
	{
		using (Session game = new Session())
		{
			game.Do("wait 3");
			game.Set("DataManager.hero.PlayTimes", 2);
			game.Do("scene Level 01");
			game.Do("wait 2");
			Console.Error.WriteLine("paused=" + game.Get("GameControl.isPaused"));
			game.Do("show UI Root/Camera/Anchor/Panel ( Cut Scene )");
			game.Do("click Close Mini Tutorial Button");
			game.Do("click Close Boost Button");
			for (int i = 0; i < 30 && (bool)game.Get("GameControl.isPaused"); i++) { game.Do("tap 0 0"); game.Do("wait 0.5"); }
			Console.Error.WriteLine("paused=" + game.Get("GameControl.isPaused"));
			game.Do("show UI Root/Camera/Anchor/Panel ( Cut Scene )");
			game.Do("click Button Unit 1");
			game.Do("wait 6");
			game.Do("click Button Unit 1");
			game.Do("tap -15 3");
			game.Do("wait 3");
			Console.Error.WriteLine("hero=" + game.Get("GameControl.instance.transform.position"));
			game.Do("click Button - Spell 1");
			game.Do("tap Player");
			game.Do("wait 3");
			for (int t = 0; t < 20; t++) {
				game.Do("wait 10");
				Console.Error.WriteLine("t=" + t + " state=" + game.Get("GameControl.state") + " money=" + game.Get("GameControl.keepInGameMoney"));
				game.Do("show UI Root/Camera/Anchor/Unit Count Label");
			}
			game.Do("show");
		}
	}
}
