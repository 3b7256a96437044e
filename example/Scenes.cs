/*
 * Builds the two scenes that Engine.Load runs by name: ATitle, with input, a main camera and the
 * title logic, and AGame, with the HUD, bullets and four chained games laid out on the z = 0 plane
 * and watched from z -20. Register gives each builder to Engine and prints a line first, so every
 * load shows in the output. Builders run while Engine is building, so no script wakes until the
 * builder returns; scripts then wake in creation order, and objects made inactive stay asleep. The
 * static texts and lifeIcons lists outlive each load, so each builder clears them before refilling
 * them for Program's screen dump.
 */
using System;
using System.Collections.Generic;
using Rewired;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part: the two scenes, ATitle and AGame, built from the game's own classes as the
/// editor's scene files would hold them. Art is blank meshes.
/// </summary>
public static class Scenes
{
	/// <summary>The layer of balls and enemies, which bullets hit.</summary>
	public const int TargetLayer = 8;

	/// <summary>The HUD of the scene last built, for the screen.</summary>
	public static readonly List<Text> texts = new List<Text>();
	/// <summary>
	/// Three icons per player in AGame; Program groups them by playerID and counts those whose
	/// Image is enabled.
	/// </summary>
	public static readonly List<LifeIndicator> lifeIcons = new List<LifeIndicator>();

	public static void Register()
	{
		// A second Register under the same name replaces the first. The line is printed before
		// building, so a load that Application.LoadLevel queues for the end of a frame also
		// appears in the output.
		Engine.Register("ATitle", () => { Console.WriteLine("level: ATitle"); Title(); });
		Engine.Register("AGame", () => { Console.WriteLine("level: AGame"); Game(); });
	}

	/// <summary>
	/// The parent is set before the local pose, so the position is relative to the parent.
	/// SetActive comes last, and since Engine.Refresh does nothing while building, an inactive
	/// object's scripts are not woken when the scene loads.
	/// </summary>
	static GameObject Obj(string name, Vector3 position, Transform parent = null, bool active = true)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localPosition = position;
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// z defaults to 0, so the 2D layouts below lie in the plane that the cameras at z -20 look at
	/// along +z.
	/// </summary>
	static Vector3 At(float x, float y, float z = 0) => new Vector3(x, y, z);

	/// <summary>
	/// With the default 60° from z -20, the view at z = 0 reaches about ±11.5 in y (20·tan 30°) and
	/// ±20.5 in x (times 16/9). These are the reference numbers for the layouts below.
	/// </summary>
	static Camera Cam(string name, Vector3 position, Transform parent, float fov = 60)
	{
		Camera cam = Obj(name, position, parent).AddComponent<Camera>();
		cam.fieldOfView = fov;
		return cam;
	}

	/// <summary>
	/// Each call makes three new meshes, so every paddle and the ball get their own array.
	/// </summary>
	static Mesh[] Meshes() => new[] { new Mesh { name = "stage0" }, new Mesh { name = "stage1" }, new Mesh { name = "stage2" } };

	/// <summary>A rigidbody with a box collider, or a sphere one (radius 0.5) for a ball.</summary>
	static T Body<T>(GameObject go, Vector3 size, int layer = 0) where T : Component
	{
		// Only the box collider uses the size argument. A target-layer object gets a sphere, so
		// its size is ignored.
		go.AddComponent<Rigidbody>();
		if (layer == TargetLayer) go.AddComponent<SphereCollider>();
		else go.AddComponent<BoxCollider>().size = size;
		go.layer = layer;
		// The script is added after its body and collider, and it is what the caller gets back.
		return go.AddComponent<T>();
	}

	static Game3AngryBall Ball(string name, Vector3 position, Transform parent, bool active)
	{
		// Used for both the live angry ball (active) and the seeker template (inactive), so both
		// get maxVelocity 20.
		GameObject go = Obj(name, position, parent, active);
		go.AddComponent<MeshFilter>().sharedMesh = new Mesh();
		Game3AngryBall ball = Body<Game3AngryBall>(go, Vector3.one, TargetLayer);
		ball.maxVelocity = 20;
		return ball;
	}

