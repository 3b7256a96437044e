/*
 * Drives the angry ball stage reached through ToGame3. The tests follow the ball's state from
 * Clearing to Seeking, the kill of the ship it touches, the walls sliding outward and bullets
 * pushing the ball, reading results from positions, activity, lives and the Printed log.
 */
using UnityEngine;
using Xunit;

public class AngryBallTests : SceneTest
{
	[Fact]
	public void TheBallClearsHuntsAndKillsTheLastHitterThenLeavesTheScreenForTheSeekers()
	{
		ToGame3();
		Game3AngryBall ball = G3.angryBall;
		Game3Player ship = G3.players[0];
		Assert.Equal(Game3AngryBall.States.Clearing, ball.state);
		Until(() => ball.state == Game3AngryBall.States.Seeking, 200);
		Assert.True(Vector3.Distance(ball.transform.position, ship.transform.position) > ball.clearDistance - 0.5f);
		Until(() => !ship.gameObject.activeSelf, 400);
		// Game2Tests asserts 3 lives on entering this stage, so one kill leaves 2.
		Assert.Equal(2, PlayerInfo.instances[0].lives);
		Assert.True(G3.walls[0].gameObject.activeSelf);
		Until(() => !ball.gameObject.activeSelf, 400);
		Assert.Contains("sound: Explosion01", Printed);
		Frames(1);
		Assert.Equal(Game3.Stages.Seekers, G3.stage);
	}

	[Fact]
	public void WallsSlideAwayFromTheCentreOverOneSecond()
	{
		ToGame3();
		Frames(60);
		Vector3 start = G3.wallPositions[2];
		// Wall 2 starts at (0, 7, 0), so it must end at (0, 7 + d, 0), where d is
		// wallClearDistances[2].
		Assert.Equal(new Vector3(0, 7, 0), start);
		Assert.Equal(start + start.normalized * G3.wallClearDistances[2], G3.walls[2].transform.position);
	}

	[Fact]
	public void OnlyASeekingBallKillsAShipItTouches()
	{
		ToGame3();
		Game3AngryBall ball = G3.angryBall;
		Game3Player ship = G3.players[0];
		// A clearDistance of 100 is meant to keep the ball from reaching Seeking on its own during
		// the first ten frames.
		ball.clearDistance = 100;
		ball.transform.position = ship.transform.position + Vector3.left * 1.2f;
		ball.rigidbody.velocity = Vector3.right * 5;
		Frames(10);
		Assert.True(ship.gameObject.activeSelf);

		ball.state = Game3AngryBall.States.Seeking;
		// The same placement and velocity are repeated, so that only the state differs between the
		// two halves.
		ball.transform.position = ship.transform.position + Vector3.left * 1.2f;
		ball.rigidbody.velocity = Vector3.right * 5;
		Frames(10);
		Assert.False(ship.gameObject.activeSelf);
		Assert.False(PlayerInfo.instances[0].playing);
	}

	[Fact]
	public void BulletsPushTheBall()
	{
		ToGame3();
		Game3AngryBall ball = G3.angryBall;
		ball.transform.position = new Vector3(0, 5, 0);
		ball.rigidbody.velocity = Vector3.zero;
		G3.players[0].bulletManager.CreateBullet(G3.players[0].gameObject, new Vector3(5, 5, 0), Quaternion.Euler(0, 0, 90), Vector3.zero);
		Until(() => ball.rigidbody.velocity.x < -10, 20);
		Assert.Contains("sound: Impact_Bang01", Printed);
	}
}
