using System.IO;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstSceneWakesTheManagersAndMovesOnToTheMenu()
	{
		using (Session game = new Session())
		{
			Assert.Equal("First Scene", game.Get("UnityEngine.Application.loadedLevelName"));
			Assert.NotNull(game.Get("DataManager.hero"));
			Assert.NotEmpty((System.Collections.IList)game.Get("DataManager.heroConfig.heroList"));
			for (int i = 0; i < 30 && (string)game.Get("UnityEngine.Application.loadedLevelName") != "Menu Scene"; i++)
				game.Do("wait 0.1");
			Assert.StartsWith("scene: Menu Scene", game.Do("show"));
			Assert.True((bool)game.Get("NorriLix.PB.Initialized"));
		}
	}

	// A stage that is not in the build is downloaded: when the hash request fails the update error shows,
	// and on returning to the app the download is tried again (the hash is then kept).
	[Fact]
	public void AStageToDownloadShowsTheUpdateErrorAndIsTriedAgainOnReturn()
	{
		using (Session game = Session.Returning())
		{
			game.Do("wait 3");
			game.Set("ScreenController.currentScene", "Level 99");
			game.Do("scene Loading Scene");
			game.Do("wait 0.1");
			Assert.Contains("Update failed", game.Do("show Loading Label"));
			Directory.CreateDirectory(Path.Combine(game.DataPath, "web", "localhost", "utility"));
			File.WriteAllText(Path.Combine(game.DataPath, "web", "localhost", "utility", "getmd5.php"), "{\"status\":\"succeeded\",\"data\":\"h1\"}");
			game.Call("UnityEngine.Engine", "SendToAll", "OnApplicationPause", false);
			game.Do("wait 0.1");
			Assert.Equal("h1", game.Call("UnityEngine.PlayerPrefs", "GetString", "BundleHash-level99"));
		}
	}
}
