/*
 * Spins this object every frame, advancing each local Euler angle by rotateHow degrees per second.
 */
using UnityEngine;

public class ShmupRotator : MonoBehaviour {

	public Vector3 rotateHow;

	private float x = 0;
	private float y = 0;
	private float z = 0;

	void Update () {
		x += rotateHow.x * Time.deltaTime;
		// Wrapping by 360 keeps the angle bounded without changing the resulting rotation.
		if(x > 360) x -= 360;
		if(x < -360) x += 360;

		y += rotateHow.y * Time.deltaTime;
		if(y > 360) y -= 360;
		if(y < -360) y += 360;

		z += rotateHow.z * Time.deltaTime;
		if(z > 360) z -= 360;
		if(z < -360) z += 360;

		transform.localRotation = Quaternion.Euler( x, y, z);
	}

}
