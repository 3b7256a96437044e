using UnityEngine;

// This script shakes the camera around the the place that the camera is pointed at, 
// scaled by the camera's view size and fading out as the shake time runs down

public class CameraShake : MonoBehaviour {
	public Vector2 shakeAmount = new Vector2(0.1f,0.1f);		// The amount to shake in the up/down and left/right directions
	public float frequency = 0.1f;		// The frequency of the shake

	public static float shake;			// The amount the base game it shaking the camera.
	public static float time;			// How long the camera has left to shake.

	private Vector3 shakePos;	// The position the camera it being shook to
	private Vector3 offset;		// How much the camera is being offset by due to the shake
	private float shakeStep;	// The amount until the camera should next be shook
	private Vector3 shookTo;	// Where the shake last put the camera

	/// <summary>
	/// Shake can be called many times in the same frame; while a shake is running, the stronger
	/// amount and longer period win instead of restarting it.
	/// </summary>
	public static void Shake(float amount, float period)
	{
		if (time > 0)
		{
			shake = Mathf.Max(shake, amount);
			time = Mathf.Max(time, period);
		}
		else
		{
			shake = amount;
			time = period;
		}
	}

	// Use this for initialization
	void Start () {
		shakePos = Vector3.zero;		// Set the shake pos as nothing, so the shake won't start until it needs to
	}
	
	void LateUpdate () {
		// Where the camera sits without the shake: last frame's offset comes off again, unless
		// something else has moved the camera since.
		Vector3 basePos = transform.position == shookTo ? transform.position - offset : transform.position;

		// Visible height of the view at the camera's distance from z=0, so the shake scales with
		// how much of the scene is on screen. This assumes the camera sits at negative z.
		float viewHeight = 2f*-transform.position.z*Mathf.Tan(camera.fieldOfView*0.5f*Mathf.Deg2Rad);

		// Time is clamped at zero, so the shake amplitude below (which is multiplied by time)
		// fades to nothing as the shake runs out.
		time -= Time.deltaTime;
		if(time < 0)
		{
			time = 0;
		}

		if(time > 0 && shake > 0)	// If the camera is to be shook
		{
			shakeStep -= Time.deltaTime;				// Take the time since last update away from the shake step, until shakes should start occurring
			if(shakeStep < 0)							// When the shake step is less than zero, change the position of the camera
			{
				Vector2 randomPoint = Random.insideUnitCircle;
				shakePos.x = randomPoint.x*shakeAmount.x*viewHeight * shake * time;		// Make the shake position be a random point in the allowed directions
				shakePos.y = randomPoint.y*shakeAmount.y*viewHeight * shake * time;		// Make the shake position be a random point in the allowed directions
				// A larger shake means a shorter gap between new targets. With frequency 0.1 and
				// shake 0.5, a new point is picked every 0.05s. A shake of 1 or more picks a new
				// point every frame.
				shakeStep = (1f-shake)*frequency;											// Reset the shakeStep so the next shake will occur in the correct amount of time
			}
			
			offset = Vector3.Lerp(offset, shakePos, 0.5f);		// By lerping the offset towards the shake pos (on average, half way between the previous offset and the new offset), it moves the camera rather than just changing it directly, making the screen shake much smoother
		}
		else if(offset.magnitude > 1)	// Otherwise, if the camera is not meant to be shaking and it is offset by too much
		{
			offset = Vector3.Lerp(offset, Vector3.zero, 0.5f);		// Bring the offset back towards the base offset 
		}
		else							// Otherwise, if the offset is negligible
		{
			offset = Vector3.zero;		// Make the offset exactly zero
		}

		Vector3 newPos = basePos + offset;	// Offset the base position by the offset amount
		newPos.z = camera.transform.position.z;			// Only change the x-y of the camera, don't move the camera in/out
		camera.transform.position = newPos;				// Set the camera's position to the new offset position
		shookTo = camera.transform.position;
	}
}
