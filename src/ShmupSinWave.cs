/*
 * Moves the object along a sine path laid out in its parent's axes and turns it to face along that
 * path, advancing progress by speed each physics step.
 */
using UnityEngine;

public class ShmupSinWave : MonoBehaviour 
{
	public Vector3 driftVelocity;
	public float progress;
	public float magnitude = 5.0f;
    public float wavelength = 0.01f;
	public float speed = 2.0f;
	
	void FixedUpdate () 
	{
		progress += Time.deltaTime*speed;
		
		float secondaryProgress = progress+speed*0.1f;
		
		Vector3 cachedPos = CalcPos( progress );
		Vector3 futurePos = CalcPos( secondaryProgress );
		futurePos -= cachedPos;

		float angle = Mathf.Atan2( -futurePos.x, futurePos.y )*Mathf.Rad2Deg;
		
		transform.position = cachedPos;
		transform.localRotation = Quaternion.Euler( 0, 0, angle );
	}
	
	Vector3 CalcPos( float inProgress )
	{
		Vector3 origin = transform.parent.position;
		Vector3 upwards = transform.parent.up;
		Vector3 right = transform.parent.right;
		
		// Progress is fed to Sin as degrees, so one full side-to-side sway takes 360 progress,
		// which carries the object 360 × 0.01 = 3.6 units along the parent's up with the defaults.
		Vector3 newPos = origin + upwards*(inProgress*wavelength) + right*(Mathf.Sin(Mathf.Deg2Rad*inProgress )*magnitude);
		
		return newPos;
	}
}
