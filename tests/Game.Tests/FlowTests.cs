using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Job 2 (first play: menu tutorial, intro CutScene, Level 01 with the gameplay tutorial) and job 5
/// (world map to battle through the Loading Scene).
/// </summary>
public class FlowTests
{
	static string Label(Session game, string path)
	{
		Match m = Regex.Match(game.Do("show " + path), "label \"([^\"]*)\"");
		return m.Success ? m.Groups[1].Value : null;
	}

	[Fact]
	public void NewPlayerSeesTheCutSceneThenLevelOneTutorialAndIsMarkedAsHavingPlayed()
	{
		using (Session game = new Session())
		{
			// The menu sends a new player (PlayTimes 0) through the Loading Scene to the intro CutScene.
			game.Do("wait 3");
			Assert.Equal("CutScene", game.Get("UnityEngine.Application.loadedLevelName"));
			Assert.Equal(1, game.Get("DataManager.hero.PlayTimes"));
			game.Do("wait 5");
			Assert.Equal("Long ago, a quiet village lived in peace at the edge of the forest.", Label(game, "Conversation Label"));
			game.Do("tap 0 0");
			game.Do("wait 2");
			Assert.Equal("Until one night, fires lit up the hills.", Label(game, "Conversation Label"));
			// Skip closes the movie; its return to the menu becomes Level 01 for this player.
			game.Do("click Skip Button");
			game.Do("wait 3");
			Assert.Equal("Level 01", game.Get("UnityEngine.Application.loadedLevelName"));

			// The gameplay tutorial: its pages advance on a tap, the marker is reached by a tap.
			game.Do("wait 3");
			Assert.StartsWith("The orcs are marching", Label(game, "Conversation Label"));
			game.Do("tap 0 0");
			game.Do("wait 2");
			Assert.StartsWith("Tap the glowing circle", Label(game, "Conversation Label"));
			game.Do("tap Tutorial Move Position");
			game.Do("wait 4");
			Assert.StartsWith("This is your health", Label(game, "Conversation Label"));
			game.Do("tap 0 0");
			game.Do("wait 2");
			game.Do("click Button Unit 1");
			game.Do("wait 2");
			Assert.StartsWith("Your warrior marches out", Label(game, "Conversation Label"));
			// Unpaused for 10 s: the warrior walks into Tutorial_Orc's trigger, which brings two orcs.
			game.Do("tap 0 0");
			game.Do("wait 13");
			Assert.StartsWith("error: no object", game.Do("show Tutorial Orc Generator"));
			Assert.StartsWith("More orcs!", Label(game, "Conversation Label"));
			game.Do("click Button - Spell 1");
			game.Do("tap UnitEnemy - Warrior(Clone)");
			game.Do("wait 5");
			Assert.StartsWith("Well done!", Label(game, "Conversation Label"));
			foreach (string command in new[] { "tap 0 0", "tap 0 0", "wait 3", "tap 0 0", "wait 3", "tap 0 0", "wait 2" })
				game.Do(command);
			Assert.Equal(2, game.Get("DataManager.hero.PlayTimes"));
			Assert.Contains("<PlayTimes>2</PlayTimes>", File.ReadAllText(Path.Combine(game.DataPath, "Data", "heroprofile.xml")));
		}
	}

	/// <summary>Shot 4's rainbow fades in over a second from when it starts, not at once.</summary>
	[Fact]
	public void CutSceneRainbowFadesIn()
	{
		using (Session game = new Session())
		{
			game.Do("wait 3");
			object movie = BattleTests.Comp(game, "CutSceneMovieController", "CutSceneMovieController");
			object stuff = BattleTests.Field(movie, "stuff1");
			for (int i = 0; i < 150 && !(bool)stuff.GetType().GetProperty("activeSelf").GetValue(stuff); i++)
			{
				game.Do("tap 0 0");
				game.Do("wait 0.2");
			}
			object rainbow = BattleTests.Field(movie, "rainbowObj");
			object material = rainbow.GetType().GetMethod("GetComponent", new[] { typeof(Type) }).Invoke(rainbow, new object[] { game.Type("UnityEngine.Renderer") });
			material = material.GetType().GetProperty("material").GetValue(material);
			Func<float> alpha = () =>
			{
				object color = material.GetType().GetMethod("GetColor", new[] { typeof(string) }).Invoke(material, new object[] { "_TintColor" });
				return (float)color.GetType().GetField("a").GetValue(color);
			};
			Assert.InRange(alpha(), 0f, 0.5f);
			game.Do("wait 1.5");
			Assert.Equal(1f, alpha());
		}
	}

	[Fact]
	public void MapFlagsShowSavedStarsAndATappedStageLoadsThroughTheLoadingScene()
	{
		// A returning player's saved profile, with 3 stars on stage 1.
		using (Session game = Session.Returning(level: level => level.Replace("Star=\"0\"", "Star=\"3\"")))
		{
			game.Do("wait 3");
			game.Do("click ButtonMap");
			game.Do("wait 1");
			string map = game.Do("show Map View");
			Assert.Contains("Stage Flag : 1/Flag sprite blueflags", map);
			Assert.Contains("Stage Flag : 1/Star 3 sprite Star\n", map);
			Assert.Contains("Stage Flag : 2/Flag sprite redflags", map);
			Assert.Contains("Stage Flag : 3/Flag sprite grayflags", map);
			Assert.Contains("Stage Flag : 4/Need Star/Label label \"3/4\"", map);
			// The avatar starts on the last open stage (2, waypoint 1); a tap on flag 1 walks it back.
			Assert.Equal(1, game.Get("MapController.instance.wizardControl.currentPoint"));
			game.Do("click Stage Flag : 1");
			game.Do("wait 3");
			Assert.Equal(0, game.Get("MapController.instance.wizardControl.currentPoint"));
			Assert.Equal((float)game.Get("MapController.instance.currentStage.transform.position.x"), (float)game.Get("MapController.instance.wizardControl.transform.position.x"), 2);
			Assert.Equal((float)game.Get("MapController.instance.currentStage.transform.position.y"), (float)game.Get("MapController.instance.wizardControl.transform.position.y"), 2);

			// A second tap casts, fades and loads the stage through the Loading Scene's slider.
			game.Do("click Stage Flag : 1");
			game.Do("wait 3.5");
			Assert.Equal("Loading Scene", game.Get("UnityEngine.Application.loadedLevelName"));
			List<float> slider = new List<float>();
			for (int i = 0; i < 20 && (string)game.Get("UnityEngine.Application.loadedLevelName") == "Loading Scene"; i++)
			{
				slider.Add(float.Parse(Regex.Match(game.Do("show Slider"), "slider ([0-9.]+)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture));
				game.Do("wait 0.02");
			}
			Assert.Equal(0f, slider[0]);
			Assert.Equal(1f, slider[slider.Count - 1]);
			Assert.Equal("Level 01", game.Get("UnityEngine.Application.loadedLevelName"));
			Assert.Equal(1, game.Get("LevelSetup.levelIndexToSet"));
		}
	}
}