	static void Title()
	{
		// Engine.Load destroys objects but leaves these lists alone. The title adds nothing to
		// them, so the dump shows no text or lives lines there.
		texts.Clear();
		lifeIcons.Clear();
		// Made first, so it is first in creation order and wakes before every other script.
		// InputManager_Base.Awake sets ReInput.players, and Program.Frames checks that before it
		// feeds input.
		Obj("InputManager", Vector3.zero).AddComponent<InputManager>();
		// Camera.main picks an enabled Camera on an active object with this tag; Program.Screen
		// reads it at the end.
		Cam("Main Camera", At(0, 0, -20), null).gameObject.tag = "MainCamera";
		Obj("TitleLogic", Vector3.zero).AddComponent<TitleLogic>();
	}

	static void Game()
	{
		texts.Clear();
		lifeIcons.Clear();
		Obj("InputManager", Vector3.zero).AddComponent<InputManager>();

		// Its Camera is disabled and untagged, so Camera.main never picks it. The linear curve
		// returns its clamped time, for example 0.25 gives 0.25 and 2 gives 1.
		GameObject transitionObject = Obj("TransitionCamera", At(0, 0, -20));
		transitionObject.AddComponent<Camera>().enabled = false;
		transitionObject.AddComponent<TransitionCamera>().lerp = AnimationCurve.Linear(0, 0, 1, 1);

		Camera main = Cam("Main Camera", At(0, 0, -20), null);
		main.gameObject.tag = "MainCamera";
		main.gameObject.AddComponent<CameraShake>();

		// At z 50 it lies far behind the play plane. Its three frames each put a renderer into
		// renderables, in order.
		GameObject explosion = Obj("Explosion", At(0, 0, 50));
		Explosion exp = explosion.AddComponent<Explosion>();
		exp.renderables = new MeshRenderer[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject frame = Obj("Frame" + i, Vector3.zero, explosion.transform);
			frame.AddComponent<MeshFilter>().sharedMesh = new Mesh();
			exp.renderables[i] = frame.AddComponent<MeshRenderer>();
		}

		PlaylistController music = Obj("Music", Vector3.zero).AddComponent<PlaylistController>();

		// Player infos, scores and life icons are indexed 0-3, the same ids that Program.Frames
		// feeds as "0:" to "3:".
		for (int i = 0; i < 4; i++)
		{
			PlayerInfo info = Obj("PlayerInfo" + i, Vector3.zero).AddComponent<PlayerInfo>();
			info.rewiredPlayerID = i;
			info.lives = 3;
		}
		for (int i = 0; i < 4; i++)
		{
			GameObject go = Obj("Score" + i, Vector3.zero);
			// The Text is registered in texts, so the dump prints it as "Score<i>" followed by its
			// text.
			texts.Add(go.AddComponent<Text>());
			go.AddComponent<Score>().rewiredPlayerID = i;
		}
		for (int i = 0; i < 4; i++)
		{
			// life runs 0..2, three per player to match lives = 3, twelve icons in all.
			for (int life = 0; life < 3; life++)
			{
				GameObject go = Obj("Life" + i + "_" + life, Vector3.zero);
				go.AddComponent<Image>();
				LifeIndicator icon = go.AddComponent<LifeIndicator>();
				icon.playerID = i;
				icon.life = life;
				lifeIcons.Add(icon);
			}
		}

		BulletManager bullets = Obj("BulletManager", Vector3.zero).AddComponent<BulletManager>();
		// The bullet template is an inactive child of the manager, so it never wakes where it
		// stands. Engine.Copy gives a copy the same active flag.
		bullets.bullet = Obj("Bullet", Vector3.zero, bullets.transform, false);
		bullets.bullet.AddComponent<Bullet>();
		// 1 << 8 = 256, so only the target layer is in the mask: the balls and the enemy
		// templates.
		bullets.hitMask = 1 << TargetLayer;
		bullets.radius = 0.3f;
		bullets.velocity = 30;
		bullets.range = 25;

		// Only Game0 starts active. The other three are built inactive and stay asleep at load.
		Game0 g0 = Obj("Game0", Vector3.zero).AddComponent<Game0>();
		Game1 g1 = Obj("Game1", Vector3.zero, null, false).AddComponent<Game1>();
		Game2 g2 = Obj("Game2", Vector3.zero, null, false).AddComponent<Game2>();
		Game3 g3 = Obj("Game3", Vector3.zero, null, false).AddComponent<Game3>();
		// The games are linked in order, 0 to 3, through nextGame.
		g0.nextGame = g1;
		g1.nextGame = g2;
		g2.nextGame = g3;
		BuildGame0(g0, music);
		BuildGame1(g1);
		BuildGame2(g2);
		BuildGame3(g3, bullets);
	}

