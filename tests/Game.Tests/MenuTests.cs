using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

public class MenuTests
{
	/// <summary>A start with a returning player's profile (past the tutorial), still in the first scene.</summary>
	static Session Returning(string dataPath = null)
	{
		Session game = dataPath == null ? Session.Returning() : new Session(dataPath);
		game.Call("DataManager", "LoadProfile");
		return game;
	}

	static void Save(Session game)
	{
		game.Call("DataManager", "SaveProfile");
	}

	static void Pref(Session game, string key, int value)
	{
		game.Call("UnityEngine.PlayerPrefs", "SetInt", key, value);
	}

	/// <summary>The Animation on a component's object, such as the main camera's.</summary>
	static object Anim(Session game, object component)
	{
		return game.Type("UnityEngine.Component").GetMethod("GetComponent", Type.EmptyTypes).MakeGenericMethod(game.Type("UnityEngine.Animation")).Invoke(component, null);
	}

	/// <summary>The playing speed last set on one of the main camera's clips (1 forward, -1 backward).</summary>
	static float ClipSpeed(Session game, string clip)
	{
		object anim = Anim(game, game.Get("MenuController.instance.mainCam"));
		object state = anim.GetType().GetProperty("Item").GetValue(anim, new object[] { clip });
		return (float)state.GetType().GetField("speed").GetValue(state);
	}

	static string Text(Session game, string key, string lang)
	{
		object text = ((IDictionary)game.Get("TextManager.allText"))[key];
		return (string)text.GetType().GetField(lang).GetValue(text);
	}

	// Job 1: the five views switch with their buttons (the camera plays the clip between them and the
	// current view's button is disabled); the City view shows money and gems from the profile.
	[Fact]
	public void ViewsSwitchWithTheirButtonsAndCityShowsMoneyAndGems()
	{
		using (Session game = Returning())
		{
			game.Do("wait 3");
			Assert.Contains("ButtonBase button disabled", game.Do("show UI Root/Main Button Panel"));
			Assert.Equal("ok", game.Do("click ButtonMap"));
			Assert.Equal("MAP", game.Get("MenuController.instance.lookAt").ToString());
			Assert.Equal(1f, ClipSpeed(game, "basetomap_n"));
			Assert.StartsWith("disabled", game.Do("click ButtonMap"));
			Assert.DoesNotContain("Money Label", game.Do("show"));
			game.Do("click ButtonCity");
			string city = game.Do("show UI Root/MoneyAndGem");
			Assert.Contains("Money Label label \"1000\"", city);
			Assert.Contains("Gem Label label \"20\"", city);
			game.Do("click ButtonHero");
			Assert.Equal("HERO", game.Get("MenuController.instance.lookAt").ToString());
			game.Do("click ButtonSocial");
			Assert.Equal("SOCIAL", game.Get("MenuController.instance.lookAt").ToString());
			game.Do("click ButtonBase");
			Assert.Equal("BASE", game.Get("MenuController.instance.lookAt").ToString());
			Assert.Equal(-1f, ClipSpeed(game, "basttosocial_n"));
			string buttons = game.Do("show UI Root/Main Button Panel");
			Assert.Contains("ButtonBase button disabled", buttons);
			Assert.Contains("ButtonHero button enabled", buttons);
		}
	}

