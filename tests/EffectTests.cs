/*
 * Checks three visual effects. An Explosion copy shows its renderers one at a time before
 * destroying itself, and a Trail reparents to the track and keeps its mesh centred on its target.
 * PartyLight and ShmupRotator reach known rotations after set frame counts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EffectTests : SceneTest
{
	[Fact]
	public void AnExplosionCopyShowsEachRendererInTurnThenIsDestroyed()
	{
		Engine.Load("AGame");
		Frames(1);
		var copy = (GameObject)Object.Instantiate(Explosion.prefab.gameObject, Vector3.zero, Quaternion.identity);
		Explosion explosion = copy.GetComponent<Explosion>();
		explosion.iAmPrefab = false;
		Assert.NotSame(Explosion.prefab.renderables[0], explosion.renderables[0]);
		var shown = new List<int>();
		// The loop ends when the copy compares equal to null, which a destroyed object does. The
		// 20-frame cap stops a copy that is never destroyed.
		for (int frame = 0; copy != null; frame++)
		{
			Assert.True(frame < 20);
			Frames(1);
			int[] on = Enumerable.Range(0, 3).Where(i => explosion.renderables[i].enabled).ToArray();
			Assert.True(on.Length <= 1);
			shown.AddRange(on);
		}
		Assert.Equal(new[] { 0, 1, 2 }, shown.Distinct());
		// Each of the three renderers is on for exactly 5 frames, so the sequence spans 15 visible
		// frames.
		Assert.All(new[] { 0, 1, 2 }, i => Assert.Equal(5, shown.Count(s => s == i)));
		Assert.All(explosion.renderables, r => Assert.False(r.enabled));
	}

	[Fact]
	public void ATrailFollowsItsTargetAndRecyclesSectionsOlderThanItsDuration()
	{
		var track = new GameObject("Track");
		var holder = new GameObject("Ship");
		holder.transform.parent = track.transform;
		var trailObject = new GameObject("Trail");
		trailObject.transform.parent = holder.transform;
		Trail trail = trailObject.AddComponent<Trail>();
		trail.trackThis = holder.transform;
		for (int frame = 0; frame < 100; frame++)
		{
			track.transform.position += Vector3.right * 0.5f;
			Frames(1);
		}
		// The trail moved up to the track, which carries it along; its vertices stay relative to it.
		Assert.Same(track.transform, trailObject.transform.parent);
		Vector3 origin = trailObject.transform.position;
		Vector3[] v = trailObject.GetComponent<MeshFilter>().mesh.vertices;
		// The first two vertices form the newest section, and their midpoint, offset by the
		// trail's own position, lands on the holder.
		Assert.Equal(holder.transform.position, origin + (v[0] + v[1]) * 0.5f);
		Assert.Equal(v[0].x, v[1].x, 3);
		for (int i = 0; i < v.Length; i += 2)
		{
			// The track moved 0.5 a frame for 100 frames to x = 50, which is 25 units a second at
			// 0.02 s frames. Every kept section therefore lies between 50 and 50 - 25·duration,
			// with 1 unit of slack.
			Assert.InRange(origin.x + (v[i].x + v[i + 1].x) * 0.5f, 50 - 0.5f * 50 * trail.duration - 1, 50);
		}
	}

	[Fact]
	public void APartyLightSwaysAndAShmupRotatorSpins()
	{
		var go = new GameObject("Light");
		PartyLight light = go.AddComponent<PartyLight>();
		light.xSpeed = 0.5f;
		light.amountX = 10;
		light.ySpeed = 0.5f;
		light.amountY = 20;
		ShmupRotator rotator = new GameObject("Enemy").AddComponent<ShmupRotator>();
		rotator.rotateHow = new Vector3(0, 0, 180);
		Frames(25);
		Vector3 up = go.transform.localRotation * Vector3.up, right = go.transform.localRotation * Vector3.right;
		// The expected values are those of a tilt by amountX = 10 degrees and amountY = 20
		// degrees, i.e. the sway at full amplitude after 25 frames.
		Assert.Equal(Mathf.Sin(10 * Mathf.Deg2Rad) * System.Math.Cos(20 * Mathf.Deg2Rad), up.z, 3);
		Assert.Equal(-Mathf.Sin(20 * Mathf.Deg2Rad), right.z, 3);
		// 180 degrees a second for 25 frames of 0.02 s is 90 degrees about z, which turns right
		// into up.
		Assert.True(Vector3.Distance(Vector3.up, rotator.transform.localRotation * Vector3.right) < 1e-3f);
		Frames(75);
		// After 100 frames in all, the light's up axis is back along world up.
		Assert.True(Vector3.Distance(Vector3.up, go.transform.localRotation * Vector3.up) < 1e-3f);
	}
}
