/*
 * Launches waves of homing balls from this object at randomly chosen active targets. Update runs a
 * state machine that goes from Idle to Burst, where one ball is launched each burstInterval until
 * burstSize are out. It then waits launchInterval in Interval and repeats until `launches` bursts
 * are done, ending in OutOfSeekers. Launch rebuilds the list of active targets before each shot,
 * and if none stays available for more than a second, the machine stops in NoTarget. The go flag
 * gates all of it.
 */
using UnityEngine;
using System.Collections.Generic;

public class SeekerCommand : MonoBehaviour
{
    public Game3AngryBall prefab;
    public float launchVelocity = 0.5f;
    public GameObject[] targets;
    public Vector3 enterDirection;
    public Vector3 exitDirection;
    public float randomAngleMin;
    public float randomAngleMax;
    public int launches;
    public float launchInterval;
    public int burstSize;
    public float burstInterval;

    /// <summary>
    /// Launched balls, pruned each frame of entries whose objects have been destroyed.
    /// </summary>
    public List<GameObject> spawns = new List<GameObject>();
    public List<GameObject> validTargets = new List<GameObject>();

    public float timer;
    public int count;
    public int launch;

    /// <summary>
    /// Time spent without any active target. It is reset on every successful launch.
    /// </summary>
    public float quit;

    public bool go;

    /// <summary>
    /// Destroys every launched ball and returns to Idle with go cleared, so nothing launches again
    /// until go is set.
    /// </summary>
    private void Reset()
    {
        // Iterates backwards over the list before clearing it, and skips entries already
        // destroyed.
        for (int i = spawns.Count - 1; i > -1; i--)
        {
            if (spawns[i] != null)
            {
                GameObject.Destroy(spawns[i]);
            }
        }
        spawns.Clear();
        go = false;

        state = States.Idle;
    }

    public enum States
    {
        Idle,
        Burst,
        Interval,
        OutOfSeekers,
        NoTarget,
    }
    public States state;

    void Update()
    {
        if (prefab == null || !go) return;

        for (int i = spawns.Count - 1; i > -1; i--)
        {
            if (spawns[i] == null)
            {
                spawns.RemoveAt(i);
            }
        }

        switch (state)
        {
            // With burstSize 3 and launches 2, this sequence launches six balls in two bursts of
            // three, then stops in OutOfSeekers.
            case States.Idle:
                state = States.Burst;
                count = burstSize;
                timer = 0;
                launch = 0;
                quit = 0;
                break;
            case States.Burst:
                timer -= Time.deltaTime;
                if (timer < 0)
                {
                    Launch();

                    // count only drops when Launch actually fires, so a frame with no target
                    // repeats the attempt without using up the burst.
                    if (count == 0)
                    {
                        launch++;
                        if (launch == launches)
                        {
                            state = States.OutOfSeekers;
                        }
                        else
                        {
                            timer = launchInterval;
                            state = States.Interval;
                        }
                    }
                    else
                    {
                        if (validTargets.Count > 0)
                        {
                            timer = burstInterval;
                        }
                        else
                        {
                            // With no active target, a zero timer retries on the very next frame
                            // while quit builds up in Launch.
                            timer = 0;
                        }
                    }
                }
                break;
            case States.Interval:
                timer -= Time.deltaTime;
                if (timer < 0)
                {
                    state = States.Burst;
                    count = burstSize;  
                    timer = 0;
                }
                break;
            case States.OutOfSeekers:
                break;
            case States.NoTarget:
                break;
        }
    }

    private void Launch()
    {
        validTargets.Clear();
        foreach(var target in targets)
        {
            if (target == null) continue;
            if (target.activeSelf)
            {
                validTargets.Add(target);
            }
        }

        if (validTargets.Count == 0) 
        {
            // Adds the frame time, so about one second of frames without targets ends the sequence
            // in NoTarget.
            quit += Time.deltaTime;
            if (quit > 1)
            {
                state = States.NoTarget;
            }
            return;
        }
        quit = 0;

        count--;
        int randomTarget = UnityEngine.Random.Range(0, validTargets.Count);
        GameObject spawn = Instantiate(prefab.gameObject, transform.position, Quaternion.identity) as GameObject;
        Game3AngryBall ball = spawn.GetComponent<Game3AngryBall>();
        ball.seekThis = validTargets[randomTarget].transform;
        // The entry and exit directions each get their own random rotation about Z, which fans the
        // balls out.
        Quaternion rot = Quaternion.Euler(0, 0, Random.Range(randomAngleMin, randomAngleMax));
        ball.clearDirection = rot * enterDirection.normalized;
        rot = Quaternion.Euler(0, 0, Random.Range(randomAngleMin, randomAngleMax));
        ball.exitDirection = rot * exitDirection.normalized;
        // Launch speed is a fraction of the ball's cap; with maxVelocity 500 and launchVelocity
        // 0.5, the ball leaves at 250 along its clear direction.
        spawn.rigidbody.velocity = ball.clearDirection * (ball.maxVelocity * launchVelocity);
        spawn.transform.parent = transform;
        spawn.SetActive(true);
        spawns.Add(spawn);
    }
}
