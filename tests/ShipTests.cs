/*
 * Tests Game3 ships on a parked ship 0. They cover acceleration up to a speed cap, bursts of
 * pooled bullets with a flickering muzzle flash, and a firing cycle that needs a fresh press. They
 * also cover a push back in from the screen edge, and bullets that hit thin colliders or expire
 * past their range.
 */
using UnityEngine;
using Xunit;

public class ShipTests : SceneTest
{
	/// <summary>Game3 with the angry ball ended and ship 0 parked at rest.</summary>
	static Game3Player Ship()
	{
		ToGame3();
		Press("2:Up");
		Game3Player ship = G3.players[0];
		Park(ship);
		return ship;
	}

	/// <summary>
	/// Passing false counts only active bullets, so copies resting in the pool are ignored.
	/// </summary>
	static int ActiveBullets(Game3Player ship) => ship.bulletManager.GetComponentsInChildren<Bullet>(false).Length;

	[Fact]
	public void ShipsMoveUpToTheirSpeedCapAndFireBurstsOfPooledBulletsWithAFlash()
	{
		Game3Player ship = Ship();
		Frames(5, "0:Up");
		// Five frames of 0.02 s at constant accel give accel × 0.1 upward.
		Assert.Equal(ship.accel * 0.1f, ship.rigidbody.velocity.y, 3);
		Frames(30, "0:Up");
		// 30 more frames of thrust would pass the cap, so the speed is clamped to maxSpeed.
		Assert.Equal(ship.maxSpeed, ship.rigidbody.velocity.magnitude, 3);
		Park(ship);
		Frames(1, "0:Fire");
		Assert.Equal(Game3Player.FiringStates.Firing, ship.firingState);
		Assert.Equal(ship.bulletsPerShot, ActiveBullets(ship));
		Assert.Contains("sound: AttackGUNonly", Printed);
		Renderer flash = ship.GetComponentInChildren<MuzzleFlash>().renderer;
		Frames(1);
		bool shown = flash.enabled;
		// While firing, the flash flips its visibility every frame.
		Frames(1);
		Assert.NotEqual(shown, flash.enabled);
		Until(() => ship.firingState == Game3Player.FiringStates.Cooling, 60);
		Frames(1);
		Assert.False(flash.enabled);
		Until(() => ActiveBullets(ship) == 0, 60);
	}

	[Fact]
	public void ABurstFiresSixVolleysCoolsAndNeedsAFreshPressAfterCoolingOrAReset()
	{
		Game3Player ship = Ship();
		// A long range keeps every bullet of the burst alive, so all six volleys can be counted.
		ship.bulletManager.range = 1000;
		Until(() => ship.firingState == Game3Player.FiringStates.Cooling, 60, "0:Fire");
		Assert.Equal(6 * ship.bulletsPerShot, ActiveBullets(ship));
		Until(() => ship.firingState == Game3Player.FiringStates.Idle, 30, "0:Fire");
		// Fire held since before cooling ended does not start a new burst.
		Frames(10, "0:Fire");
		Assert.Equal(Game3Player.FiringStates.Idle, ship.firingState);
		ship.Reset();
		// After Reset, a held Fire only reaches Debounce; firing needs a frame released and then a
		// press.
		Frames(5, "0:Fire");
		Assert.Equal(Game3Player.FiringStates.Debounce, ship.firingState);
		Frames(1);
		Frames(1, "0:Fire");
		Assert.Equal(Game3Player.FiringStates.Firing, ship.firingState);
	}

	[Fact]
	public void NearAScreenEdgeTheShipIsPushedBackIn()
	{
		Game3Player ship = Ship();
		ship.transform.position = new Vector3(-21, -6, 0);
		Frames(1);
		// One frame near the left edge at x -21 adds accel × 0.02 to the right.
		Assert.Equal(ship.accel * 0.02f, ship.rigidbody.velocity.x, 3);
	}

	[Fact]
	public void BulletsAreSweptIntoThinTargetsAndRemovedPastTheirRange()
	{
		Game3Player ship = Ship();
		BulletManager bullets = ship.bulletManager;
		var wall = (GameObject)Object.Instantiate(G3.doomTrack.GetComponentInChildren<ShmupSpawner>().prefab, new Vector3(0, 5, 0), Quaternion.identity);
		wall.GetComponent<ShmupSinWave>().enabled = false;
		// A collider only 0.05 wide; hitting it shows that bullets are tested along their path,
		// not only at frame positions.
		wall.GetComponent<BoxCollider>().size = new Vector3(0.05f, 3, 1);
		wall.SetActive(true);
		Frames(1);
		// A z rotation of 90 turns the up axis to -x, toward the wall five units left.
		bullets.CreateBullet(ship.gameObject, new Vector3(5, 5, 0), Quaternion.Euler(0, 0, 90), Vector3.zero);
		Frames(12);
		Assert.Contains("sound: Impact_Bang01", Printed);
		Assert.Equal(0, ActiveBullets(ship));

		bullets.CreateBullet(ship.gameObject, new Vector3(5, -5, 0), Quaternion.identity, Vector3.zero);
		Frames(40);
		// The bullet with nothing in its way survives 40 frames but is removed within five more as
		// it passes its range.
		Assert.Equal(1, ActiveBullets(ship));
		Frames(5);
		Assert.Equal(0, ActiveBullets(ship));
	}
}