	// Job 1: a view button pressed while the camera still plays another clip fades through the base:
	// the buttons and the money display follow the view reached, and the allies come back in from Hero.
	[Fact]
	public void AViewChangeDuringAnotherCameraMoveGoesThroughTheBase()
	{
		using (Session game = Returning())
		{
			game.Do("wait 3");
			// The host's clips end at once, so a clip is set playing just before the click, as if the camera still flew.
			object camera = Anim(game, game.Get("MenuController.instance.mainCam"));
			Action<string> stillPlaying = clip => camera.GetType().GetMethod("Play", new[] { typeof(string) }).Invoke(camera, new object[] { clip });
			game.Do("click ButtonCity");
			stillPlaying("citytomap_n");
			game.Do("click ButtonBase");
			game.Do("wait 1");
			Assert.Equal("BASE", game.Get("MenuController.instance.lookAt").ToString());
			string buttons = game.Do("show UI Root/Main Button Panel");
			Assert.Contains("ButtonBase button disabled", buttons);
			Assert.Contains("ButtonCity button enabled", buttons);
			Assert.DoesNotContain("Money Label", game.Do("show"));

			game.Do("click ButtonHero");
			stillPlaying("herotobase_n");
			game.Do("click ButtonMap");
			game.Do("wait 1");
			Assert.Equal("MAP", game.Get("MenuController.instance.lookAt").ToString());
			// The allies' move-in clip has been played (the group only has a state for a clip asked for).
			object allies = Anim(game, game.Get("MenuController.instance.alliesGroup.transform"));
			Assert.NotNull(allies.GetType().GetMethod("GetClip").Invoke(allies, new object[] { "Allies - Move In" }));
		}
	}

	// Job 3: options. EN/TH switches the labels; sound off is kept across a restart; credits open and help
	// toggles; reset profile and quit act only after their confirm dialogs.
	[Fact]
	public void OptionsSwitchLanguageKeepSoundAndConfirmResetAndQuit()
	{
		string data;
		using (Session game = Returning())
		{
			data = game.DataPath;
			game.Do("wait 3");
			game.Do("click ButtonOption");
			game.Do("click ButtonLanguage");
			game.Do("wait 0.1");
			Assert.Contains("ButtonBase/Label label \"" + Text(game, "Base", "TH") + "\"", game.Do("show UI Root/Main Button Panel"));
			Assert.Contains("ButtonSound/Label label \"" + Text(game, "Sound", "TH") + "\"", game.Do("show UI Root/Option Menu Panel"));
			game.Do("click ButtonLanguage");
			game.Do("wait 0.1");
			Assert.Contains("ButtonBase/Label label \"Base\"", game.Do("show UI Root/Main Button Panel"));
			game.Do("click ButtonSound");
			Assert.Equal(0f, game.Get("UnityEngine.AudioListener.volume"));
			game.Do("click ButtonCredit");
			Assert.True((bool)game.Get("OptionController.instance.startCredit"));
			game.Do("click ButtonCloseCredit");
			game.Do("click ButtonHelp");
			Assert.False((bool)game.Get("OptionController.activeHelp"));
			Assert.Contains("ButtonHelp/Background sprite helpBTAc", game.Do("show UI Root/Option Menu Panel"));
			// Reset: refused, then accepted (the profile's gems go back to the template's).
			game.Set("DataManager.hero.Gem", 77);
			Save(game);
			game.Do("click ButtonResetProfile");
			Assert.Contains("PopupSS Label label \"" + Text(game, "DialogResetProfile", "EN") + "\"", game.Do("show UI Root/PopupSSController"));
			game.Do("click ButtonDialogNo");
			Assert.True(File.Exists(Path.Combine(data, "Data", "heroprofile.xml")));
			game.Do("click ButtonResetProfile");
			game.Do("click ButtonDialogYes");
			// The menu reloads with a new player's profile, who is sent to the tutorial.
			Assert.Equal(20, game.Get("DataManager.hero.Gem"));
			Assert.Equal(1, game.Get("DataManager.hero.PlayTimes"));
		}
		using (Session game = Returning(data))
		{
			game.Do("wait 3");
			Assert.Equal(0f, game.Get("UnityEngine.AudioListener.volume"));
			Assert.Contains("ButtonSound/Background sprite audio_off", game.Do("show UI Root/Option Menu Panel"));
			game.Do("click ButtonOption");
			game.Do("click ButtonQuit");
			game.Do("click ButtonDialogNo");
			Assert.False((bool)game.Get("UnityEngine.Engine.QuitRequested"));
			game.Do("click ButtonQuit");
			game.Do("click ButtonDialogYes");
			Assert.True((bool)game.Get("UnityEngine.Engine.QuitRequested"));
		}
	}

