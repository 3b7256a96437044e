/*
 * Pools bullet objects, moves the active ones on each physics step, and checks them for hits in a
 * coroutine that spreads the work over frames. Start fills the free list. CreateBullet moves a
 * pooled bullet into the active list, and DestroyBullet returns it. FixedUpdate advances each
 * active bullet. CollideBullet sweeps from a bullet's last checked position to its current one,
 * then either sends a BulletHit message to whatever it strikes or retires the bullet once it is
 * past range.
 */
using UnityEngine;

using System.Collections;

using System.Collections.Generic;







public class BulletManager : MonoBehaviour {



	public GameObject bullet;

	public LayerMask hitMask;

	public float radius;



	public int preCacheHowMany = 100;

	public int collisionTestsPerFrame = 10;



	public float velocity = 10f;

	public float range = 10f;



	private LinkedList<Bullet> freeBullets = new LinkedList<Bullet>();

	private LinkedList<Bullet> activeBullets = new LinkedList<Bullet>();





	public class HitInfo {

	
		public BulletManager manager;

	
		public Bullet bullet;

	
		public Vector3 velocity;
	}







	void Start()

	{


		for (int i=0; i < preCacheHowMany; i++)	AllocateBullet();

		


		StartCoroutine("UpdateBulletCollisions");

	}











	void AllocateBullet()

	{

		GameObject newBullet = Instantiate(bullet) as GameObject;

		newBullet.transform.parent = this.transform;

		newBullet.SetActive(false);



		freeBullets.AddLast(newBullet.GetComponent<Bullet>());

	}



	public void CreateBullet(GameObject owner, Vector3 pos, Quaternion rot, Vector3 vel)

	{

		// An empty pool grows by one instead of failing, so the pool never shrinks.
		if (freeBullets.Count == 0) { AllocateBullet(); print("used more bullets than were pre-cached"); }



		Bullet b = freeBullets.First.Value;

		freeBullets.RemoveFirst();

		

		b.transform.position = pos;

		b.transform.rotation = rot;



		b.addedVelocity = vel;



		b.prevPosition = pos;

		b.originalPosition = pos;



		b.owner = owner;



		b.gameObject.SetActive(true);



		activeBullets.AddLast(b);				

	}





	public void DestroyBullet(Bullet b)
	{	
		activeBullets.Remove(b);
		b.gameObject.SetActive(false);
		freeBullets.AddLast (b);

	}

	



	void FixedUpdate ()

	{

		foreach (Bullet b in activeBullets)

		{

			// Movement is the caller-supplied velocity plus the shared forward speed along the
			// bullet's up axis; for example, a velocity of 10 over a 0.02 s step adds 0.2 units.
			b.transform.position += b.addedVelocity * Time.deltaTime + 
									b.transform.up * (velocity * Time.deltaTime);			

		}

	}	



	IEnumerator UpdateBulletCollisions()

	{



		while (true)

		{


			int doPerFrame = collisionTestsPerFrame;



			LinkedListNode<Bullet> n = activeBullets.First;



			while (n != null)



			{

				



				Bullet b = n.Value;

				// Advance before testing, because CollideBullet may remove b from the active list
				// and detach its node.
				n = n.Next;



				CollideBullet(b);

			

				doPerFrame--;



				// With collisionTestsPerFrame at 10, 25 active bullets take three frames per pass.
				if (doPerFrame == 0)

				{

					yield return null;

					doPerFrame = collisionTestsPerFrame;

				}

			}



			yield return null;

		}



	}



	void CollideBullet(Bullet b)

	{



		// hit detection



		Vector3 dir = b.transform.position - b.prevPosition;

		float dist = dir.magnitude;



		RaycastHit hit;



		bool blastOff = false;



		// try some raycasting



		if (radius == 0f)

		{



			blastOff = Physics.Raycast(b.prevPosition, dir, out hit, dist, hitMask);



		} else



		{



			blastOff = Physics.Raycast(b.prevPosition, dir, out hit, dist, hitMask);



			if (!blastOff)

			{

				// The thin ray is tried first, and the sphere sweep runs only when the ray misses.
				blastOff = Physics.SphereCast(b.prevPosition, radius, dir, out hit, dist, hitMask);

			}



		}



		// if we hit, tell whatever to die

		if (blastOff)

		{



			HitInfo info = new HitInfo();

			info.manager = this;



			info.bullet = b;

			// The reported velocity leaves out the bullet's addedVelocity.
			info.velocity = b.transform.up * velocity;







			hit.collider.SendMessage("BulletHit", info, SendMessageOptions.DontRequireReceiver);



			MasterAudio.PlaySoundAndForget("Impact_Bang01");



			DestroyBullet(b);



		}



		// if our bullet has come to the end of its range, just destroy it peacefully

		else if (Vector3.Distance (b.transform.position, b.originalPosition) > range)

		{

			DestroyBullet(b);

		}	



		else {b.prevPosition = b.transform.position;}



	}



	



}
