/*
 * Moves the object along a square-wave path in its parent's axes, advancing progress by speed each
 * physics step.
 */
using UnityEngine;

public class ShmupSquareWave : MonoBehaviour 
{
	public Vector3 driftVelocity;
	public float progress;
	public float magnitude = 5.0f;
    	public float wavelength = 5.0f;
	public float speed = 2.0f;
	
	void FixedUpdate () 
	{
		progress += Time.deltaTime*speed;
		
		Vector3 cachedPos = CalcPos( progress );

		transform.position = cachedPos;
	}
	
	Vector3 CalcPos( float inProgress )
	{
		Vector3 origin = transform.parent.position;
		Vector3 upwards = transform.parent.up;
		Vector3 right = transform.parent.right;
		
		// One cycle runs right magnitude, up wavelength, left twice magnitude, up wavelength, then
		// right magnitude back to the centre line, so its length is 4 × magnitude + 2 ×
		// wavelength; with the defaults that is 30.
		float cycleLength = magnitude*4+wavelength*2;
		
		float mod;
		float part;
		// With the defaults, progress 37 gives mod 7 and part 1, so y starts at 10; mod 7 falls in
		// the first up leg, giving x 5 and y 12.
		if ( inProgress > cycleLength )
		{
			mod = inProgress % cycleLength;
			part = ( inProgress-mod )/ cycleLength;	
		}
		else
		{
			mod = inProgress;
			part = 0.0f;
		}
			
		float x = 0;
		float y = wavelength*2.0f*part;
		if ( mod <= magnitude )
		{
			x += mod;				
		}
		else
		if ( mod <= magnitude +wavelength )
		{
			x += magnitude;
			y += ( mod-magnitude );
		}
		else
		if ( mod <= 2*magnitude+wavelength )
		{
			x += (magnitude-( mod-(wavelength+magnitude)));	
			y += wavelength;
		}
		else
		if ( mod <= 3*magnitude+wavelength )
		{
			y += wavelength;
			x -= ( mod-(2*magnitude+wavelength));	
		}
		else
		if ( mod <= 3*magnitude+wavelength*2)
		{
			x -= magnitude;	
			y += wavelength+( mod-(3*magnitude+wavelength));	
		}
		else
		{
			x += -magnitude+( mod-(2*wavelength+magnitude*3));			
			y += wavelength*2;
		}
			
		Vector3 newPos = origin + x*right + y*upwards;
		
		return newPos;
	}
}
