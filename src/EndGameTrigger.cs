/*
 * Watches the parent ShmupDoomTrack and, once it has scrolled far enough, loads the ATitle level
 * and calls PlayerInfo.KillAllGameOver.
 */
using UnityEngine;

public class EndGameTrigger : MonoBehaviour {
	ShmupDoomTrack doomTrack;
	public float giveOrTake = 60;

	// Use this for initialization
	void Start () {
		doomTrack = GetComponentInParent<ShmupDoomTrack>();
		if (doomTrack == null)
		{
			print ("fucked up: " + name);
		}
	}
	
	// Update is called once per frame
	void Update () { 
		if (doomTrack != null)
		{
			// For example, a trigger at y 1000 with giveOrTake 60 fires once the track's local y
			// drops below -940.
			if (-doomTrack.transform.localPosition.y > transform.localPosition.y - giveOrTake)
			{
				Application.LoadLevel("ATitle");
				PlayerInfo.KillAllGameOver();
			}
		}
	}
}
