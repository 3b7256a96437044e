/*
 * Covers SeekerCommand in two ways. It runs inside Game3, where seekers go only after the two
 * ships and the stage then pivots into the vertical scroll. It also runs standalone with a
 * hand-built command, where an inactive target launches nothing and parks the command, while an
 * active target receives every burst.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SeekerTests : SceneTest
{
	[Fact]
	public void BurstsSeekActiveShipsAndWhenAllAreDoneTheShipsPivotIntoTheScroll()
	{
		ToGame3();
		Game3Player ship = G3.players[0];
		// Before the scroll, ship 0's muzzle points left and ship 1's points right.
		Assert.Equal(-1, ship.muzzle.up.x, 3);
		Assert.Equal(1, G3.players[1].muzzle.up.x, 3);
		Park(ship);
		Transform[] ships = { ship.transform, G3.players[1].transform };
		Press("2:Up");
		SeekerCommand command = G3.seekerCommands[0];
		var launched = new HashSet<GameObject>();
		// Seekers already destroyed show as null and are skipped. Every seeker seen is recorded,
		// so the count below covers all launches even after early ones are gone.
		Until(() =>
		{
			foreach (GameObject seeker in command.spawns)
			{
				if (seeker == null) continue;
				launched.Add(seeker);
				Assert.Contains(seeker.GetComponent<Game3AngryBall>().seekThis, ships);
			}
			return G3.stage == Game3.Stages.Transition;
		}, 1000);
		// Every launch released a full burst: launches times burstSize distinct seekers.
		Assert.Equal(command.launches * command.burstSize, launched.Count);
		Assert.Equal(SeekerCommand.States.OutOfSeekers, command.state);
		Assert.True(ship.gameObject.activeSelf);
		Assert.True(G3.starfield.gameObject.activeSelf);
		Assert.True(G3.battleBG.activeSelf);
		Assert.True(RenderSettings.fog);
		// The transition turns both ships so that their muzzles face up once the scroll starts.
		Until(() => G3.stage == Game3.Stages.VerticalScroll, 60);
		Assert.Equal(1, ship.muzzle.up.y, 3);
		Assert.Equal(1, G3.players[1].muzzle.up.y, 3);
		Frames(1);
		Assert.True(G3.doomTrack.go);
	}

	static SeekerCommand Command(GameObject target)
	{
		// The camera is tagged MainCamera so that it is the scene's main camera.
		GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 0, -20);
		GameObject template = new GameObject("Seeker");
		template.SetActive(false);
		template.AddComponent<Rigidbody>();
		SeekerCommand command = new GameObject("Command").AddComponent<SeekerCommand>();
		command.prefab = template.AddComponent<Game3AngryBall>();
		command.prefab.exactly = Game3AngryBall.OnKillDoWhat.Destroy;
		command.prefab.maxVelocity = 1;
		command.targets = new[] { target };
		command.enterDirection = command.exitDirection = Vector3.right;
		// Two launches of two give four seekers. At 0.02 s a frame the intervals are 5 and 10
		// frames.
		command.launches = 2;
		command.burstSize = 2;
		command.burstInterval = 0.1f;
		command.launchInterval = 0.2f;
		command.go = true;
		return command;
	}

	[Fact]
	public void WithoutAnActiveTargetNothingLaunchesAndAfterASecondTheCommandParks()
	{
		GameObject target = new GameObject("Target");
		target.SetActive(false);
		SeekerCommand command = Command(target);
		Frames(45);
		// With the target inactive, the command sits in Burst with count at burstSize but has
		// spawned nothing.
		Assert.Equal(SeekerCommand.States.Burst, command.state);
		Assert.Equal(command.burstSize, command.count);
		Frames(15);
		// By frame 60 the command has given up and moved to NoTarget, still without spawns.
		Assert.Equal(SeekerCommand.States.NoTarget, command.state);
		Assert.Empty(command.spawns);
	}

	[Fact]
	public void AllBurstsLaunchAtTheTargetThenTheCommandIsOutOfSeekers()
	{
		GameObject target = new GameObject("Target");
		target.transform.position = new Vector3(100, 0, 0);
		SeekerCommand command = Command(target);
		// In 40 frames both launches finish: all four seekers are out and the command is spent.
		Frames(40);
		Assert.Equal(SeekerCommand.States.OutOfSeekers, command.state);
		Assert.Equal(4, command.spawns.Count);
		Game3AngryBall ball = command.spawns[3].GetComponent<Game3AngryBall>();
		Assert.Same(target.transform, ball.seekThis);
		Assert.Same(command.transform, ball.transform.parent);
		Assert.True(ball.rigidbody.velocity.magnitude >= ball.maxVelocity * command.launchVelocity);
	}
}