	/// <summary>Player 0's camera, player 1's, then the shared one.</summary>
	static Camera[] MyCameras(Transform root, float zoom) => new[]
	{
		Cam(root.name + "Cam0", At(zoom, 0, -20 + zoom), root),
		Cam(root.name + "Cam1", At(-zoom, 0, -20 + zoom), root),
		Cam(root.name + "Shared", At(0, 0, -20), root),
	};

	/// <summary>
	/// Indexed like the players: 0 right, 1 left, 2 up, 3 down. The x sides (indices below 2) are
	/// placed farther out below (9-10) than the y sides (6-7).
	/// </summary>
	static readonly Vector3[] sides = { Vector3.right, Vector3.left, Vector3.up, Vector3.down };

	static void BuildGame0(Game0 g0, PlaylistController music)
	{
		Transform root = g0.transform;
		// Zoom 4 puts player 0's camera at (4, 0, -16) and player 1's at (-4, 0, -16). Each is 4
		// units closer, so it sees y only to about ±9.2 at z = 0.
		g0.myCameras = MyCameras(root, 4);
		g0.originalCamera = Cam("Game0Original", At(0, 0, -20), root);
		g0.fakeCamera = Cam("Game0Fake", At(0, 2, -16), root, 50);
		g0.fakePlayer = Obj("FakePlayer", At(0, 2), root);
		g0.fakePlayer.AddComponent<MeshFilter>().sharedMesh = new Mesh();
		g0.players = new Game0Player[4];
		for (int i = 0; i < 4; i++)
		{
			// Inactive and three units out on the player's side, for example player 2 at (0, 3).
			g0.players[i] = Obj("Game0Player" + i, sides[i] * 3, root, false).AddComponent<Game0Player>();
			g0.players[i].rewiredPlayerID = i;
		}
		g0.music = music;
	}

	static void BuildGame1(Game1 g1)
	{
		Transform root = g1.transform;
		g1.myCameras = MyCameras(root, 4);
		g1.players = new Game1Player[4];
		g1.goals = new Game1Goal[4];
		// Each player starts beside the centre, off the others' lanes, and races to its own side.
		Vector3[] lanes = { At(1, 2), At(-1, -2), At(-2, 1), At(2, -1) };
		for (int i = 0; i < 4; i++)
		{
			g1.players[i] = Body<Game1Player>(Obj("Game1Player" + i, lanes[i], root), Vector3.one);
			g1.players[i].rewiredPlayerID = i;
			g1.players[i].accel = 6;
			g1.players[i].maxSpeed = 10;
			// The goal is seven units past the start along the player's side. Player 0 goes from
			// (1, 2) to (8, 2), and player 2 from (-2, 1) to (-2, 8).
			GameObject goal = Obj("Game1Goal" + i, lanes[i] + sides[i] * 7, root);
			goal.AddComponent<BoxCollider>();
			g1.goals[i] = goal.AddComponent<Game1Goal>();
		}
	}

	static Game2Wall[] Walls(Transform root)
	{
		var walls = new Game2Wall[4];
		for (int i = 0; i < 4; i++)
		{
			// Side walls at x ±10 span y -7..7. The top and bottom walls at y ±7 span x -11..11,
			// which covers the side walls' outer faces at ±10.5, so the corners are closed.
			GameObject wall = Obj(root.name + "Wall" + i, i < 2 ? sides[i] * 10 : sides[i] * 7, root);
			wall.AddComponent<BoxCollider>().size = i < 2 ? At(1, 14, 1) : At(22, 1, 1);
			walls[i] = wall.AddComponent<Game2Wall>();
		}
		return walls;
	}

