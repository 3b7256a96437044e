using UnityEngine;
using Rewired;


public class Game0Player : MonoBehaviour {
	private Rewired.Player player; // The Rewired player
	public int rewiredPlayerID;

	// Use this for initialization
	void Start () {
		player = ReInput.players.GetPlayer(rewiredPlayerID);
	}
	
	// Update is called once per frame
	void Update () {


		// The first player to press Fire wins this screen outright.
		if (player.GetButtonDown("Fire")) {
			Score.instances[rewiredPlayerID].score += Game0.instance.winPoints;
			CameraShake.Shake(0.5f, 0.25f);
			Game0.instance.GameWon();
			MasterAudio.PlaySoundAndForget("UI_Deselect");

		}	
	}
}
