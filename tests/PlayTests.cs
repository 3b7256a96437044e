/*
 * Replays the recorded input in play.txt through Program.Main, then checks that the printed level,
 * music and sound lines appear in the listed order, ending back at the title with no game.
 */
using System;
using System.IO;
using Xunit;

public class PlayTests : SceneTest
{
	[Fact]
	public void TheSampleInputPlaysTheWholeChainBackToTheTitle()
	{
		TextReader input = Console.In;
		Console.SetIn(new StreamReader(Path.Combine(AppContext.BaseDirectory, "play.txt")));
		try { Program.Main(); }
		finally { Console.SetIn(input); }
		string[] expected =
		{
			"level: ATitle", "level: AGame", "music: WDWDN_Placid01", "sound: UI_Select",
			"music: WDWDN_Hardcore04", "sound: UI_Deselect", "sound: ExplosionLargeOption2WithDebris", "sound: Window_collapse", "sound: Evolve01",
			"sound: Explosion01", "sound: AttackGUNonly", "sound: Impact_Bang01", "level: ATitle", "game: none",
		};
		int at = 0;
		foreach (string line in expected)
		{
			// Each search starts at the previous match, so a line printed only before its
			// predecessor fails. Bounce01 is checked for presence only, anywhere in the output.
			at = Printed.IndexOf(line, at, StringComparison.Ordinal);
			Assert.True(at >= 0, line + " missing or out of order");
		}
		Assert.Contains("sound: Bounce01", Printed);
	}
}