	static void BuildGame2(Game2 g2)
	{
		Transform root = g2.transform;
		g2.myCameras = MyCameras(root, 3);
		g2.players = new Game2Player[4];
		g2.killBoxes = new Game2KillBox[4];
		for (int i = 0; i < 4; i++)
		{
			// Paddles sit one unit inside the walls, at x ±9 and y ±6. Side paddles are tall (0.5
			// × 3) and the top and bottom ones are wide (3 × 0.5).
			GameObject paddle = Obj("Game2Player" + i, i < 2 ? sides[i] * 9 : sides[i] * 6, root);
			MeshFilter mesh = paddle.AddComponent<MeshFilter>();
			Game2Player player = Body<Game2Player>(paddle, i < 2 ? At(0.5f, 3, 1) : At(3, 0.5f, 1));
			player.rewiredPlayerID = i;
			player.myMesh = mesh;
			player.meshes = Meshes();
			// The paddle starts on the first of its own three meshes.
			mesh.sharedMesh = player.meshes[0];
			player.accel = 40;
			player.maxSpeed = 8;
			g2.players[i] = player;

			// Kill boxes lie just outside the walls, at x ±12 and y ±9. Each is 30 long, so it
			// covers the whole side.
			GameObject killBox = Obj("Game2KillBox" + i, sides[i] * (i < 2 ? 12 : 9), root);
			killBox.AddComponent<BoxCollider>().size = i < 2 ? At(2, 30, 1) : At(30, 2, 1);
			g2.killBoxes[i] = killBox.AddComponent<Game2KillBox>();
		}
		g2.walls = Walls(root);

		GameObject ballObject = Obj("Game2Ball", Vector3.zero, root);
		ballObject.AddComponent<MeshFilter>();
		// On the target layer, so the ball gets a sphere collider and is inside the bullets' hit
		// mask.
		g2.ball = Body<Game2Ball>(ballObject, Vector3.one, TargetLayer);
		g2.ball.meshes = Meshes();
		g2.ball.speed = 8;
		g2.ball.hitBoost = 1;
		g2.ball.maxVelocity = 16;
		g2.ball.ballRespawnOffset = 3;
	}

	static void BuildGame3(Game3 g3, BulletManager bullets)
	{
		Transform root = g3.transform;
		// One camera shows the whole arena, for either player and both.
		Camera cam = Cam("Game3Cam", At(0, 0, -20), root);
		// Every slot holds the same camera at (0, 0, -20), so each slot gives the same view.
		g3.myCameras = new[] { cam, cam, cam };
		g3.players = new Game3Player[4];
		g3.spawnPoints = new Transform[4];
		Transform[] pivots = new Transform[4];
		// Each z turn points the ship's local up at the centre. Player 0 at (9, 0) turned 90° gets
		// (-1, 0), player 1 turned -90° gets (1, 0), player 2 turned 180° gets (0, -1), and player
		// 3 keeps (0, 1).
		float[] facing = { 90, -90, 180, 0 };
		for (int i = 0; i < 4; i++)
		{
			Vector3 position = i < 2 ? sides[i] * 9 : sides[i] * 6;
			Quaternion rotation = Quaternion.Euler(0, 0, facing[i]);
			g3.spawnPoints[i] = Obj("SpawnPoint" + i, position, root).transform;
			// The spawn point keeps the pose the ship starts with.
			g3.spawnPoints[i].rotation = rotation;

			GameObject ship = Obj("Game3Player" + i, position, root);
			ship.transform.rotation = rotation;
			Game3Player player = Body<Game3Player>(ship, Vector3.one);
			player.rewiredPlayerID = i;
			player.bulletManager = bullets;
			player.accel = 30;
			player.maxSpeed = 8;
			pivots[i] = Obj("Pivot" + i, Vector3.zero, ship.transform).transform;
			// The muzzle and flash sit one unit along the pivot's local up, which is in front of
			// the ship.
			player.muzzle = Obj("Muzzle" + i, At(0, 1), pivots[i]).transform;
			GameObject flash = Obj("MuzzleFlash" + i, At(0, 1), pivots[i]);
			flash.AddComponent<MeshRenderer>();
			flash.AddComponent<MuzzleFlash>();
			Obj("Trail" + i, Vector3.zero, ship.transform).AddComponent<Trail>().trackThis = ship.transform;
			g3.players[i] = player;
		}
		// Only players 0 and 1 have their pivots listed, one in each array.
		g3.playerPivots1 = new[] { pivots[0] };
		g3.playerPivots2 = new[] { pivots[1] };
		g3.pivotType = AnimationCurve.Linear(0, 0, 1, 1);
		g3.pivotAmount = 90;
		g3.walls = Walls(root);
		g3.wallClearDistances = new float[] { 25, 25, 25, 25 };

		g3.angryBall = Ball("AngryBall", Vector3.zero, root, true);
		g3.angryBall.accel = 10;
		g3.angryBall.clearDistance = 8;

		// At x -24 the command is past the left edge of the view (about -20.5 at z = 0). Both of
		// its directions are +x.
		SeekerCommand command = Obj("SeekerCommand", At(-24, 4), root).AddComponent<SeekerCommand>();
		command.prefab = Ball("Seeker", Vector3.zero, command.transform, false);
		// Unlike the live ball, this inactive template has the Destroy kill option and accel 1
		// instead of 10.
		command.prefab.exactly = Game3AngryBall.OnKillDoWhat.Destroy;
		command.prefab.accel = 1;
		command.prefab.clearDistance = 8;
		// The targets are the four ships' GameObjects, in player order.
		command.targets = Array.ConvertAll(g3.players, p => p.gameObject);
		command.enterDirection = Vector3.right;
		command.exitDirection = Vector3.right;
		command.randomAngleMin = -10;
		command.randomAngleMax = 10;
		command.launches = 2;
		command.launchInterval = 1;
		command.burstSize = 3;
		command.burstInterval = 0.4f;
		g3.seekerCommands = new[] { command };

		ShmupDoomTrack track = Obj("DoomTrack", Vector3.zero, root).AddComponent<ShmupDoomTrack>();
		// Spawner and trigger positions are local to the track, which starts at the origin. The
		// spawners at y 16 and 30 lie above the top of the view (about 11.5), and the trigger at
		// 100 is farther still.
		track.speed = -4;
		g3.doomTrack = track;
		ShmupSinWave sine = Spawner(track, "Sin", At(9, 16)).AddComponent<ShmupSinWave>();
		sine.magnitude = 2;
		sine.wavelength = 0.05f;
		sine.speed = 60;
		ShmupSquareWave square = Spawner(track, "Square", At(-6, 30)).AddComponent<ShmupSquareWave>();
		square.magnitude = 3;
		square.wavelength = 2;
		square.speed = 6;
		Obj("EndGameTrigger", At(0, 100), track.transform).AddComponent<EndGameTrigger>();

		// The starfield at z 30 and BattleBG at z 40 lie behind the play plane, seen from the
		// camera at z -20.
		GameObject starfield = Obj("Starfield", At(0, 0, 30), root);
		g3.starfield = starfield.AddComponent<ParticleSystem>();
		g3.battleBG = Obj("BattleBG", At(0, 0, 40), root);
		g3.battleBG.AddComponent<MeshFilter>().sharedMesh = new Mesh();
		PartyLight light = Obj("Light", At(0, 10, -10), root).AddComponent<PartyLight>();
		light.xSpeed = 0.5f;
		light.ySpeed = 0.3f;
		light.amountX = 10;
		light.amountY = 10;
	}