	// Job 4: a known unused code adds its gems once; the same code again, or an unknown one, shows the
	// no-code message and adds nothing.
	[Fact]
	public void PromotionCodeGivesItsGemsOnce()
	{
		using (Session game = Returning())
		{
			game.Do("wait 3");
			game.Do("click ButtonOption");
			game.Do("click ButtonPromotionCode");
			game.Do("wait 0.6");
			Assert.StartsWith("disabled", game.Do("click ButtonSubmitCode"));
			Func<string, string> submit = code =>
			{
				game.Do("click Promotion Code Input");
				game.Do("type " + code);
				game.Do("click ButtonSubmitCode");
				string popup = game.Do("show UI Root/PopupSSController");
				game.Do("click ButtonOK");
				return popup;
			};
			Assert.Contains(Text(game, "gotPromoCode", "EN").Replace("[num]", "100"), submit("WELCOME100"));
			Assert.Equal(120, game.Get("DataManager.hero.Gem"));
			Assert.Contains(Text(game, "NoPromoCode", "EN"), submit("WELCOME100"));
			Assert.Contains(Text(game, "NoPromoCode", "EN"), submit("NOSUCHCODE"));
			Assert.Equal(120, game.Get("DataManager.hero.Gem"));
			Assert.Equal("WELCOME100", ((IList)game.Get("DataManager.player.promos"))[0]);
		}
	}

	// Job 11: a mission's progress shows in its row; a claim gives exp with level-ups and spell points,
	// the next level's claim exp and gems; the first claim offers a share, which pays 100 money.
	[Fact]
	public void AchievementClaimsGiveExpLevelsAndGemsAndOfferAShare()
	{
		using (Session game = Returning())
		{
			// Five buildings upgraded: the "construct" mission's first two levels (targets 1 and 5) are reached.
			((IList)game.Get("DataManager.player.achievements")).Add(Activator.CreateInstance(game.Type("AchievementObject"), "construct", 5, 0));
			Save(game);
			game.Do("wait 3");
			game.Do("click ButtonAchievement");
			Assert.Equal("ok", game.Do("click ClaimButton"));
			Assert.Equal(2, game.Get("DataManager.hero.Level"));
			Assert.Equal(50, game.Get("DataManager.hero.Exp"));
			Assert.Equal(2, game.Get("DataManager.hero.SpellPoint"));
			Assert.Contains(Text(game, "AchievementAskShare", "EN"), game.Do("show UI Root/PopupSSController"));
			game.Do("click ButtonYes");
			Assert.Equal(1100, game.Get("DataManager.hero.Money"));
			Assert.Contains(Text(game, "AchievementAcceptShare", "EN"), game.Do("show UI Root/PopupSSController"));
			// The second level (targets 1 then 5) is claimable and shows its own span, 4 of 4.
			Assert.Matches("Builder ll\"[^$]*Target label \"4/4\"", game.Do("show UI Root/Achievement Popup"));
			game.Do("click ClaimButton");
			Assert.Equal(3, game.Get("DataManager.hero.Level"));
			Assert.Equal(100, game.Get("DataManager.hero.Exp"));
			Assert.Equal(25, game.Get("DataManager.hero.Gem"));
			Assert.DoesNotContain("YN Group", game.Do("show UI Root/PopupSSController"));
			Assert.Matches("Builder lll\"[^$]*Target label \"0/10\"", game.Do("show UI Root/Achievement Popup"));
		}
	}

