/*
 * First stage of the chain. Start copies the main camera into originalCamera, and Reset moves the
 * view over to fakeCamera, plays a calm clip and shows only the players whose PlayerInfo says they
 * are playing. GameWon, which Game0Player calls on Fire, hands the camera, the active object and
 * the music on to nextGame.
 */
using UnityEngine;
using Rewired;

public class Game0 : GameBase {
	public static Game0 instance;
	public Camera fakeCamera;
	public GameObject fakePlayer;
	public Camera originalCamera;

	public Game0Player[]players;

	public PlaylistController music;

	public int winPoints = 500;
	void Reset()
	{
		music.TriggerPlaylistClip("WDWDN_Placid01");
		
		for (int i =0; i < players.Length; i ++ )
		{
			// players is indexed in step with PlayerInfo.instances, so both arrays need the same
			// order and players can be no longer than instances.
			players[i].gameObject.SetActive(PlayerInfo.instances[i].playing);
		}

		TransitionCamera.instance.StartTransition(originalCamera, fakeCamera.camera);
	}
	
	public override void PlayerStart(int rewiredPlayerID)
	{
		switch (playerState)
		{
		case PlayerStates.FakePlayer:
			fakePlayer.gameObject.SetActive(false);
			players[rewiredPlayerID].gameObject.SetActive(true);
			break;
		case PlayerStates.OnePlayerJoined:
			players[rewiredPlayerID].gameObject.SetActive(true);
			break;
		case PlayerStates.MultiplePlayersJoined:
			players[rewiredPlayerID].gameObject.SetActive(true);
			break;
		}
		fakePlayer.gameObject.SetActive(false);
		
		base.PlayerStart(rewiredPlayerID);
	}
	
	void Awake () {
		instance = this;
	}
	
	void Start () {
		// This has to run before Reset, which transitions away from originalCamera and so needs
		// the main camera's settings copied into it first.
		TransitionCamera.CopyCamera(Camera.main, originalCamera.camera);
		Reset();
	}

	public void GameWon()
	{
		print ("nextGame: " + nextGame);
		print ("nextGame.name: " + nextGame.name);
		print ("nextGame.myCameras.Count: " + nextGame.myCameras.Length);
		print ("activeCam: " + activeCam);
		
		TransitionCamera.instance.StartTransition(nextGame.myCameras[activeCam].camera);
		gameObject.SetActive(false);
		nextGame.gameObject.SetActive(true);
		Transition(this, nextGame);
		
		music.TriggerPlaylistClip("WDWDN_Hardcore04");
	}
	void Update () {
	}
}
