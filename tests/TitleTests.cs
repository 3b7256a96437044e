using UnityEngine;
using Xunit;

public class TitleTests : SceneTest
{
	[Fact]
	public void FireHeldOverOneSecondInTotalLoadsTheGame()
	{
		Engine.Load("ATitle");
		Frames(30, "0:Fire");
		Frames(10);
		Frames(20, "1:Fire");
		Assert.DoesNotContain("level: AGame", Printed);
		Frames(2, "1:Fire");
		Assert.Contains("level: AGame", Printed);
	}
}
