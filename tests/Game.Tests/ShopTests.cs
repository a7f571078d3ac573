using Xunit;

public class ShopTests
{
	// Job 13: the shop opened from the gem display; a pack bought while billing answers unpaid shows the
	// failure popup and adds nothing; paid, the pack's gems come with the first-purchase bonus, and
	// remove-ads sets RemoveAd so ads stop; restore finds nothing and shows its popup.
	[Fact]
	public void PacksFailUnpaidAndAddGemsWithBonusOrRemoveAdsWhenPaid()
	{
		using (Session game = Session.Returning())
		{
			game.Do("wait 3");
			game.Do("click ButtonCity");
			game.Do("wait 1");
			Assert.Equal("ok", game.Do("click Button Add Gem"));
			game.Do("wait 1");
			Assert.Equal("ok", game.Do("click Button Gem 1"));
			Assert.Contains("PopupSS Label label \"Purchase failed.\"", game.Do("show PopupSSController"));
			Assert.Equal(20, game.Get("DataManager.hero.Gem"));
			Assert.Equal(0, game.Get("DataManager.hero.PurchaseCount"));
			game.Do("click ButtonNotiOK");

			game.Set("PlayBento.IAP.TestAnswerPaid", true);
			game.Do("click Button Gem 1");
			Assert.Equal(20 + 10 + 20, game.Get("DataManager.hero.Gem"));
			Assert.Contains("Gem Label label \"50\"", game.Do("show MoneyAndGem"));
			Assert.DoesNotContain("First Diamond Panel", game.Do("show UI Root/InApp Panel"));
			game.Do("click ButtonNotiOK");
			game.Do("click Button Remove Ad");
			Assert.Equal(50, game.Get("DataManager.hero.Gem"));
			Assert.Equal(2, game.Get("DataManager.hero.PurchaseCount"));
			Assert.Equal(1, game.Call("UnityEngine.PlayerPrefs", "GetInt", "RemoveAd"));
			int calls = ((System.Collections.IList)game.Get("NorriLix.Ad.Calls")).Count;
			game.Call("AdManager", "ShowInterstitial");
			Assert.Equal(calls, ((System.Collections.IList)game.Get("NorriLix.Ad.Calls")).Count);
			game.Do("click ButtonNotiOK");

			game.Do("click Button Restore");
			Assert.Contains("Popup Restore/Label label \"Your purchases have been restored.\"", game.Do("show Popup Restore"));
			Assert.Equal(50, game.Get("DataManager.hero.Gem"));
		}
	}
}
