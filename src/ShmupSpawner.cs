/*
 * Spawns copies of a prefab as its own children in timed bursts, once a parent ShmupDoomTrack has
 * scrolled close enough. Update latches the go flag and then runs a small state machine: Idle sets
 * up the first burst, Burst launches one copy per burstInterval, Interval waits launchInterval
 * between bursts, and OutOfStuff stops. The spawns list tracks live copies for Reset to destroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShmupSpawner : MonoBehaviour 
{
	public enum States
	{
		Idle,
		Burst,
		Interval,
		OutOfStuff
	}
	
	public GameObject prefab;
	public float randomAngleMin;
	public float randomAngleMax;
	
	public int launches;
	public float launchInterval;
	
	public int burstSize;
	public float burstInterval;
	
	public float timer;
	public int count;
	public int launch;
	public bool go;
	public States state;
	
	public List<GameObject> spawns = new List<GameObject>();

	private void Reset()
	{
		// Destroys any still-living spawned copies, then clears the list and the go flag and
		// returns to Idle.
		for (int i = spawns.Count-1; i > -1; --i)
		{
			if ( spawns[i] != null )
			{
				Destroy(spawns[i]);
			}
		}
		
		spawns.Clear();
		
		go = false;
		
		state = States.Idle;
	}
	
	private ShmupDoomTrack doomTrack;
	public bool useDoomTrack = true;
	public float giveOrTake = 50.0f;
	
	void Start()
	{
		if ( useDoomTrack )
		{
			doomTrack = GetComponentInParent<ShmupDoomTrack>();
			if ( doomTrack == null )
			{
				print ( "fucked up: "+name );	
			}
		}
	}
	
	void Update () 
	{
		if ( doomTrack != null )
		{
			// Go stays latched once set; only Reset clears it, so spawning carries on even if the
			// track moves back.
			if ( -doomTrack.transform.localPosition.y > transform.localPosition.y-giveOrTake )
			{
				go = true;	
			}
		}
		
		if ( prefab == null || go == false )
		{
			return;	
		}
		
		// Prunes entries whose objects were destroyed elsewhere, walking backwards so RemoveAt
		// does not skip any.
		for (int i = spawns.Count-1; i > -1; --i)
		{
			if ( spawns[i] == null )
			{
				spawns.RemoveAt(i);
			}
		}
		
		switch ( state )
		{
		case States.Idle:
			state = States.Burst;
			count = burstSize;
			timer = 0.0f;
			launch = 0;
			break;
			
		// With burstSize 3 and launches 2, the first launch fires at once because timer starts at
		// zero; after the third, launch becomes 1, so it waits in Interval, fires three more, and
		// then stops.
		case States.Burst:
			timer -= Time.deltaTime;
			if ( timer < 0.0f )
			{
				Launch();
				if ( count == 0 )
				{
					++launch;
					if ( launch == launches )
					{
						state = States.OutOfStuff;
					}
					else
					{
						timer = launchInterval;
						state = States.Interval;
					}
				}
				else
				{
					timer = burstInterval;
				}
			}
			break;
			
		case States.Interval:
			timer -= Time.deltaTime;
			if ( timer < 0.0f )
			{
				state = States.Burst;
				count = burstSize;
				timer = 0.0f;
			}
			break;	

		case States.OutOfStuff:
			break;	
		}
	}
		
	private void Launch()
	{
		--count;

		Quaternion rotation = Quaternion.Euler(0,0,UnityEngine.Random.Range(randomAngleMin,randomAngleMax));
			
		GameObject shmup = Instantiate( prefab, transform.position, transform.rotation) as GameObject;
		
		// The random Z turn is applied on top of the spawner's rotation.
		shmup.transform.rotation = rotation * shmup.transform.rotation;
		
		shmup.transform.parent = transform;
		
		shmup.SetActive(true);

		spawns.Add(shmup);
	}
}
