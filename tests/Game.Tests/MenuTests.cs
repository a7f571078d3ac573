using System;
using System.Collections;
using System.IO;
using System.Reflection;
using Xunit;

public class MenuTests
{
	/// <summary>A start with a returning player's profile (past the tutorial), still in the first scene.</summary>
	static Session Returning(string dataPath = null)
	{
		Session game = new Session(dataPath);
		game.Type("DataManager").GetMethod("LoadProfile").Invoke(null, null);
		game.Set("DataManager.hero.PlayTimes", 2);
		Save(game);
		return game;
	}

	static void Save(Session game)
	{
		game.Type("DataManager").GetMethod("SaveProfile").Invoke(null, null);
	}

	static void Pref(Session game, string key, int value)
	{
		game.Type("UnityEngine.PlayerPrefs").GetMethod("SetInt", new[] { typeof(string), typeof(int) }).Invoke(null, new object[] { key, value });
	}

	static object AnimationState(Session game, string clip)
	{
		object anim = game.Type("UnityEngine.Component").GetMethod("GetComponent", Type.EmptyTypes).MakeGenericMethod(game.Type("UnityEngine.Animation")).Invoke(game.Get("MenuController.instance.mainCam"), null);
		return anim.GetType().GetProperty("Item").GetValue(anim, new object[] { clip });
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
			Assert.Equal(1f, AnimationState(game, "basetomap_n").GetType().GetField("speed").GetValue(AnimationState(game, "basetomap_n")));
			Assert.StartsWith("disabled", game.Do("click ButtonMap"));
			Assert.DoesNotContain("Money Label", game.Do("show"));
			game.Do("click ButtonCity");
			string city = game.Do("show UI Root/MoneyAndGem");
			Assert.Contains("Money Label label \"1000\"", city);
			Assert.Contains("Gem Label label \"20\"", city);
			game.Do("click ButtonHero");
			game.Do("click ButtonSocial");
			Assert.Equal("SOCIAL", game.Get("MenuController.instance.lookAt").ToString());
			game.Do("click ButtonBase");
			Assert.Equal("BASE", game.Get("MenuController.instance.lookAt").ToString());
			Assert.Equal(-1f, AnimationState(game, "basttosocial_n").GetType().GetField("speed").GetValue(AnimationState(game, "basttosocial_n")));
			string buttons = game.Do("show UI Root/Main Button Panel");
			Assert.Contains("ButtonBase button disabled", buttons);
			Assert.Contains("ButtonHero button enabled", buttons);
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
			Assert.False(File.Exists(Path.Combine(data, "Data", "heroprofile.xml")));
			game.Do("wait 1");
			Assert.Equal(20, game.Get("DataManager.hero.Gem"));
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
				game.Set("PromotionCodeController.instance.input.value", code);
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
}
