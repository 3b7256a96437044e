/*
 * When a Game1Player touches any goal, that player scores winPoints and is stored as Game1's
 * winner along with this goal, the camera shakes, and Game1.GameWon runs.
 */
using UnityEngine;

public class Game1Goal : MonoBehaviour {

	void OnCollisionEnter(Collision collision)
	{
		Game1Player player = collision.gameObject.GetComponent<Game1Player>();
		if (player != null)
		{
			Score.instances[player.rewiredPlayerID].score += Game1.instance.winPoints;
			Game1.instance.winningPlayer = player;
			Game1.instance.winningGoal = this;
			CameraShake.Shake(0.5f, 0.25f);
			Game1.instance.GameWon();
			MasterAudio.PlaySoundAndForget("ExplosionLargeOption2WithDebris");
		}
		
	} 
}
