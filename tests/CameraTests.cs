/*
 * Loads the AGame scene and checks the camera. It covers the transition camera's blend of position
 * and field of view toward a target, a matched transition that holds frustum height while moving,
 * and how CameraShake picks between overlapping shakes.
 */
using UnityEngine;
using Xunit;

public class CameraTests : SceneTest
{
	[Fact]
	public void TheTransitionBlendsPositionAndFieldOfViewToTheTarget()
	{
		Engine.Load("AGame");
		Frames(5);
		Camera from = TransitionCamera.instance.camera, to = Game0.instance.fakeCamera;
		// The expected blend factor takes each frame as 0.02 seconds: after 5 frames t = 5 × 0.02
		// × speedPos, e.g. 0.2 when speedPos is 2.
		float t = 5 * 0.02f * TransitionCamera.instance.speedPos;
		Assert.True(Vector3.Distance(Vector3.Lerp(from.transform.position, to.transform.position, t), Camera.main.transform.position) < 1e-3f);
		Assert.Equal(Mathf.Lerp(from.fieldOfView, to.fieldOfView, t), Camera.main.fieldOfView, 3);
		Frames(15);
		Assert.Equal(to.transform.position, Camera.main.transform.position);
		Assert.Equal(to.fieldOfView, Camera.main.fieldOfView);
	}

	[Fact]
	public void AMatchedTransitionKeepsTheFrustumHeightThenBlendsTheFieldOfView()
	{
		Engine.Load("AGame");
		Frames(20);
		Camera target = Game0.instance.myCameras[0];
		TransitionCamera transition = TransitionCamera.instance;
		transition.StartTransition(target, 1.5f, 1.5f, true);
		float height = transition.heightMatch;
		for (int frame = 0; transition.matchFOVtoPos; frame++)
		{
			Frames(1);
			Camera main = Camera.main;
			// Frustum height at distance d = -z is 2·d·tan(fov/2). It must equal heightMatch on
			// every frame while matchFOVtoPos stays set.
			Assert.Equal(height, 2 * -main.transform.position.z * Mathf.Tan(main.fieldOfView * 0.5f * Mathf.Deg2Rad), 3);
		}
		float matched = Camera.main.fieldOfView;
		Frames(40);
		Assert.NotEqual(matched, target.fieldOfView);
		Assert.Equal(target.fieldOfView, Camera.main.fieldOfView, 3);
	}

	[Fact]
	public void AShakeMovesTheCameraAndTheStrongerAndLongerShakeWins()
	{
		Engine.Load("AGame");
		Frames(20);
		Vector3 rest = Camera.main.transform.position;
		CameraShake.Shake(0.5f, 0.5f);
		// The second shake is weaker but longer, and the asserts show that the larger magnitude
		// 0.5 and the larger duration 1 are both kept.
		CameraShake.Shake(0.2f, 1f);
		Assert.Equal(0.5f, CameraShake.shake);
		Assert.Equal(1f, CameraShake.time);
		Frames(5);
		Assert.NotEqual(rest, Camera.main.transform.position);
		Frames(60);
		Assert.Equal(rest, Camera.main.transform.position);
		CameraShake.Shake(0.1f, 0.2f);
		// Once the earlier shake has run out, even a weak 0.1 shake replaces the stored value.
		Assert.Equal(0.1f, CameraShake.shake);
		// With no transition placing the camera each frame, the shake still settles where it began.
		TransitionCamera.instance.debug = true;
		CameraShake.Shake(0.5f, 0.5f);
		Frames(5);
		Assert.NotEqual(rest, Camera.main.transform.position);
		Frames(60);
		Assert.True(Vector3.Distance(rest, Camera.main.transform.position) < 1e-3f);
	}
}
