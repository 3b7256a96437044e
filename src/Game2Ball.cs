/*
 * Sorts each collision by what it hit, a Game2Player, a Game2Wall or a Game2KillBox, and each
 * branch returns. A player hit scores for that player, raises the stored speed toward maxVelocity
 * and steps both the ball's and the player's meshes; reaching the last ball mesh wins the stage. A
 * kill box knocks out the matching player and relaunches the ball near the centre, and BulletHit
 * adds a share of a bullet's velocity.
 */
using UnityEngine;

public class Game2Ball : MonoBehaviour {

	public Mesh[] meshes;
	public int currentMesh;
	public Game2Player lastPlayerHit;
	public int currentHits;
	public float hitBoost = 10;
	public float maxVelocity = 500;
	public float speed = 100;
	public float ballRespawnOffset = 5;


	public bool doMeshProgression = true;
	public float bulletTransferVelocity = 0.5f;
	public int hitsPerChange = 2;

	public void Reset()
	{
		lastPlayerHit = null;
		currentMesh = 0;
		MeshFilter me = GetComponent<MeshFilter>();
		me.sharedMesh = meshes[currentMesh];
	}

	void OnCollisionEnter(Collision collision)
	{
		Game2Player player = collision.gameObject.GetComponent<Game2Player>();
		if (player != null)
		{

			lastPlayerHit = player;
			player.HitBall();

			// The push direction is the player's position mirrored in x with y dropped; for
			// example, a player at (-8,3,0) gives (8,0,0).
			Vector3 dir = player.transform.position;
				dir.x = -dir.x;

			dir.y = 0;
			Vector3 velocity = rigidbody.velocity;
			velocity += hitBoost * dir.normalized;

			// Vertical speed is cut to a third before renormalising, so after a player hit the
			// ball travels mostly sideways.
			velocity.y *=0.333f;

			speed += hitBoost;
			if (speed > maxVelocity)
			{
				speed = maxVelocity;
			}

			// speed persists between hits, so each player hit raises the ball's set speed by
			// hitBoost until it reaches maxVelocity; with the defaults, 100 becomes 110.
			velocity = velocity.normalized * speed;
				
			rigidbody.velocity = velocity;
			if (doMeshProgression)
			{
				currentHits ++;
				if (currentHits == hitsPerChange)
				{
					currentHits = 0;

					// The step from the second-to-last mesh to the winning one is only allowed
					// when the hitting player already sits on its own second-to-last mesh.
					// Otherwise currentHits is left one short, so the very next hit tries again.
					if (currentMesh != meshes.Length-2 || player.currentMesh == player.meshes.Length-2)
					{
						currentMesh ++;

						if (currentMesh == meshes.Length)
						{
							currentMesh = meshes.Length-1;
						}
						MeshFilter me = GetComponent<MeshFilter>();
						me.sharedMesh = meshes[currentMesh];

						MasterAudio.PlaySoundAndForget("Evolve01");
					}
					else
					{
						currentHits = hitsPerChange-1;
					}
				}
			}
			player.NextMesh();
			MasterAudio.PlaySoundAndForget("ExplosionLargeOption2WithDebris");

			// The last ball mesh ends the stage with a stronger shake than an ordinary hit.
			if (currentMesh == meshes.Length-1)
			{
				CameraShake.Shake(0.5f, 0.25f);
				Game2.instance.GameWon();
			}
			else
			{
				CameraShake.Shake(0.3f, 0.25f);

			}
			return;
		}
		
		Game2Wall wall = collision.gameObject.GetComponent<Game2Wall>();
		if (wall != null)
		{

			Vector3 velocity = rigidbody.velocity;

			// A wall bounce keeps the physics direction but restores the stored speed, so the ball
			// loses no speed against walls.
			velocity = velocity.normalized * speed;
			
			rigidbody.velocity = velocity;
			MasterAudio.PlaySoundAndForget("Bounce01");
			CameraShake.Shake(0.15f, 0.25f);
			return;
		}

		Game2KillBox kb = collision.gameObject.GetComponent<Game2KillBox>();
		if (kb != null)
		{

			CameraShake.Shake(0.5f, 0.25f);

			if (doMeshProgression)
			{
				// reset the ball mesh
				currentMesh = 0;
				MeshFilter me = GetComponent<MeshFilter>();
				me.sharedMesh = meshes[currentMesh];
			}

			transform.position = Vector3.zero;
			Vector3 velocity = rigidbody.velocity;
			// After a kill the ball restarts from the origin at half maxVelocity (250 with the
			// defaults), shifted by ballRespawnOffset in a direction fixed per box and sent off on
			// a fixed diagonal.
			speed = maxVelocity * 0.5f;

			// Kill boxes match players by index, so killBoxes[i] knocks out player i. Only boxes 0
			// and 1 spawn an explosion; its clone must have iAmPrefab cleared so that it animates
			// and destroys itself.
			if (kb == Game2.instance.killBoxes[0])
			{
				GameObject go = Instantiate(Explosion.prefab.gameObject, Game2.instance.players[0].transform.position, Quaternion.identity) as GameObject;
				
				go.transform.localScale = Vector3.one * 20;
				Explosion exp = go.GetComponent<Explosion>();
				exp.iAmPrefab = false;

				Game2.instance.KillPlayer(0);
				velocity = Vector3.up + Vector3.left;
				transform.position += Vector3.right * ballRespawnOffset;
			}
			else if (kb == Game2.instance.killBoxes[1])
			{
				GameObject go = Instantiate(Explosion.prefab.gameObject, Game2.instance.players[1].transform.position, Quaternion.identity) as GameObject;
				
				go.transform.localScale = Vector3.one * 20;
				Explosion exp = go.GetComponent<Explosion>();
				exp.iAmPrefab = false;
				Game2.instance.KillPlayer(1);
				velocity = Vector3.down + Vector3.right;
				transform.position += Vector3.left * ballRespawnOffset;
			}
			else if (kb == Game2.instance.killBoxes[2])
			{
				Game2.instance.KillPlayer(2);
				velocity = Vector3.down + Vector3.right;
				transform.position += Vector3.up * ballRespawnOffset;
			}
			else if (kb == Game2.instance.killBoxes[3])
			{
				Game2.instance.KillPlayer(3);
				velocity = Vector3.up + Vector3.left;
				transform.position += Vector3.down * ballRespawnOffset;
			}

			velocity = velocity.normalized * speed;
			rigidbody.velocity = velocity;

			MasterAudio.PlaySoundAndForget("Window_collapse");
			return;
		}
	}

	void BulletHit(BulletManager.HitInfo hitInfo)
	{
		Vector3 velocity = rigidbody.velocity;
		velocity += hitInfo.velocity * bulletTransferVelocity;
		// Unlike a player hit, a bullet replaces speed with the ball's new actual speed, so a
		// bullet against the motion can slow it. For example, velocity (10,0,0) hit by a bullet at
		// (-10,0,0) with transfer 0.5 leaves a speed of 5.
		speed = velocity.magnitude;
		if (speed > maxVelocity)
		{
			speed = maxVelocity;
		}
		velocity = velocity.normalized * speed;
		
		rigidbody.velocity = velocity;
	}

	void Update () {
	} 
}
