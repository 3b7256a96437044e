using UnityEngine;

/// <summary>
/// An object which will kill it's self when outside of a certain area
/// Yay for common sense
/// </summary>
public class ShmupScreenDestroyer : MonoBehaviour 
{
	/// <summary>
	/// What to do when killed: deactivate or destroy
	/// </summary>
	public enum OnKillDoWhat
	{
		SetActiveFalse,
		Destroy
	}

	/// <summary>
	/// Killed if it goes past this point
	/// </summary>
	public bool killUp;
	
	/// <summary>
	/// Killed if it goes past this point
	/// </summary>
	public bool killDown;

	/// <summary>
	/// Killed if it goes past this point
	/// </summary>
	public bool killLeft;

	/// <summary>
	/// Killed if it goes past this point
	/// </summary>
	public bool killRight;

	/// <summary>
	/// What should it do if it is killed
	/// </summary>
	public OnKillDoWhat exactly = OnKillDoWhat.Destroy;

	/// <summary>
	/// Tell the world we are dead
	/// </summary>
	private void Suicide()
	{
		switch ( exactly )
		{
		case OnKillDoWhat.SetActiveFalse:
			gameObject.SetActive(false);
			break;

		case OnKillDoWhat.Destroy:
			Destroy(gameObject);
			break;	
		}	
	}

	/// <summary>
	/// If we go off screen, kill ourselves
	/// </summary>
	private void Update () 
	{
		// Viewport space runs 0 to 1 across the main camera. The 0.2 margin lets an object get a
		// fifth of the screen past an edge before it is removed. Needs Camera.main to exist.
		Vector3 screenPos = Camera.main.WorldToViewportPoint(transform.position);

		// Each edge is tested separately, so only the enabled edges can remove the object.
		if ( killLeft && screenPos.x < -0.2f )
		{
			Suicide();
		}
		if ( killRight && screenPos.x > 1.2f )
		{
			Suicide();
		}
		if ( killDown && screenPos.y < -0.2f )
		{
			Suicide();
		}
		if ( killUp && screenPos.y > 1.2f )
		{
			Suicide();
		}
	}
}
