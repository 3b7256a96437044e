/*
 * Moves one player and runs its gun each physics step. Velocity is read from the rigidbody, nudged
 * inward near the screen edges and by the four direction buttons, capped at maxSpeed, then written
 * back. A four-state machine turns the fire button into timed bursts: Debounce waits for release,
 * Idle waits for a press, Firing shoots on a fixed delay for burstTime, and Cooling blocks fire
 * for coolTime. Points earned are added to the score slot with the same player ID.
 */
using UnityEngine;

public class Game3Player : MonoBehaviour
{
    public int rewiredPlayerID;
    private Rewired.Player player;
    public BulletManager bulletManager;
    public Transform muzzle;
    public float accel = 1;
    public float maxSpeed = 5;

    /// <summary>
    /// Counts down to the next volley. Each volley adds 1/rateOfFire, so any time left over carries
    /// into the next interval.
    /// </summary>
    private float fireDelay;

    public float rateOfFire = 5f;//bullets per sec
    public float burstTime = 1;//seconds firing at highest rate
    public float coolTime = 0.5f;//seconds to power down
    public FiringStates firingState;
    public enum FiringStates
    {
        Debounce,
        Idle, 
        Firing,
        Cooling,
    }

    public int bulletsPerShot = 2;

    public float randomFiringSpread = 5;

    private float timer;

    void Start()
    {
        // The input handle is looked up once by ID, so rewiredPlayerID must be set before Start
        // runs.
        player = Rewired.ReInput.players.GetPlayer(rewiredPlayerID);
    }

    public void Reset()
    {
        // Starting in Debounce means a fire button still held from before the reset does not begin
        // a burst until it has been released.
        firingState = FiringStates.Debounce;
        timer = 0;
        MuzzleFlash mf = GetComponentInChildren<MuzzleFlash>();
        if (mf != null)
        {
            mf.flash = false;
        }
    }
    void OnCollisionEnter(Collision collision)
    {
        Game2Wall wall = collision.gameObject.GetComponent<Game2Wall>();
        if (wall != null)
        {
            // Hitting a wall stops the player dead, and the next FixedUpdate rebuilds speed from
            // zero.
            rigidbody.velocity = Vector3.zero;
            return;
        }
    }

    /// <summary>
    /// Bullet spread comes from a random point in a sphere, and zeroing z keeps that spread in the
    /// XY play plane.
    /// </summary>
    private Vector3 RemoveZ(Vector3 inV)
    {
        inV.z = 0;
        return inV;
    }

    void FixedUpdate()
    {
        // The countdown stops once it goes negative, which keeps a long idle from building up a
        // backlog of instant shots.
        if (fireDelay >= 0)
        {
            fireDelay -= Time.deltaTime;
        }

        Vector3 velocity = rigidbody.velocity;
        Vector3 viewportPos = Camera.main.WorldToViewportPoint(transform.position);
        // Within 10% of a viewport edge the player is pushed back toward the middle, which acts as
        // a soft boundary instead of a wall.
        if (viewportPos.x < 0.1f) velocity += Vector3.right * (accel * Time.deltaTime);
        if (viewportPos.x > 0.9f) velocity += Vector3.left * (accel * Time.deltaTime);
        if (viewportPos.y < 0.1f) velocity += Vector3.up * (accel * Time.deltaTime);
        if (viewportPos.y > 0.9f) velocity += Vector3.down * (accel * Time.deltaTime);
        if (player.GetButton("Up")) velocity += Vector3.up * (accel * Time.deltaTime);
        if (player.GetButton("Down")) velocity += Vector3.down * (accel * Time.deltaTime);
        if (player.GetButton("Left")) velocity += Vector3.left * (accel * Time.deltaTime);
        if (player.GetButton("Right")) velocity += Vector3.right * (accel * Time.deltaTime);


        switch (firingState)
        {
            case FiringStates.Debounce:
                if(!player.GetButton("Fire"))
                {
                    firingState = FiringStates.Idle;
                }
                break;
            case FiringStates.Idle:
                if (player.GetButtonDown("Fire"))
                {
                    //transition to fireing state
                    timer = burstTime;
                    firingState = FiringStates.Firing;

                    //fire first bullet
                    if (rateOfFire == 0) rateOfFire = 1;
                    fireDelay += 1 / rateOfFire;
                    for (int i = 0; i < bulletsPerShot; i++)
                    {
                        // Each bullet inherits the player's current velocity plus a random spread
                        // of up to randomFiringSpread in X and Y.
                        bulletManager.CreateBullet(gameObject, muzzle.position, muzzle.rotation, rigidbody.velocity + RemoveZ(Random.insideUnitSphere * randomFiringSpread));
                    }
                    CameraShake.Shake(0.2f, 0.25f);
                    MasterAudio.PlaySoundAndForget("AttackGUNonly");
                    MuzzleFlash mf = GetComponentInChildren<MuzzleFlash>();
                    if (mf != null)
                    {
                        mf.flash = true;
                    }
                }
                break;
            case FiringStates.Firing:
                // With rateOfFire 5 and burstTime 1, volleys come every 0.2 s, giving about five
                // volleys of bulletsPerShot bullets per burst.
                if (fireDelay <= 0)
                {
                    //fire bullets
                    if (rateOfFire == 0) rateOfFire = 1;
                    fireDelay += 1 / rateOfFire;
                    for (int i = 0; i < bulletsPerShot; i++)
                    {
                        bulletManager.CreateBullet(gameObject, muzzle.position, muzzle.rotation, rigidbody.velocity + RemoveZ(Random.insideUnitSphere * randomFiringSpread));
                    }
                    CameraShake.Shake(0.2f, 0.25f);
                }

                timer -= Time.deltaTime;
                if (timer < 0)
                {
                    // The same timer is reused for the cool-down, so Firing and Cooling must never
                    // overlap.
                    timer = coolTime;
                    firingState = FiringStates.Cooling;
                    MuzzleFlash mf = GetComponentInChildren<MuzzleFlash>();
                    if (mf != null)
                    {
                        mf.flash = false;
                    }
                }
                break;
            case FiringStates.Cooling:
                timer -= Time.deltaTime;
                if (timer < 0)
                {
                    firingState = FiringStates.Idle;
                }
                break;
        }

        //speed limit
        if (velocity.magnitude > maxSpeed)
        {
            velocity = velocity.normalized * maxSpeed;
        }
        rigidbody.velocity = velocity;
    }

    public void ScorePoints(int howMany)
    {
        // Adds to the Score with the same player ID, so that slot must already be registered when
        // points arrive.
        Score.instances[rewiredPlayerID].score += howMany;
    }
}
