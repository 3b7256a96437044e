/*
 * Kills any colliding Game3Player by playing an explosion sound and passing its player ID to
 * Game3.
 */
using UnityEngine;

public class ShmupKillOnCollide : MonoBehaviour {

	void OnCollisionEnter(Collision collision) {
		Game3Player player = collision.gameObject.GetComponent<Game3Player>();
		if(player != null) {
			MasterAudio.PlaySoundAndForget("Explosion01");
			Game3.instance.KillPlayer(player.rewiredPlayerID);
		}
	}

}
