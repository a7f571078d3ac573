using System.Collections;
using Xunit;

public class CityTests
{
	// Job 8: a returning player opens the City, taps the warrior barrack, upgrades it for money, finds the
	// next level locked by stage for money, buys it with gems, repairs the archer barrack; the levels are
	// saved and each purchase counts for the "construct" mission.
	[Fact]
	public void BarracksRepairAndUpgradeForMoneyOrGemsLockedByStage()
	{
		string data;
		using (Session game = Session.Returning())
		{
			game.Do("wait 3");
			game.Do("click ButtonCity");
			game.Do("wait 1");
			game.Do("tap Barrack Warrior");
			game.Do("wait 1.5");
			string popup = game.Do("show UI Root/City UI/Popup Warrior");
			Assert.Contains("Popup Warrior/ButtonM/Label label \"500\"", popup);
			Assert.Contains("Popup Warrior/ButtonG/Label label \"5\"", popup);
			Assert.Equal("ok", game.Do("click UI Root/City UI/Popup Warrior/ButtonM"));
			Assert.Equal(2, game.Get("DataManager.hero.LevelWarrior"));
			Assert.Equal(500, game.Get("DataManager.hero.Money"));
			// warrior_3 needs stage 2; a new player is at stage 1, so only gems buy it.
			popup = game.Do("show UI Root/City UI/Popup Warrior");
			Assert.Contains("ButtonM button disabled", popup);
			Assert.Contains("ButtonM/Label label \"Stage 2\"", popup);
			Assert.StartsWith("disabled", game.Do("click UI Root/City UI/Popup Warrior/ButtonM"));
			game.Do("click UI Root/City UI/Popup Warrior/ButtonG");
			Assert.Equal(3, game.Get("DataManager.hero.LevelWarrior"));
			Assert.Equal(10, game.Get("DataManager.hero.Gem"));
			Assert.Contains("Level Max", game.Do("show UI Root/City UI/Popup Warrior"));
			game.Do("click UI Root/City UI/Popup Warrior/Button Close");
			game.Do("wait 1.5");
			game.Do("tap Barrack Archer");
			game.Do("wait 1.5");
			game.Do("click UI Root/City UI/Popup Archer/ButtonM");
			game.Do("wait 2.5");
			Assert.Equal(1, game.Get("DataManager.hero.LevelArcher"));
			Assert.Equal(300, game.Get("DataManager.hero.Money"));
			Assert.True(Active(game, "City/Barrack Archer/New"));
			Assert.False(Active(game, "City/Barrack Archer/Old"));
			Assert.Equal(3, Construct(game));
			data = game.DataPath;
		}
		using (Session again = new Session(data))
		{
			again.Do("wait 3");
			Assert.Equal(3, again.Get("DataManager.hero.LevelWarrior"));
			Assert.Equal(1, again.Get("DataManager.hero.LevelArcher"));
		}
	}

	static bool Active(Session game, string path)
	{
		object go = game.Type("GameHost").GetMethod("Find").Invoke(null, new object[] { path });
		return (bool)go.GetType().GetProperty("activeSelf").GetValue(go);
	}

	static int Construct(Session game)
	{
		foreach (object a in (IList)game.Get("DataManager.player.achievements"))
			if ((string)a.GetType().GetField("ID").GetValue(a) == "construct")
				return (int)a.GetType().GetField("Amount").GetValue(a);
		return 0;
	}
}
