/*
 * Checks the G2 paddle game. Hits score and speed up the ball, and they change ball and paddle
 * meshes until the last one starts G3. Walls bounce the ball at constant speed, kill boxes remove
 * a player, and a killed player rejoins after the cooldown. The Hit helper places the ball and
 * waits up to 30 frames for that paddle's score to change, so each call stands for one registered
 * hit.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class Game2Tests : SceneTest
{
	/// <summary>Sends the ball at the paddle from two units away and waits for the hit.</summary>
	static void Hit(Game2Player paddle)
	{
		Game2Ball ball = G2.ball;
		int score = Score.instances[paddle.rewiredPlayerID].score;
		// Player 0's paddle is approached moving right and any other paddle moving left.
		Vector3 toPaddle = paddle.rewiredPlayerID == 0 ? Vector3.right : Vector3.left;
		ball.transform.position = paddle.transform.position - toPaddle * 2;
		ball.rigidbody.velocity = toPaddle * ball.speed;
		Until(() => Score.instances[paddle.rewiredPlayerID].score != score, 30);
	}

	[Fact]
	public void PaddleHitsScoreSpeedUpAndEvolveUntilTheFinalBallMeshStartsGame3()
	{
		ToGame2();
		Game2Ball ball = G2.ball;
		Game2Player paddle = G2.players[0];
		Frames(5, "0:Up");
		Assert.True(paddle.rigidbody.velocity.y > 0);
		int score = Score.instances[0].score;
		// Lives drop to 1 here so that the later check for 3 shows the new stage sets them.
		PlayerInfo.instances[0].lives = 1;

		Hit(paddle);
		Assert.Equal(score + 500, Score.instances[0].score);
		// One hit adds 500, raises the ball's speed to 9 and sends it back to the left.
		Assert.Equal(9, ball.speed);
		Assert.True(ball.rigidbody.velocity.x < 0);
		Hit(paddle);
		// After two hits both the ball and the paddle are on mesh 1, with the shared meshes
		// swapped in.
		Assert.Equal(1, ball.currentMesh);
		Assert.Same(ball.meshes[1], ball.GetComponent<MeshFilter>().sharedMesh);
		Assert.Same(paddle.meshes[1], paddle.myMesh.sharedMesh);
		Assert.Contains("sound: Evolve01", Printed);
		Hit(paddle);
		Vector3 paddlePosition = paddle.transform.position;
		// The fourth hit ends G2, and the paddle's and ball's positions carry over into G3.
		Hit(paddle);

		Assert.Same(G3, GameBase.currentGame);
		Assert.Equal(3, PlayerInfo.instances[0].lives);
		Assert.Equal(paddle.transform.position, G3.players[0].transform.position);
		Assert.Equal(ball.transform.position, G3.angryBall.transform.position);
		Assert.Same(G3.players[0].transform, G3.angryBall.seekThis);
	}

	[Fact]
	public void TheBallWaitsOnItsSecondToLastMeshUntilTheHitterIsOnTheirs()
	{
		ToGame2();
		Game2Ball ball = G2.ball;
		Hit(G2.players[0]);
		Hit(G2.players[0]);
		Hit(G2.players[1]);
		Hit(G2.players[1]);
		// Four hits leave the ball on mesh 1 with currentHits one below hitsPerChange, because it
		// did not advance while the hitter lagged.
		Assert.Equal(1, ball.currentMesh);
		Assert.Equal(ball.hitsPerChange - 1, ball.currentHits);
		Assert.Equal(1, G2.players[1].currentMesh);
		Hit(G2.players[1]);
		Assert.Same(G3, GameBase.currentGame);
	}

	[Fact]
	public void WallsBounceTheBallAtItsSpeed()
	{
		ToGame2();
		Game2Ball ball = G2.ball;
		ball.transform.position = new Vector3(0, 4, 0);
		ball.rigidbody.velocity = new Vector3(3, 6, 0);
		Until(() => ball.rigidbody.velocity.y < 0, 40);
		// After the bounce the speed still equals ball.speed and x keeps its sign, so only y is
		// reversed.
		Assert.Equal(ball.speed, ball.rigidbody.velocity.magnitude, 3);
		Assert.True(ball.rigidbody.velocity.x > 0);
		Assert.Contains("sound: Bounce01", Printed);
	}

	[Fact]
	public void AKillBoxExplodesThePlayerTakesALifeOrTheScoreAndRespawnsTheBall()
	{
		ToGame2();
		Game2Ball ball = G2.ball;
		Score.instances[1].score = 700;
		// The ball starts at x = -11 moving left at 8, and the asserts tie the kill box it reaches
		// within two frames to player 1.
		ball.transform.position = new Vector3(-11, 5, 0);
		ball.rigidbody.velocity = Vector3.left * 8;
		Frames(2);
		Assert.False(G2.players[1].gameObject.activeSelf);
		Assert.True(G2.walls[1].gameObject.activeSelf);
		Assert.False(PlayerInfo.instances[1].playing);
		Assert.Equal(2, PlayerInfo.instances[1].lives);
		Assert.Equal(700, Score.instances[1].score);
		Assert.Single(Objects("Explosion(Clone)"));
		Assert.Contains("sound: Window_collapse", Printed);
		// The respawned ball restarts at half maxVelocity. It heads down-right, with both
		// normalized components beyond 0.7 in size, and sits near -ballRespawnOffset in x.
		Assert.Equal(ball.maxVelocity * 0.5f, ball.speed);
		Vector3 v = ball.rigidbody.velocity.normalized;
		Assert.True(v.x > 0.7f && v.y < -0.7f);
		Assert.True(ball.transform.position.x < -ball.ballRespawnOffset + 0.5f);

		// With no lives left, a kill takes the score instead: lives stay 0 and the score of 700
		// falls to 0.
		PlayerInfo.instances[1].lives = 0;
		G2.KillPlayer(1);
		Assert.Equal(0, PlayerInfo.instances[1].lives);
		Assert.Equal(0, Score.instances[1].score);
	}

	[Fact]
	public void AKilledPlayerRejoinsWithFireOnlyAfterTheRestartCooldown()
	{
		ToGame2();
		G2.KillPlayer(1);
		// Frames of 20 and then 30 bracket the restart cooldown: Fire after 20 frames is ignored,
		// and after 50 it rejoins.
		Frames(20);
		Press("1:Fire");
		Assert.False(PlayerInfo.instances[1].playing);
		Frames(30);
		Press("1:Fire");
		Assert.True(PlayerInfo.instances[1].playing);
		Assert.True(G2.players[1].gameObject.activeSelf);
		Assert.False(G2.walls[1].gameObject.activeSelf);
	}

	[Fact]
	public void FireNudgesTheBallAwayFromThePaddle()
	{
		ToGame2();
		Game2Ball ball = G2.ball;
		ball.transform.position = new Vector3(0, 0, 0);
		ball.rigidbody.velocity = Vector3.zero;
		Frames(1, "1:Fire");
		// The ball's x velocity matches the x of the unit vector from paddle to ball, so Fire
		// pushes it away from paddle 1.
		Vector3 away = (ball.transform.position - G2.players[1].transform.position).normalized;
		Assert.Equal(away.x, ball.rigidbody.velocity.x, 2);
	}
}
