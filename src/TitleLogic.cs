using UnityEngine;
using Rewired;




public class TitleLogic : MonoBehaviour 
{
	Rewired.Player controls0;
	Rewired.Player controls1;
	Rewired.Player controls2;
	
	private float fireTimer;
	
	void Start()
	{
		fireTimer = 0;
		
		controls0 = ReInput.players.GetSystemPlayer();
		controls1 = ReInput.players.GetPlayer(0);
		controls2 = ReInput.players.GetPlayer(1);
	}
	
	void Update()
	{
		// The system player's Video button starts the game at once, with no hold.
		if ( controls0.GetButton("Video"))
		{
			Application.LoadLevel("AGame");
		}
		
		if ( controls1.GetButton("Fire"))
		{
			// Both players share fireTimer and it is never reset. Any total of more than a second
			// of Fire held starts the game.
			fireTimer += Time.deltaTime;
			if ( fireTimer > 1.0f )
			{
				Application.LoadLevel("AGame");
			}
		}		
		
		if ( controls2.GetButton("Fire"))
		{
			fireTimer += Time.deltaTime;
			if ( fireTimer > 1.0f )
			{
				Application.LoadLevel("AGame");
			}
		}	
	}
	

}
