/*
 * Adds held input to the rigidbody velocity and caps it at maxSpeed. Ids 0 and 1 move vertically,
 * and 2 and 3 move horizontally. Ids 0 and 1 can also fire to nudge the ball away from themselves.
 * Game2Ball calls HitBall and NextMesh on each touch, and Game2.KillPlayer calls ResetMesh.
 */
using UnityEngine;
using Rewired;

public class Game2Player : MonoBehaviour {
	private Rewired.Player player; // The Rewired player
	public int rewiredPlayerID;
	public MeshFilter myMesh;
	public Mesh[] meshes;
    public int currentMesh;
    public int currentHits;

	
	
	public float accel = 1;
	public float maxSpeed = 5;
	public bool doMeshProgression = true;
	public int hitsPerChange = 2;

	// Use this for initialization
	void Start () {
		player = ReInput.players.GetPlayer(rewiredPlayerID);
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 vel = rigidbody.velocity;

		if (rewiredPlayerID == 0 || rewiredPlayerID == 1)	// player 1 or 2
		{
			if (player.GetButton("Up")) {
				vel += Vector3.up * accel * Time.deltaTime;
			}
		}
		
		if (rewiredPlayerID == 0 || rewiredPlayerID == 1)	 // player 1 or 2
		{
			if (player.GetButton("Down")) {
				vel += Vector3.down * accel * Time.deltaTime;
			}
		}
		
		if (rewiredPlayerID == 2 || rewiredPlayerID == 3)	// player 3 or 4
		{
			if (player.GetButton("Left")) {
				vel += Vector3.left * accel * Time.deltaTime;
			}
		}
		
		if (rewiredPlayerID == 2 || rewiredPlayerID == 3)		// player 3 or 4
		{
			if (player.GetButton("Right")) {
				vel += Vector3.right * accel * Time.deltaTime;
			}
		}

		if (rewiredPlayerID < 2 )	// player 1 or 2
		{
			if (player.GetButtonDown("Fire")) {
				Vector3 ballVelocity = Game2.instance.ball.rigidbody.velocity;
				// Adds one unit of velocity to the ball along the line from this player to it,
				// wherever the ball is. The ball's stored speed is unchanged, so its next wall
				// bounce rescales the ball back to that speed.
				ballVelocity+= (Game2.instance.ball.transform.position-transform.position).normalized;
				Game2.instance.ball.rigidbody.velocity = ballVelocity;
			}
		}
		
		if (vel.magnitude > maxSpeed)
		{
			vel = vel.normalized * maxSpeed;
		}
		rigidbody.velocity = vel;
	}

	public void NextMesh()
	{
		if (doMeshProgression)
		{
			currentHits ++;
			
			if (currentHits == hitsPerChange)
			{
				currentHits = 0;
				// The mesh stops at the second-to-last entry and never reaches the last. Once it
				// is there, currentHits is set one short so every later hit lands here again, and
				// Game2Ball checks this index before taking its own winning step.
				if (currentMesh != meshes.Length-2)
				{
					currentMesh ++;
					
					if (currentMesh == meshes.Length)
					{
						currentMesh = meshes.Length-1;
					}
					myMesh.sharedMesh = meshes[currentMesh];
					
					MasterAudio.PlaySoundAndForget("Evolve01");
				}
				else
				{
					currentHits = hitsPerChange-1;
				}
			}
		}
	}

	public void ResetMesh()
	{
		currentMesh = 0;
		myMesh.sharedMesh = meshes[currentMesh];
	}

	void OnCollisionEnter(Collision collision)
	{
		Game2Wall wall = collision.gameObject.GetComponent<Game2Wall>();
		if (wall != null)
		{
			// Hitting a wall stops the player dead.
			rigidbody.velocity = Vector3.zero;
			return;
		}
	}

	public void HitBall()
	{
		Score.instances[rewiredPlayerID].score += Game2.instance.hitBallPoints;
	}
}
