/*
 * Drives the rigidbody by adding accel for each second a button is held to its velocity, then caps
 * the speed at maxSpeed.
 */
using UnityEngine;
using Rewired;


public class Game1Player : MonoBehaviour {
	private Rewired.Player player; // The Rewired player
	public int rewiredPlayerID;
	public float accel = 1;
	public float maxSpeed = 5;

	// Use this for initialization
	void Start () {
		player = ReInput.players.GetPlayer(rewiredPlayerID);
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 vel = rigidbody.velocity;

		// Each id gets one direction only: 0 right, 1 left, 2 up and 3 down. Any other id gets no
		// input but is still capped.
		if (rewiredPlayerID == 2 )	// player 3
		{
			if (player.GetButton("Up")) {
				vel += Vector3.up * accel * Time.deltaTime;
			}
		}
		
		if (rewiredPlayerID == 3 )	// player 4
		{
			if (player.GetButton("Down")) {
				vel += Vector3.down * accel * Time.deltaTime;
			}
		}
		
		if (rewiredPlayerID ==1 )	// player 2
		{
			if (player.GetButton("Left")) {
				vel += Vector3.left * accel * Time.deltaTime;
			}
		}

		if (rewiredPlayerID == 0 ) // player 1
		{
			if (player.GetButton("Right")) {
				vel += Vector3.right * accel * Time.deltaTime;
			}
		}

		// For example, with maxSpeed 5 a velocity of (4,4), length 5.66, is rescaled to about
		// (3.54,3.54).
		if (vel.magnitude > maxSpeed)
		{
			vel = vel.normalized * maxSpeed;
		}
		rigidbody.velocity = vel;
	}
}
