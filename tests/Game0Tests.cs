/*
 * Checks that in Game0 a Fire press by player 0 scores 500 and switches the music. It must also
 * deactivate Game0 and start G1 with only player 0's ship and goal active.
 */
using Xunit;

public class Game0Tests : SceneTest
{
	[Fact]
	public void AJoinedPlayersFireWinsAndStartsGame1WithTheJoinedPlayers()
	{
		StartGame();
		Assert.Contains("music: WDWDN_Placid01", Printed);
		Assert.True(Game0.instance.fakePlayer.activeSelf);
		Press("0:Fire");
		Frames(1, "0:Fire");
		Assert.Equal(500, Score.instances[0].score);
		Assert.Contains("sound: UI_Deselect", Printed);
		Assert.Contains("music: WDWDN_Hardcore04", Printed);
		Assert.Same(G1, GameBase.currentGame);
		Assert.False(Game0.instance.gameObject.activeSelf);
		Assert.True(G1.players[0].gameObject.activeSelf);
		Assert.True(G1.goals[0].gameObject.activeSelf);
		Assert.False(G1.players[1].gameObject.activeSelf);
		Assert.False(G1.goals[1].gameObject.activeSelf);
	}
}
