/*
 * Checks ShmupDoomTrack's showPaths and hidePaths switches while Application.isPlaying is false,
 * then that in play mode the track moves and the paths stay hidden.
 */
using UnityEngine;
using Xunit;

public class EditModeTests : SceneTest
{
	[Fact]
	public void InTheEditorShowAndHidePathsSwitchEveryPathBelowTheTrack()
	{
		ShmupDoomTrack track = new GameObject("Track").AddComponent<ShmupDoomTrack>();
		var spawner = new GameObject("Spawner");
		spawner.transform.parent = track.transform;
		var sine = new GameObject("Sine");
		var square = new GameObject("Square");
		sine.transform.parent = square.transform.parent = spawner.transform;
		// The paths start inactive so that the showPaths switch has something to turn on.
		sine.SetActive(false);
		square.SetActive(false);
		sine.AddComponent<ShmupSinWave>();
		square.AddComponent<ShmupSquareWave>();
		ShmupRotator rotator = spawner.AddComponent<ShmupRotator>();
		rotator.rotateHow = new Vector3(0, 0, 90);
		Application.isPlaying = false;

		track.showPaths = true;
		Frames(1);
		Assert.False(track.showPaths);
		Assert.True(sine.activeSelf && square.activeSelf);
		track.hidePaths = true;
		Frames(1);
		Assert.False(sine.activeSelf || square.activeSelf);
		// Hiding the paths also puts the rotator's object back to identity rotation.
		Assert.Equal(Quaternion.identity, spawner.transform.localRotation);

		Application.isPlaying = true;
		track.go = true;
		track.showPaths = true;
		Frames(50);
		Assert.False(sine.activeSelf);
		// 50 frames of 0.02 s make one second, so a y equal to speed matches a track moving speed
		// units per second.
		Assert.Equal(track.speed, track.transform.localPosition.y, 3);
	}
}
