/*
 * Checks that moving the doom track to y = -41 ends the run. ATitle is loaded, every player stops
 * playing with restartCooldown set to 1, and no game is current.
 */
using Xunit;

public class EndTests : SceneTest
{
	[Fact]
	public void TheEndTriggerSendsEveryoneBackToTheTitleWithTheRestartCooldown()
	{
		ToGame3();
		PlayerInfo[] players = (PlayerInfo[])PlayerInfo.instances.Clone();
		players[0].restartCooldown = 5;
		Frames(1);
		Assert.DoesNotContain("level: ATitle", Printed);
		G3.doomTrack.transform.localPosition = new UnityEngine.Vector3(0, -41, 0);
		Frames(1);
		Assert.Contains("level: ATitle", Printed);
		Assert.All(players, p => Assert.False(p.playing));
		Assert.All(players, p => Assert.Equal(1, p.restartCooldown));
		Assert.True(GameBase.currentGame == null);
	}
}
