using System;
using System.Collections;
using System.IO;
using Xunit;

public class SocialTests
{
	const string Lists = "UI Root/SocialPanel/RightSocialPanel/";

	// Job 14: a returning player whose social back end knows two friends (anna with a cloud save, ben), a
	// stranger and a gift from anna opens the Social view: the login saves the profile to the cloud; the
	// Friends, World and Inbox tabs fill, anna's row shows her cloud save; the gift gives a gem; a second gift
	// to anna within the delay is refused, one to ben is sent and counts down; invite pays 10 coins; the wall
	// post reaches FB.Feed; "load from cloud" with no save of mine says so, and then brings back the save made at login.
	[Fact]
	public void SocialViewLogsInFillsTheTabsTradesGiftsAndLoadsTheCloudSave()
	{
		string data = Session.ReturningData();
		string saves = Path.Combine(data, "parse", "Save");
		Directory.CreateDirectory(saves);
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		File.WriteAllText(Path.Combine(data, "social.json"), "{ \"users\": { \"player\": { \"friends\": [\"anna\", \"ben\"], \"giftsSent\": { \"anna\": " + (now - 100) + " } }, "
			+ "\"anna\": { \"firstName\": \"Anna\", \"score\": 300 }, \"ben\": { \"firstName\": \"Ben\", \"score\": 50 }, \"zed\": { \"firstName\": \"Zed\", \"score\": 900 } }, "
			+ "\"gifts\": [ { \"requestId\": \"g1\", \"senderId\": \"anna\", \"receiverId\": \"player\", \"time\": " + now + " } ] }");
		File.WriteAllText(Path.Combine(saves, "anna.json"), "{\"uid\":\"anna\",\"network\":\"Facebook\",\"hero\":\"<HeroProfile><Money>4321</Money><Level>5</Level></HeroProfile>\","
			+ "\"level\":\"<LevelProfile><Levels><Level Id=\\\"1\\\" Star=\\\"3\\\"/><Level Id=\\\"2\\\" Star=\\\"2\\\"/></Levels></LevelProfile>\"}");
		// The inbox row's name comes from the sender's page on the graph host (the data folder's web/ files).
		Directory.CreateDirectory(Path.Combine(data, "web", "graph.facebook.com"));
		File.WriteAllText(Path.Combine(data, "web", "graph.facebook.com", "anna"), "{\"first_name\":\"Anna\",\"last_name\":\"Lee\"}");
		using (Session game = new Session(data))
		{
			game.Do("wait 3");
			game.Do("click ButtonSocial");
			game.Do("wait 0.2");
			string view = game.Do("show UI Root/SocialPanel");
			Assert.Contains("FriendGrid/Friend anna/Detail/Level label \"LV 5\"", view);
			Assert.Contains("FriendGrid/Friend anna/Detail/Money label \"4321\"", view);
			Assert.Contains("FriendGrid/Friend anna/Detail/Star label \"5\"", view);
			Assert.Contains("FriendGrid/Friend ben/Name label \"Ben\"", view);
			Assert.Contains("WorldGrid/Friend zed/Name label \"Zed\"", view);
			Assert.Contains("InboxGrid/Gift anna/ButtonAcceptGift button enabled", view);
			Assert.Contains("InboxGrid/Gift anna/Name label \"Anna\"", view);
			// My own cloud save, written at login, is what the World row for me shows.
			Assert.Contains("WorldGrid/Friend player/Detail/Level label \"LV 1\"", view);
			Assert.Equal(2, Directory.GetFiles(saves).Length);

			game.Do("click ButtonInbox");
			Assert.Contains("label \"Inbox\"", game.Do("show UI Root/SocialPanel/LeftSocialPanel/TabLabel"));
			game.Do("click " + Lists + "InboxView/InboxPanel/InboxGrid/Gift anna/ButtonAcceptGift");
			Assert.Equal(21, game.Get("DataManager.hero.Gem"));
			Assert.DoesNotContain("Gift anna", game.Do("show " + Lists + "InboxView"));
			game.Do("click ButtonNotiOK");

			game.Do("click ButtonFriend");
			game.Do("click " + Lists + "FriendView/FriendPanel/FriendGrid/Friend anna/ButtonSendGift");
			Assert.Contains("Try again later", game.Do("show UI Root/PopupSSController"));
			game.Do("click ButtonNotiOK");
			game.Do("click " + Lists + "FriendView/FriendPanel/FriendGrid/Friend ben/ButtonSendGift");
			Assert.Contains("\"receiverId\": \"ben\"", File.ReadAllText(Path.Combine(data, "social.json")));
			Assert.Contains("Friend ben/Count label \"60:00\"", game.Do("show " + Lists + "FriendView"));
			game.Do("wait 1.1");
			Assert.Contains("Friend ben/Count label \"59:59\"", game.Do("show " + Lists + "FriendView"));
			game.Do("click ButtonNotiOK");

			game.Do("click ButtonInvite");
			Assert.Equal(1010, game.Get("DataManager.hero.Money"));
			game.Do("click ButtonNotiOK");
			game.Do("click ButtonPostOnWall");
			Assert.Single((IList)game.Get("FB.Posts"));

			// With my cloud save gone, the load says there is none and takes the loading panel away.
			string mine = Array.Find(Directory.GetFiles(saves), f => !f.EndsWith("anna.json"));
			File.Move(mine, mine + ".away");
			game.Do("click ButtonLoadMyData");
			Assert.Contains("No saved data", game.Do("show UI Root/PopupSSController"));
			object loading = BattleTests.Comp(game, "PanelLoading", "UnityEngine.Transform");
			object at = loading.GetType().GetProperty("localPosition").GetValue(loading);
			Assert.Equal(10000f, at.GetType().GetField("y").GetValue(at));
			game.Do("click ButtonNotiOK");
			File.Move(mine + ".away", mine);
			game.Do("click ButtonLoadMyData");
			Assert.Contains("level 1, 1000 coins, 20 gems", game.Do("show UI Root/PopupSSController"));
			game.Do("click ButtonDialogYes");
			game.Do("wait 1");
			Assert.StartsWith("scene: Menu Scene", game.Do("show"));
			Assert.Equal(20, game.Get("DataManager.hero.Gem"));
			Assert.Equal(1000, game.Get("DataManager.hero.Money"));
		}
	}
}
