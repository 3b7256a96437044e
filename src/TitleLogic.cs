/*
 * Switches to the AGame scene from the title screen, either at once on the system player's Video
 * button or after Fire has been held for more than a second.
 */
using UnityEngine;
using Rewired;




public class TitleLogic : MonoBehaviour 
{
	Rewired.Player systemControls;
	Rewired.Player player0Controls;
	Rewired.Player player1Controls;
	
	private float fireTimer;
	
	void Start()
	{
		fireTimer = 0;
		
		systemControls = ReInput.players.GetSystemPlayer();
		player0Controls = ReInput.players.GetPlayer(0);
		player1Controls = ReInput.players.GetPlayer(1);
	}
	
	void Update()
	{
		if ( systemControls.GetButton("Video"))
		{
			Application.LoadLevel("AGame");
		}
		
		// Both players add to the same timer, so their hold times combine, and releasing Fire does
		// not reset it.
		if ( player0Controls.GetButton("Fire"))
		{
			fireTimer += Time.deltaTime;
			if ( fireTimer > 1.0f )
			{
				Application.LoadLevel("AGame");
			}
		}		
		
		if ( player1Controls.GetButton("Fire"))
		{
			fireTimer += Time.deltaTime;
			if ( fireTimer > 1.0f )
			{
				Application.LoadLevel("AGame");
			}
		}	
	}
	

}