	// Job 12: launches are counted at each menu entry; on the sixth the daily reward popup gives its gems;
	// on later qualifying launches with the reward not yet due, the review prompt, then (once reviewed)
	// the social prompt, whose accept goes to the Social view, then (once connected) the news.
	[Fact]
	public void DailyRewardOnTheQualifyingLaunchOtherwiseReviewThenSocialPrompt()
	{
		string data;
		using (Session game = Returning())
		{
			data = game.DataPath;
			Pref(game, "LaunchCount", 5);
			game.Do("wait 3");
			Assert.Equal(6, game.Call("UnityEngine.PlayerPrefs", "GetInt", "LaunchCount"));
			string popup = game.Do("show UI Root/DailyRewardController");
			Assert.Contains("Daily Amount Label label \"1\"", popup);
			Assert.Contains("Day1/Label label \"[00FF00]Day 1\"", popup);
			game.Do("click ButtonCollectReward");
			Assert.Equal(21, game.Get("DataManager.hero.Gem"));
			Assert.DoesNotContain("Daily Reward Panel", game.Do("show UI Root/DailyRewardController"));
		}
		using (Session game = Returning(data))
		{
			Pref(game, "LaunchCount", 8);
			game.Do("wait 3");
			Assert.DoesNotContain("Daily Reward Panel", game.Do("show UI Root/DailyRewardController"));
			Assert.Contains(Text(game, "AskForReview", "EN"), game.Do("show UI Root/CheerController"));
			game.Do("click ButtonCheerAccept");
			Assert.Single((IList)game.Get("UnityEngine.Engine.OpenedURLs"));
			Assert.Equal(1, game.Call("UnityEngine.PlayerPrefs", "GetInt", "GameReviewed"));
		}
		using (Session game = Returning(data))
		{
			Pref(game, "LaunchCount", 11);
			game.Do("wait 3");
			Assert.Contains(Text(game, "AskForSocial", "EN"), game.Do("show UI Root/CheerController"));
			game.Do("click ButtonCheerAccept");
			Assert.Equal("SOCIAL", game.Get("MenuController.instance.lookAt").ToString());
		}
		// Connected too: the news, answered from the data folder's web/ files, shows in the cheer.
		Directory.CreateDirectory(Path.Combine(data, "web", "news.studio.example", "appnews"));
		File.WriteAllText(Path.Combine(data, "web", "news.studio.example", "appnews", "index"), "{\"code\":0,\"url\":\"http://example.org\",\"message\":\"Big news\"}");
		using (Session game = Returning(data))
		{
			Pref(game, "FacebookConnected", 1);
			Pref(game, "LaunchCount", 14);
			game.Do("wait 3");
			Assert.Contains("Cheer Type1 Label label \"Big news\"", game.Do("show UI Root/CheerController"));
		}
	}

	// Job 17: QualityManager picks the highest qualityconfig level whose processor count and graphics
	// memory this machine meets (GAME_GRAPHICS_MEMORY unset, the stand-in reports 1024 MB, so level 4 and
	// up are out of reach).
	[Fact]
	public void QualityLevelFollowsProcessorCountAndGraphicsMemory()
	{
		using (Session game = new Session())
		{
			game.Do("wait 0.1");
			int expected = Environment.ProcessorCount >= 4 ? 3 : Environment.ProcessorCount >= 2 ? 2 : 1;
			Assert.Equal(expected, game.Call("UnityEngine.QualitySettings", "GetQualityLevel"));
		}
	}

