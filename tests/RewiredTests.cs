/*
 * Checks that the title scene's InputManager reports iOS, and that a demo Bullet destroys itself
 * once lifeTime has passed while a zero lifeTime keeps it.
 */
using Rewired;
using Rewired.Platforms;
using UnityEngine;
using Xunit;

public class RewiredTests : SceneTest
{
	[Fact]
	public void TheInputManagerReportsIOS()
	{
		Engine.Load("ATitle");
		Assert.Equal(Platform.iOS, Objects("InputManager")[0].GetComponent<InputManager>().currentPlatform);
	}

	[Fact]
	public void ADemoBulletDestroysItselfAfterItsLifeTimeUnlessItHasNone()
	{
		Frames(10);
		var timed = new GameObject("Timed").AddComponent<Rewired.Demos.Bullet>();
		timed.lifeTime = 0.5f;
		var endless = new GameObject("Endless").AddComponent<Rewired.Demos.Bullet>();
		endless.lifeTime = 0;
		// 0.5 s is 25 frames at 0.02 s. After 24 frames the bullet is still alive; 27 frames leave
		// room for the destroy to take effect.
		Frames(24);
		Assert.True(timed != null);
		Frames(3);
		Assert.True(timed == null);
		Frames(100);
		Assert.True(endless != null);
	}
}
