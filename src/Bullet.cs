/*
 * Per-bullet state that BulletManager reads for movement, hit sweeps and range.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

	[HideInInspector]
	public Vector3 prevPosition;
	[HideInInspector]
	public Vector3 originalPosition;
	[HideInInspector]
	public Vector3 addedVelocity;
	[HideInInspector]
	public GameObject owner;
}
