/*
 * Second stage. OnEnter runs Reset, which shows a Game1Player and a Game1Goal only for the players
 * who are playing. Game1Goal records the winner and calls GameWon, which moves the camera and the
 * active object on to nextGame.
 */
using UnityEngine;
using Rewired;

public class Game1 : GameBase {
	public static Game1 instance;
	public Game1Player[]players;
	public Game1Goal[] goals;
	public int winPoints = 500;
	public Game1Player winningPlayer;
	public Game1Goal winningGoal;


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
			// goals shares the players index, so a player's goal is hidden whenever that player is
			// not playing.
			goals[i].gameObject.SetActive(PlayerInfo.instances[i].playing);
		}
	}

	public void GameWon()
	{
		TransitionCamera.instance.StartTransition(nextGame.myCameras[activeCam].camera);
		gameObject.SetActive(false);
		nextGame.gameObject.SetActive(true);
		Transition(this, nextGame);
	}
	
	public override void PlayerStart(int rewiredPlayerID)
	{
		players[rewiredPlayerID].gameObject.SetActive(true);
		goals[rewiredPlayerID].gameObject.SetActive(true);
		base.PlayerStart(rewiredPlayerID);
	}

	void Update () {
	}
}
