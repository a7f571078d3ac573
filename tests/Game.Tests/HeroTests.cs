using System.Collections;
using Xunit;
using Xunit.Abstractions;

public class HeroTests
{
	readonly ITestOutputHelper output;
	public HeroTests(ITestOutputHelper output) { this.output = output; }

	[Fact]
	public void Explore()
	{
		using (Session game = new Session())
		{
			output.WriteLine("M " + game.Get("DataManager.hero.Money") + " G " + game.Get("DataManager.hero.Gem") + " SP " + game.Get("DataManager.hero.SpellPoint") + " AS " + game.Get("DataManager.hero.ActiveSpell") + " " + string.Join(",", (System.Collections.Generic.List<string>)game.Get("DataManager.hero.SpellsList")));
			game.Set("DataManager.hero.PlayTimes", 2);
			game.Type("DataManager").GetMethod("SaveProfile").Invoke(null, null);
			foreach (string c in System.IO.File.ReadAllLines("/tmp/herotry/cmds.txt"))
				output.WriteLine("> " + c + "\n" + game.Do(c));
		}
	}
}