	// Job 18: gems from a code, exp, levels and spell points from a claim and money from its share are
	// saved; the next start finds the same profile, and the integrity record matches the saved hero.
	[Fact]
	public void ProfileIsSavedAndFoundAgainWithItsIntegrityRecord()
	{
		string data, hero;
		using (Session game = Returning())
		{
			data = game.DataPath;
			((IList)game.Get("DataManager.player.achievements")).Add(Activator.CreateInstance(game.Type("AchievementObject"), "construct", 1, 0));
			((IList)game.Get("DataManager.level.levelList")).Add(Activator.CreateInstance(game.Type("LevelStar"), "2", 3));
			game.Set("DataManager.battleField.WaveDelay", 15);
			Save(game);
			game.Do("wait 3");
			game.Do("click ButtonAchievement");
			game.Do("click ClaimButton");
			game.Do("click ButtonYes");
			game.Do("click ButtonCloseAchievement");
			game.Do("click ButtonOption");
			game.Do("click ButtonPromotionCode");
			game.Do("click Promotion Code Input");
			game.Do("type WELCOME100");
			game.Do("click ButtonSubmitCode");
			game.Do("quit");
			hero = (string)game.Type("HeroProfile").GetMethod("GetXML").Invoke(game.Get("DataManager.hero"), null);
		}
		using (Session game = new Session(data))
		{
			game.Do("wait 3");
			Assert.Equal(1100, game.Get("DataManager.hero.Money"));
			Assert.Equal(120, game.Get("DataManager.hero.Gem"));
			Assert.Equal(2, game.Get("DataManager.hero.Level"));
			Assert.Equal(2, game.Get("DataManager.hero.SpellPoint"));
			Assert.Equal(hero, game.Type("HeroProfile").GetMethod("GetXML").Invoke(game.Get("DataManager.hero"), null));
			Assert.Single((IList)game.Get("DataManager.player.promos"));
			object star = ((IList)game.Get("DataManager.level.levelList"))[1];
			Assert.Equal(3, star.GetType().GetField("Star").GetValue(star));
			Assert.Equal(15, game.Get("DataManager.battleField.WaveDelay"));
			using (var md5 = System.Security.Cryptography.MD5.Create())
			{
				string hash = Convert.ToHexString(md5.ComputeHash(File.ReadAllBytes(Path.Combine(data, "Data", "heroprofile.xml")))).ToLowerInvariant();
				Assert.Equal(hash, game.Call("UnityEngine.PlayerPrefs", "GetString", "Integrity"));
			}
		}
	}

	/// <summary>Past the mini tutorial, the boost shop and the story pages of the level just loaded.</summary>
	static void IntoTheFight(Session game)
	{
		game.Do("click Close Mini Tutorial Button");
		game.Do("click Close Boost Button");
		for (int i = 0; i < 20 && (bool)game.Get("GameControl.isPaused"); i++)
		{
			game.Do("tap 0 0");
			game.Do("wait 0.5");
		}
	}

	// Job 16: a paused battle shows the banner (hidden on resume); back in the menu after a battle the
	// video is shown; once RemoveAd is set neither is asked for.
	[Fact]
	public void BannerAndVideoReachTheAdStandInsUntilAdsAreRemoved()
	{
		using (Session game = Returning())
		{
			Pref(game, "LaunchCount", 6);
			IList banner = (IList)game.Get("GoogleMobileAds.Api.BannerView.Calls"), ads = (IList)game.Get("NorriLix.Ad.Calls");
			game.Do("wait 3");
			game.Do("click ButtonMap");
			game.Do("wait 1");
			game.Do("click Stage Flag : 1");
			game.Do("wait 3");
			game.Do("click Stage Flag : 1");
			game.Do("wait 5");
			Assert.Equal("Level 01", game.Get("UnityEngine.Application.loadedLevelName"));
			IntoTheFight(game);
			game.Do("click Pause Button");
			Assert.Equal(new object[] { "LoadAd", "Show" }, new[] { banner[banner.Count - 2], banner[banner.Count - 1] });
			game.Do("click Resume Button");
			Assert.Equal("Hide", banner[banner.Count - 1]);
			Assert.DoesNotContain("Show Video", ads.Cast<string>());
			game.Do("click Pause Button");
			game.Do("click UI Root/Camera/Anchor/Pause Panel/Menu Button");
			game.Do("wait 5");
			Assert.Equal("Menu Scene", game.Get("UnityEngine.Application.loadedLevelName"));
			Assert.Contains("Show Video", ads.Cast<string>());

			Pref(game, "RemoveAd", 1);
			int bannerCalls = banner.Count, adCalls = ads.Count;
			game.Do("scene Level 01");
			game.Do("wait 2");
			IntoTheFight(game);
			game.Do("click Pause Button");
			game.Do("click UI Root/Camera/Anchor/Pause Panel/Menu Button");
			game.Do("wait 5");
			Assert.Equal("Menu Scene", game.Get("UnityEngine.Application.loadedLevelName"));
			Assert.Equal(bannerCalls, banner.Count);
			Assert.Equal(adCalls, ads.Count);
		}
	}
}
