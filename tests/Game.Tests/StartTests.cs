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
}
