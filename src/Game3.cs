/*
 * Runs a staged mini-game as a state machine in which Update moves through AngryBall, Seekers,
 * Transition and VerticalScroll, and each stage switches to the next once its exit condition
 * holds. Players and walls share slot indices, so an active player hides the wall in its slot and
 * a dead or absent player shows it. Reset, called from OnEnter, records the wall start positions
 * that the AngryBall stage then pushes outward from.
 */
using UnityEngine;

public class Game3 : GameBase
{
	public static Game3 instance;
	public Game3Player[] players;
	public Game2Wall[] walls;
	public Vector3[] wallPositions;
	public Vector3[] wallOffsets;
	public Game3AngryBall angryBall;
	public float wallClearSpeed = 1f;
	public float[] wallClearDistances;
	public float wallClearProgress = 0f;
	public Transform[] playerPivots1;
	public Transform[] playerPivots2;
	public float pivotProgress = 0f;
	public AnimationCurve pivotType;
	public float pivotAmount = 45f;
	public float pivotSpeed = 2f;
	public Transform[] spawnPoints;

	public SeekerCommand[] seekerCommands;
	public ShmupDoomTrack doomTrack;

	public enum Stages
	{
		AngryBall,
		Seekers,
		Transition,
		VerticalScroll
	};

	public Stages stage;
	public ParticleSystem starfield;
	public GameObject battleBG;


	void Awake()
	{
		instance = this;
	}

	protected override void OnEnter()
	{
		base.OnEnter();
		Reset();
	}

	private void Reset()
	{
		// The loop runs over players.Length but also indexes walls and PlayerInfo.instances, so
		// those arrays must be at least as long as players.
		for (var i = 0; i < players.Length; i++)
		{
			players[i].gameObject.SetActive(PlayerInfo.instances[i].playing);
			walls[i].gameObject.SetActive(!PlayerInfo.instances[i].playing);
		}
		// Start positions are captured here after walls are toggled, and every later offset is
		// measured from them.
		wallPositions = new Vector3[walls.Length];
		wallOffsets = new Vector3[walls.Length];
		for (int i = 0; i < walls.Length; i++)
		{
			wallPositions[i] = walls[i].transform.position;
		}
		angryBall.Reset();
		starfield.gameObject.SetActive(false);
		battleBG.gameObject.SetActive(false);
		RenderSettings.fog = false;
	}

	public void GameWon ()
	{
	}

	public override void PlayerStart(int rewiredPlayerID)
	{
		players[rewiredPlayerID].gameObject.SetActive(true);
		walls[rewiredPlayerID].gameObject.SetActive(false);
		// The player is placed at its slot's spawn point before the base call runs.
		players[rewiredPlayerID].transform.position = spawnPoints[rewiredPlayerID].position;
		players[rewiredPlayerID].transform.rotation = spawnPoints[rewiredPlayerID].rotation;
		base.PlayerStart(rewiredPlayerID);
	}

	public void KillPlayer(int num)
	{
		players[num].Reset();
		players[num].gameObject.SetActive(false);
		walls[num].gameObject.SetActive(true);
		// explosion
		var burning = Instantiate(Explosion.prefab.gameObject, players[num].transform.position, Quaternion.identity) as GameObject;
		burning.transform.localScale = Vector3.one * 20f;
		var explosion = burning.GetComponent<Explosion>();
		explosion.iAmPrefab = false;
		PlayerInfo.instances[num].playing = false;
		// Each death costs a life while any remain, and a death at zero lives clears the score
		// instead.
		if (PlayerInfo.instances[num].lives > 0)
		{
			PlayerInfo.instances[num].lives--;
		}
		else
		{
			Score.instances[num].score = 0;
		}
	}

	void Update()
	{
		switch (stage)
		{
			case Stages.AngryBall:
				// move walls away from center
				wallClearProgress += Time.deltaTime * wallClearSpeed;
				if (wallClearProgress > 1f)
				{
					wallClearProgress = 1f;
				}
				for (int i = 0; i < walls.Length; i++)
				{
					// Each wall moves outward along the line from the world origin to its start
					// position. For example, a clear distance of 10 at progress 0.5 moves it 5
					// units. A wall starting at the origin has a zero direction and stays put.
					wallOffsets[i] = wallPositions[i].normalized * (wallClearDistances[i] * wallClearProgress);
					walls[i].transform.position = wallPositions[i] + wallOffsets[i];
				}
				// exit condition
				if (angryBall == null || !angryBall.gameObject.activeSelf)
				{
					stage = Stages.Seekers;
				}
				break;
			case Stages.Seekers:
				// enable seeker commands
				// exit condition: go through all commands, spawn or have done or nah.
				bool everythingIsDone = true;
				foreach (var command in seekerCommands)
				{
					command.go = true;
					// A command counts as unfinished while it still has spawns alive or is in
					// Idle, Burst or Interval. Setting go every frame is harmless.
					if (command.spawns.Count > 0 || command.state == SeekerCommand.States.Idle || command.state == SeekerCommand.States.Burst || command.state == SeekerCommand.States.Interval)
					{
						everythingIsDone = false;
					}

				}
				if (everythingIsDone)
				{
					// Only players 0 and 1 are checked, and if neither is active the stage remains
					// Seekers.
					if (players[0].gameObject.activeSelf || players[1].gameObject.activeSelf)
					{
						stage = Stages.Transition;
						starfield.gameObject.SetActive(true);
						battleBG.gameObject.SetActive(true);
						RenderSettings.fog = true;
					}
				}
				break;
			case Stages.Transition:
				// pivot players, transition to shmup
				// normalize to 0 / 1
				bool finished = false;
				// Progress is clamped to 1, so with pivotSpeed 2 the pivot takes half a second.
				pivotProgress += pivotSpeed * Time.deltaTime;
				if (pivotProgress > 1f)
				{
					pivotProgress = 1f;
					finished = true;
				}
				foreach (var pivot in playerPivots1)
				{
					// The two pivot sets get opposite z angles and rotate as mirror images,
					// reaching plus or minus pivotAmount when the curve evaluates to 1.
					pivot.localRotation = Quaternion.Euler(0f, 0f, -pivotType.Evaluate(pivotProgress) * pivotAmount);
				}
				foreach (var pivot in playerPivots2)
				{
					pivot.localRotation = Quaternion.Euler(0f, 0f, pivotType.Evaluate(pivotProgress) * pivotAmount);
				}
				if (finished)
				{
					stage = Stages.VerticalScroll;
				}
				break;
			case Stages.VerticalScroll:
				// Nothing in this class leaves VerticalScroll, so go is set again on every frame.
				doomTrack.go = true;
				break;
		}
	}
}
