using System.Collections;
using System.Collections.Generic;
using Xunit;

public class OldScenesTests
{
	const string Boot1 = "UI Root/EquipTab/PanelFoot/EquipBT(Clone)";
	const string Cloth1 = "UI Root/EquipTab/PanelBody/EquipBT(Clone)";
	const string Cloth2 = "EquipTab/PanelBody/EquipBT(Clone)#2";

	[Fact]
	public void MapStagesFollowTheStarsAndTheHeroBuysEquipsAndGoesBack()
	{
		using (Session game = new Session())
		{
			game.Do("wait 3");
			// A saved star on level 1 opens Stage2; Stage3 waits for a star on level 2.
			object level1 = ((IList)game.Get("DataManager.level.levelList"))[0];
			level1.GetType().GetField("Star").SetValue(level1, 3);
			game.Call("DataManager", "SaveProfile");
			game.Do("scene Map");
			Assert.Equal("disabled: Stage3", game.Do("click Stage3"));

			Assert.Equal("ok", game.Do("click HeroButton"));
			game.Do("wait 0.3");
			Assert.StartsWith("scene: Hero", game.Do("show"));
			int money = (int)game.Get("DataManager.hero.Money"), gem = (int)game.Get("DataManager.hero.Gem");
			// Boot1 is not owned: the click opens the buy popup; bought for money it is owned.
			game.Do("click " + Boot1);
			Assert.Contains("\"300 Money\"", game.Do("show UI Root/Popup"));
			game.Do("click MoneyButton");
			Assert.Equal(money - 300, game.Get("DataManager.hero.Money"));
			// The first click on an owned item previews it, the second equips it.
			game.Do("click " + Boot1);
			Assert.Equal("null", game.Get("DataManager.hero.Foots"));
			game.Do("click " + Boot1);
			Assert.Contains("MainFoot/Label label \"Boot1\"", game.Do("show UI Root/EquipTab"));
			// Cloth1 bought for gems.
			game.Do("click " + Cloth1);
			game.Do("click GemButton");
			Assert.Equal(gem - 5, game.Get("DataManager.hero.Gem"));
			// Cloth2, the second row of its panel, bought for money and worn.
			Assert.Contains("PanelBody/EquipBT(Clone)#2/Item sprite Cloth2", game.Do("show UI Root/EquipTab"));
			game.Set("DataManager.hero.Money", 2000);
			game.Do("click " + Cloth2);
			Assert.Contains("\"1500 Money\"", game.Do("show UI Root/Popup"));
			game.Do("click MoneyButton");
			game.Do("click " + Cloth2);
			game.Do("click " + Cloth2);
			Assert.Contains("MainBody/Label label \"Cloth2\"", game.Do("show UI Root/EquipTab"));

			game.Do("click BackButton");
			game.Do("wait 0.3");
			Assert.StartsWith("scene: Map", game.Do("show"));
			// The Map scene reloads the profile from the data folder: what the Hero scene saved.
			Assert.Equal("Boot1", game.Get("DataManager.hero.Foots"));
			Assert.Equal("Cloth2", game.Get("DataManager.hero.Body"));
			Assert.Contains("Cloth1", (List<string>)game.Get("DataManager.hero.ItemsList"));

			Assert.Equal("ok", game.Do("click Stage2"));
			game.Do("wait 0.3");
			Assert.Equal("Level 02", game.Get("ScreenController.currentScene"));
			Assert.Equal("Level 02", game.Get("UnityEngine.Application.loadedLevelName"));
		}
	}
}