	/// <summary>A spawner facing down the screen; returns the inactive enemy template it holds.</summary>
	static GameObject Spawner(ShmupDoomTrack track, string kind, Vector3 position)
	{
		GameObject go = Obj(kind + "Spawner", position, track.transform);
		// This replaces the identity local rotation that Obj set.
		go.transform.localRotation = Quaternion.Euler(0, 0, 180);
		ShmupSpawner spawner = go.AddComponent<ShmupSpawner>();
		spawner.giveOrTake = 15;
		spawner.launches = 1;
		spawner.burstSize = 3;
		spawner.burstInterval = 0.6f;
		// The enemy template is an inactive child of its spawner. Unlike a ball it gets no
		// Rigidbody, only a 1.2 × 1.2 box, and it is put on the target layer directly.
		GameObject enemy = Obj(kind + "Enemy", Vector3.zero, go.transform, false);
		enemy.AddComponent<MeshFilter>().sharedMesh = new Mesh();
		enemy.layer = TargetLayer;
		enemy.AddComponent<BoxCollider>().size = At(1.2f, 1.2f, 1);
		ShmupHP hp = enemy.AddComponent<ShmupHP>();
		hp.maxHitpoints = 2;
		hp.exactly = ShmupHP.OnKillDoWhat.Destroy;
		hp.andPlaySoundOnHit = "";
		hp.andPlaySoundOnDeath = "";
		hp.andShakeAmountOnDeath = 0.3f;
		hp.andShakePeriodOnDeath = 0.25f;
		hp.awardPointsOnDeath = 100;
		enemy.AddComponent<ShmupKillOnCollide>();
		ShmupScreenDestroyer destroyer = enemy.AddComponent<ShmupScreenDestroyer>();
		destroyer.killDown = destroyer.killLeft = destroyer.killRight = true;
		enemy.AddComponent<ShmupRotator>().rotateHow = At(0, 0, 90);
		spawner.prefab = enemy;
		return enemy;
	}
}
