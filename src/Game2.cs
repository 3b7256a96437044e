/*
 * Ball stage driven by Game2Ball. On entry, Reset shows each playing player's Game2Player, closes
 * the side of each absent player with its wall, and resets the ball. Game2Ball calls KillPlayer
 * when the ball reaches a kill box, which swaps that player for its wall and spends a life.
 * GameWon moves on to nextGame at half the default transition speeds and gives three lives to the
 * players still playing.
 */
using UnityEngine;

public class Game2 : GameBase {
	public static Game2 instance;
	public Game2Player[]players;
	public Game2Wall[]walls;

	public Game2Ball ball;
	public Game2KillBox[] killBoxes;

	public int hitBallPoints = 500;


	void Awake () {
		instance = this;
	}

	protected override void OnEnter()
	{
		base.OnEnter();
		Reset();
	}

	void Reset()
	{
		for (int i =0; i < players.Length; i ++ )
		{
			players[i].gameObject.SetActive(PlayerInfo.instances[i].playing);
			walls[i].gameObject.SetActive(!PlayerInfo.instances[i].playing);
		}

		ball.Reset();
	}

	public void GameWon()
	{
		TransitionCamera.instance.StartTransition(nextGame.myCameras[activeCam].camera, TransitionCamera.instance.defaultSpeedPos*0.5f, TransitionCamera.instance.defaultSpeedFOV*0.5f, true);
		gameObject.SetActive(false);
		nextGame.gameObject.SetActive(true);
		Transition(this, nextGame);


		foreach (PlayerInfo pInfo in PlayerInfo.instances)
		{
			if (pInfo.playing)
			{
				pInfo.lives = 3;
			}
		}
	}
	
	public override void PlayerStart(int rewiredPlayerID)
	{
		players[rewiredPlayerID].gameObject.SetActive(true);
		walls[rewiredPlayerID].gameObject.SetActive(false);
		base.PlayerStart(rewiredPlayerID);
	}

	public void KillPlayer(int num)
	{
		// reset the mesh
		players[num].ResetMesh();
		// disable it
		players[num].gameObject.SetActive(false);
		// set the wall to active
		walls[num].gameObject.SetActive(true);

		// disable the player locally
		PlayerInfo.instances[num].playing = false;

		// With lives left, one is taken; at zero the player's score is wiped instead. playing is
		// already false in both cases, so the player stays out until PlayerStart brings them back.
		if (PlayerInfo.instances[num].lives > 0)
		{
			PlayerInfo.instances[num].lives--;
		}
		else
		{
			Score.instances[num].score = 0;
		}
	}
	
	void Update () {
	}
}
