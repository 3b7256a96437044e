using UnityEngine;

public class TransitionCamera : MonoBehaviour 
{
	/// <summary>
	/// Holds whichever instance woke last.
	/// </summary>
	public static TransitionCamera instance;
	
    	public Camera from;
    	public Camera to;
	public AnimationCurve lerp;
	public float defaultSpeedPos = 3.0f;
    	public float defaultSpeedFOV = 3.0f;
	
	public float speedPos = 3.0f;
    	public float speedFOV = 3.0f;
	public float progressPos;
    	public float progressFOV;

	
	public bool debug;
	public bool doFrame;
	
	public bool matchFOVtoPos;
	public float heightMatch;
	
	
	void Awake()
	{
		instance = this;	
	}
		
	void LateUpdate () 
	{
		if ( from == null || to == null )
		{
			return;	
		}
		
		// In debug mode, setting doFrame advances exactly one frame.
		if ( debug && doFrame == false )
		{
			return;	
		}
		doFrame = false;
		
		// Progress is clamped to 1. At speed 3 a blend takes about a third of a second. The curve
		// is read over 0 to 1.
		progressPos += Time.deltaTime*speedPos;
		if ( progressPos > 1.0f )
		{
            		progressPos = 1.0f;
		}
		
		Camera.main.transform.position = Vector3.Lerp( from.transform.position, to.transform.position, lerp.Evaluate(progressPos));
		
		if ( matchFOVtoPos )
		{
			// Keeps the frustum height at z = 0 equal to heightMatch as the camera dollies. Height
			// 10 at distance 10 gives 2*atan(0.5) = 53.13°. Needs negative z.
			Camera.main.fieldOfView = 2.0f * Mathf.Atan(heightMatch * 0.5f / -Camera.main.transform.position.z) * Mathf.Rad2Deg;
			// progressFOV stays at 0 while matching, so after handover the FOV blends from the
			// matched value to the target's.
			if( progressPos == 1.0f)
			{
				matchFOVtoPos = false;
				camera.fieldOfView =Camera.main.fieldOfView;
			}
		}
		else
		{
			progressFOV += Time.deltaTime*speedFOV;
			if ( progressFOV > 1.0f )
			{
				progressFOV = 1.0f;
			}
			Camera.main.fieldOfView = Mathf.Lerp( from.fieldOfView, to.fieldOfView, lerp.Evaluate(progressFOV));
		}
	}
	
	/// <summary>
	/// Copies only position and field of view.
	/// </summary>
	public static void CopyCamera ( Camera from, Camera to )
	{
		to.transform.position = from.transform.position;
		to.fieldOfView = from.fieldOfView;
	}
	
	/// <summary>
	/// Start a camera transition from Camera.Main to inTo with just default speeds and without looking at FOV
	/// </summary>
	/// <param name="inTo">
	/// A <see cref="Camera"/>
	/// </param>
	public void StartTransition ( Camera inTo)
	{
		speedPos = defaultSpeedPos;
        speedFOV = defaultSpeedFOV;
        // Snapshots the start view into this object's camera, so from stays fixed while
        // Camera.main moves.
        CopyCamera( Camera.main, camera );
        from = camera;
        to = inTo;
        progressPos = 0.0f;
        progressFOV = 0.0f;
        // Frustum height at z = 0 is 2*dist*tan(fov/2). For example, z -10 and fov 60 give 11.55.
        heightMatch = 2.0f * -from.transform.position.z *  Mathf.Tan( from.fieldOfView * 0.5f * Mathf.Deg2Rad) ;
        matchFOVtoPos = false;
	}
	
	/// <summary>
	/// Start a camera transition from inFrom to inTo with just default speeds and without looking at FOV
	/// </summary>
	/// <param name="inFrom">
	/// A <see cref="Camera"/>
	/// </param>
	/// <param name="inTo">
	/// A <see cref="Camera"/>
	/// </param>
	public void StartTransition ( Camera inFrom, Camera inTo)
	{
		speedPos = defaultSpeedPos;
        speedFOV = defaultSpeedFOV;
        // Same as the first overload, but starting from inFrom's view.
        CopyCamera( inFrom, camera );
        from = camera;
        to = inTo;
        progressPos = 0.0f;
        progressFOV = 0.0f;
        heightMatch = 2.0f * -from.transform.position.z *  Mathf.Tan( from.fieldOfView * 0.5f * Mathf.Deg2Rad) ;                
        matchFOVtoPos = false;
    }
	
	/// <summary>
	/// Start a camera transition from Camera.Main to inTo
	/// </summary>
	/// <param name="inTo">
	/// A <see cref="Camera"/>
	/// </param>
	/// <param name="spdPos">
	/// A <see cref="System.Single"/>
	/// </param>
	/// <param name="spdFOV">
	/// A <see cref="System.Single"/>
	/// </param>
	/// <param name="matchFOV">
	/// A <see cref="System.Boolean"/>
	/// </param>
	public void StartTransition ( Camera inTo, float spdPos, float spdFOV, bool matchFOV )
	{
        speedPos = spdPos;
        speedFOV = spdFOV;
   		CopyCamera( Camera.main, camera );
   		from = camera;
   		to = inTo;
   		progressPos = 0.0f;
    	progressFOV = 0.0f;
    	heightMatch = 2.0f * -from.transform.position.z * Mathf.Tan( from.fieldOfView * 0.5f * Mathf.Deg2Rad) ;                
    	matchFOVtoPos = matchFOV;
	}
	
	/// <summary>
	/// Start a camera transition from inFrom to inTo
	/// </summary>
	/// <param name="inFrom">
	/// A <see cref="Camera"/>
	/// </param>
	/// <param name="inTo">
	/// A <see cref="Camera"/>
	/// </param>
	/// <param name="spdPos">
	/// A <see cref="System.Single"/>
	/// </param>
	/// <param name="spdFOV">
	/// A <see cref="System.Single"/>
	/// </param>
	/// <param name="matchFOV">
	/// A <see cref="System.Boolean"/>
	/// </param>
	public void StartTransition ( Camera inFrom, Camera inTo, float spdPos, float spdFOV, bool matchFOV )
	{
        speedPos = spdPos;
        speedFOV = spdFOV;
   		CopyCamera( inFrom, camera );
   		from = camera;
   		to = inTo;
   		progressPos = 0.0f;
    	progressFOV = 0.0f;
    	heightMatch = 2.0f * -from.transform.position.z * Mathf.Tan( from.fieldOfView * 0.5f * Mathf.Deg2Rad) ;        
   		matchFOVtoPos = matchFOV;
    }
}
