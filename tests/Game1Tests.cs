/*
 * Checks the race in G1. Reaching a goal scores 1000 and hands off to G2 with the ball launched
 * diagonally, and each ship accelerates only on its own input, up to maxSpeed.
 */
using UnityEngine;
using Xunit;

public class Game1Tests : SceneTest
{
	[Fact]
	public void TheFirstPlayerToReachAGoalScoresAndLaunchesTheGame2Ball()
	{
		ToGame1();
		Game1Player player = G1.players[0];
		Until(() => GameBase.currentGame == G2, 200, "0:Right");
		Assert.Equal(1000, Score.instances[0].score);
		Assert.Same(player, G1.winningPlayer);
		Assert.Same(G1.goals[0], G1.winningGoal);
		Assert.Contains("sound: ExplosionLargeOption2WithDebris", Printed);
		Game2Ball ball = G2.ball;
		Assert.True(ball.transform.position.x < G2.players[0].transform.position.x - 2);
		Vector3 v = ball.rigidbody.velocity;
		// Equal-sized components give a magnitude of speed·√2, e.g. about 7.07 for speed 5, and
		// v.y = -v.x makes the launch diagonal.
		Assert.Equal(ball.speed * 1.41421356f, v.magnitude, 3);
		Assert.Equal(-v.x, v.y, 3);
	}

	[Fact]
	public void EachPlayerAcceleratesOnlyWithItsOwnButtonUpToMaxSpeed()
	{
		ToGame1();
		Game1Player player = G1.players[1];
		Frames(10, "1:Right", "1:Up", "1:Down");
		Assert.Equal(Vector3.zero, player.rigidbody.velocity);
		Frames(10, "1:Left");
		// Ten frames of 0.02 s at accel give an x velocity of -accel × 0.2.
		Assert.Equal(-player.accel * 0.2f, player.rigidbody.velocity.x, 3);
		player.accel = 50;
		Frames(10, "1:Left");
		Assert.Equal(player.maxSpeed, player.rigidbody.velocity.magnitude, 3);
		Assert.Same(G1, GameBase.currentGame);
	}
}
