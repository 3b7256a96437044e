/*
 * Checks the second controller's debug inputs. Right and Left set Time.timeScale to 2 and 1, and
 * each Up press completes the current game, moving currentGame through G1, G2 and G3 until the
 * angry ball is gone and the Seekers stage follows.
 */
using UnityEngine;
using Xunit;

public class Controller2Tests : SceneTest
{
	[Fact]
	public void RightAndLeftSetTheTimeScaleAndUpCompletesGame0()
	{
		StartGame();
		Press("2:Right");
		Assert.Equal(2, Time.timeScale);
		Press("2:Left");
		Assert.Equal(1, Time.timeScale);
		Press("2:Up");
		Assert.Same(G1, GameBase.currentGame);
		Assert.True(PlayerInfo.instances[0].playing);
		Assert.True(G1.players[0].gameObject.activeSelf);
	}

	[Fact]
	public void UpCompletesGame1AndGame2ForPlayer0AndEndsTheAngryBallInGame3()
	{
		StartGame();
		Press("2:Up");
		Press("2:Up");
		Assert.Same(G2, GameBase.currentGame);
		Assert.Same(G1.players[0], G1.winningPlayer);
		Assert.Same(G1.goals[0], G1.winningGoal);
		Press("2:Up");
		Assert.Same(G3, GameBase.currentGame);
		Assert.Same(G3.players[0].transform, G3.angryBall.seekThis);
		Press("2:Up");
		Assert.False(G3.angryBall.gameObject.activeSelf);
		Frames(1);
		Assert.Equal(Game3.Stages.Seekers, G3.stage);
	}
}
