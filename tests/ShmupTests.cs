/*
 * Tests the scrolling shooter stage of Game3. Spawners along the doom track arm as the track nears
 * them. Enemies follow sine or square paths, spin, and die on their last hit point, paying the
 * firing ship. Contact kills a ship. Enemies are culled only past the edges they watch.
 */
using UnityEngine;
using Xunit;

public class ShmupTests : SceneTest
{
	/// <summary>
	/// Passing true includes inactive spawners, so indexes stay fixed whether or not a spawner has
	/// armed yet.
	/// </summary>
	static ShmupSpawner Spawner(int index) => G3.doomTrack.GetComponentsInChildren<ShmupSpawner>(true)[index];

	static void ToScroll()
	{
		ToGame3();
		Park(G3.players[0]);
		Press("2:Up");
		Until(() => G3.stage == Game3.Stages.VerticalScroll, 1000);
	}

	[Fact]
	public void SpawnersArmAsTheTrackNearsAndShipsShootTheirEnemiesForPoints()
	{
		ToScroll();
		ShmupSpawner sine = Spawner(0), square = Spawner(1);
		Until(() => sine.spawns.Count > 0, 100);
		// The track has scrolled within giveOrTake of the sine spawner's height, which armed it,
		// while the square spawner farther on is not yet armed.
		Assert.True(-G3.doomTrack.transform.localPosition.y > sine.transform.localPosition.y - sine.giveOrTake);
		Assert.False(square.go);
		int score = Score.instances[0].score;
		for (int frame = 0; Score.instances[0].score == score; frame++)
		{
			Assert.True(frame < 300);
			// Fire alternates with a released frame, so each press is fresh and the ship keeps
			// firing.
			Frames(1, frame % 2 == 0 ? "0:Fire" : "");
		}
		Assert.Equal(score + 100, Score.instances[0].score);
		Assert.Contains("sound: Impact_Bang01", Printed);
		Assert.True(G3.players[0].gameObject.activeSelf);
	}

	/// <summary>A live copy of the spawner's enemy template, at a world position.</summary>
	static GameObject Enemy(int spawner, Vector3 position)
	{
		var enemy = (GameObject)Object.Instantiate(Spawner(spawner).prefab, position, Quaternion.identity);
		enemy.SetActive(true);
		return enemy;
	}

	[Fact]
	public void AnEnemyDiesOnItsLastHitPointAndPaysTheShipThatFired()
	{
		ToGame3();
		GameObject enemy = Enemy(0, new Vector3(0, 50, 0));
		Frames(1);
		var bullet = new GameObject("Bullet").AddComponent<Bullet>();
		bullet.owner = G3.players[0].gameObject;
		var hit = new BulletManager.HitInfo { bullet = bullet };
		int score = Score.instances[0].score;
		// The message carries the firing ship as owner, which decides whose score is paid.
		enemy.SendMessage("BulletHit", hit, SendMessageOptions.DontRequireReceiver);
		Frames(1);
		// The first hit only takes a hit point; the second kills and spawns one explosion.
		Assert.True(enemy != null);
		enemy.SendMessage("BulletHit", hit, SendMessageOptions.DontRequireReceiver);
		Frames(1);
		Assert.True(enemy == null);
		Assert.Equal(score + 100, Score.instances[0].score);
		Assert.Single(Objects("Explosion(Clone)"));
	}

	[Fact]
	public void AnEnemyTouchingAShipKillsIt()
	{
		ToGame3();
		Press("2:Up");
		Game3Player ship = G3.players[0];
		Enemy(0, ship.transform.position + Vector3.up);
		Frames(1);
		Assert.False(ship.gameObject.activeSelf);
		// Ship 0 loses a life and is deactivated on contact.
		Assert.Equal(2, PlayerInfo.instances[0].lives);
		Assert.Contains("sound: Explosion01", Printed);
	}

	[Fact]
	public void EnemiesFollowTheirWavesAcrossTheSpawnerAndSpin()
	{
		ToGame3();
		GameObject sine = Enemy(0, Vector3.zero), square = Enemy(1, Vector3.zero);
		Transform sineSpawner = Spawner(0).transform, squareSpawner = Spawner(1).transform;
		sine.transform.parent = sineSpawner;
		square.transform.parent = squareSpawner;
		// The rotator is off so that the sine enemy's rotation shows only its heading.
		sine.GetComponent<ShmupRotator>().enabled = false;
		Frames(25);
		ShmupSinWave wave = sine.GetComponent<ShmupSinWave>();
		// Position after 25 frames: up the spawner by progress × wavelength, and right by
		// sin(progress in degrees) × magnitude.
		Vector3 expected = sineSpawner.position + sineSpawner.up * (wave.progress * wave.wavelength) + sineSpawner.right * (Mathf.Sin(wave.progress * Mathf.Deg2Rad) * wave.magnitude);
		Assert.True(Vector3.Distance(expected, sine.transform.position) < 1e-3f);
		// Progress 3 ends the first leg (right by magnitude); 6 is one unit into the third (left at the top).
		Assert.True(Vector3.Distance(squareSpawner.position + squareSpawner.right * 3, square.transform.position) < 1e-3f);
		// The sine enemy faces where it will be speed*0.1 progress on: five frames at speed 60.
		Vector3 heading = sine.transform.localRotation * Vector3.up, from = sine.transform.position;
		// Five frames is how long the heading taken above needs to match the actual travel
		// direction.
		Frames(5);
		Assert.True(Vector3.Distance(heading, (sine.transform.position - from).normalized) < 1e-3f);
		Frames(20);
		// After 45 frames the square path has gone right and up and is coming back left, at 2
		// right and 2 up.
		Assert.True(Vector3.Distance(squareSpawner.position + squareSpawner.right * 2 + squareSpawner.up * 2, square.transform.position) < 1e-3f);
		// With its rotator still on, the square enemy has spun so that its right axis now points
		// up.
		Assert.True(Vector3.Distance(Vector3.up, square.transform.localRotation * Vector3.right) < 1e-3f);
	}

	[Fact]
	public void EnemiesAreRemovedOnlyPastTheScreenEdgesTheyWatch()
	{
		ToGame3();
		GameObject below = Enemy(0, new Vector3(0, -25, 0));
		GameObject above = Enemy(0, new Vector3(0, 25, 0));
		// Both waves are off so the enemies stay at ±25 and only the edge check can remove them.
		below.GetComponent<ShmupSinWave>().enabled = false;
		above.GetComponent<ShmupSinWave>().enabled = false;
		Frames(1);
		Assert.True(below == null);
		// Only the bottom edge culls here; an enemy above the screen is kept.
		Assert.True(above != null);
	}
}
