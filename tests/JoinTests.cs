/*
 * Drives joining in AGame with Fire input. A first join activates that player, hides fakePlayer,
 * plays a sound, shakes the camera and moves to that player's camera. A second join moves to a
 * shared camera.
 */
using UnityEngine;
using Xunit;

public class JoinTests : SceneTest
{
	[Fact]
	public void FireJoinsTheCurrentGameAndASecondJoinMovesToTheSharedCamera()
	{
		StartGame();
		Game0 g0 = Game0.instance;
		Frames(1, "0:Fire");
		Assert.True(PlayerInfo.instances[0].playing);
		Assert.True(g0.players[0].gameObject.activeSelf);
		Assert.False(g0.fakePlayer.activeSelf);
		Assert.Same(g0.myCameras[0], TransitionCamera.instance.to);
		Assert.Contains("sound: UI_Select", Printed);
		Assert.True(CameraShake.time > 0);

		Press("1:Fire");
		Assert.True(g0.players[1].gameObject.activeSelf);
		Assert.Same(g0.myCameras[2], TransitionCamera.instance.to);
		Assert.Equal(GameBase.PlayerStates.MultiplePlayersJoined, GameBase.playerState);
	}

	[Fact]
	public void NobodyJoinsInTheFirstSecondAndIds2And3NeverJoin()
	{
		Engine.Load("AGame");
		// 45 frames plus this one make 46, still inside the first second at 0.02 s a frame, so
		// this Fire is ignored.
		Frames(45);
		Frames(1, "0:Fire");
		Assert.False(PlayerInfo.instances[0].playing);
		// By frame 56 the block has ended, so only the player id keeps players 2 and 3 out.
		Frames(10);
		Frames(1, "2:Fire", "3:Fire");
		Assert.False(PlayerInfo.instances[2].playing);
		Assert.False(PlayerInfo.instances[3].playing);
		Assert.False(Game0.instance.players[2].gameObject.activeSelf);
	}
}
