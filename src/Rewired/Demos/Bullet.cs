using UnityEngine;




namespace Rewired.Demos {
// The following line prevents this object from being visible when you use the Rewired Window > Object Creation Tool:

[AddComponentMenu("")]

public class Bullet : MonoBehaviour {

	
	private bool die;
	private float deathTime;
	
	public float lifeTime = 3f;

	// Use this for initialization
	void Start () {
		
		// A lifeTime of zero or less leaves die false, so the timer never destroys this bullet.
		if (lifeTime > 0f) {
			// Spawned at time 5 with lifeTime 3, it is destroyed on the first frame at or after 8.
			deathTime = Time.time + lifeTime;
			die = true;
		}
		
		
	}
	
	// Update is called once per frame
	void Update () {

		// kill us off if we should end now
		if (die && Time.time >= deathTime) {
			Destroy (gameObject);
		}
		
	}
}

}
