/*
 * Fire on the title adds up across players 0 and 1 and across releases. 25 plus 20 held frames
 * (0.9 s) do not load the game; 6 more pass one second, and AGame loads. The system Video button
 * loads it at once.
 */
using UnityEngine;
using Xunit;

public class TitleTests : SceneTest
{
	[Fact]
	public void FireHeldOverOneSecondInTotalByPlayer0Or1LoadsTheGame()
	{
		Engine.Load("ATitle");
		Frames(25, "0:Fire");
		Frames(10);
		Frames(20, "1:Fire");
		Assert.DoesNotContain("level: AGame", Printed);
		Frames(6, "1:Fire");
		Assert.Contains("level: AGame", Printed);
	}

	[Fact]
	public void SystemVideoLoadsTheGameAtOnce()
	{
		Engine.Load("ATitle");
		Frames(1);
		Frames(1, "system:Video");
		Assert.Contains("level: AGame", Printed);
	}
}
