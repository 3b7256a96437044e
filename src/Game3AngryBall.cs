/*
 * Drives one homing ball through two phases that Update switches between. In Clearing it
 * accelerates along clearDirection until it is more than clearDistance from its target, then it
 * switches to Seeking. In Seeking it steers toward seekThis, or, once the target is gone, inactive
 * or behind it, flies along exitDirection and removes itself past the screen edge. Bullet hits add
 * to its velocity, and a collision while Seeking kills the player it touches. Every velocity
 * change goes through the same clamp, which caps the magnitude at maxVelocity.
 */
using UnityEngine;

public class Game3AngryBall : MonoBehaviour
{
    public float maxVelocity = 500;
    public float speed = 100;
    public float accel = 5;
    public Transform seekThis;
    public float bulletTransferVelocity = 0.5f;
    public float clearDistance = 15;
    public Vector3 clearDirection;
    public Vector3 exitDirection;

    /// <summary>
    /// Chooses whether Suicide deactivates the object (so Reset can bring it back) or destroys it.
    /// </summary>
    public OnKillDoWhat exactly;
    public enum OnKillDoWhat
    {
        SetActiveFalse,
        Destroy,
    }

    public States state;
    public enum States
    {
        Clearing,
        Seeking,
    }

    public void Reset()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Contact only kills while Seeking, so a ball still in its Clearing run passes through players
    /// without harm.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        switch (state)
        {
            case States.Seeking:
                Game3Player player = collision.gameObject.GetComponent<Game3Player>();
                if (player != null)
                {
                    Game3.instance.KillPlayer(player.rewiredPlayerID);
                }
                break;
        }
    }

    /// <summary>
    /// Adds a fraction of the bullet's velocity as a push. For example, velocity (3,0,0) hit by
    /// (10,0,0) at 0.5 becomes (8,0,0), speed 8, well under the 500 cap.
    /// </summary>
    void BulletHit(BulletManager.HitInfo hitInfo)
    {
        Vector3 velocity = rigidbody.velocity;
        velocity += hitInfo.velocity * bulletTransferVelocity;
        // speed is kept as a field, so it always shows the clamped magnitude of the last velocity
        // that was set.
        speed = velocity.magnitude;
        if (speed > maxVelocity)
        {
            speed = maxVelocity;
        }
        velocity = velocity.normalized * speed;
        rigidbody.velocity = velocity;
    }

    private void Suicide()
    {
        seekThis = null;//To let all children know

        MasterAudio.PlaySoundAndForget("Explosion01");
        // The explosion is cloned from the shared prefab and marked as a live copy so it is not
        // treated as the prefab.
        GameObject go = Instantiate(Explosion.prefab.gameObject, transform.position, Quaternion.identity) as GameObject;
        go.transform.localScale = Vector3.one * 12;
        Explosion explosion = go.GetComponent<Explosion>();
        explosion.iAmPrefab = false;

        switch (exactly)
        {
            case OnKillDoWhat.SetActiveFalse:
                gameObject.SetActive(false);
                break;
            case OnKillDoWhat.Destroy:
                Destroy(gameObject);
                break;
        }
    }

    void Update()
    {
        switch (state)
        {
            case States.Clearing:
                Clear();
                break;
            case States.Seeking:
                Seek();
                break;
        }
    }

    void Clear()
    {
        // The phase switch is checked before the push, so the frame that crosses clearDistance
        // still accelerates along clearDirection once more.
        if (Vector3.Distance(transform.position, seekThis.position) > clearDistance)
        {
            state = States.Seeking;
        }

        Vector3 velocity = rigidbody.velocity;
        // Acceleration is in units per second per second, so multiplying by Time.deltaTime makes
        // the push independent of frame rate.
        velocity += clearDirection.normalized * Time.deltaTime * accel;
        speed = velocity.magnitude;
        if (speed > maxVelocity)
        {
            speed = maxVelocity;
        }
        velocity = velocity.normalized * speed;
        rigidbody.velocity = velocity;
    }

    void Seek()
    {
        // The dot product compares exitDirection with the unit direction to the target. A value
        // below the threshold means the target lies against the exit direction, and the ball gives
        // up on it.
        float dot = seekThis != null ? Vector3.Dot(exitDirection, (seekThis.position - transform.position).normalized) : 0;
        if (seekThis == null || !seekThis.gameObject.activeSelf || dot < -0.342f)
        {
            Vector3 velocity = rigidbody.velocity;
            velocity += exitDirection * Time.deltaTime * accel;
            speed = velocity.magnitude;
            if (speed > maxVelocity)
            {
                speed = maxVelocity;
            }
            velocity = velocity.normalized * speed;
            rigidbody.velocity = velocity;

            // A viewport position more than 0.2 beyond either side of the 0..1 screen range means
            // the ball is well off screen, and only then does it remove itself.
            Vector3 pos = Camera.main.WorldToViewportPoint(transform.position);
            if (pos.x < -0.2f || pos.x > 1.2f || pos.y < -0.2f || pos.y > 1.2f)
            {
                Suicide();
            }
        }
        else
        {
            Vector3 velocity = rigidbody.velocity;
            // Homing adds acceleration toward the target's current position instead of setting the
            // velocity directly, so the ball curves and can overshoot.
            velocity += (seekThis.position - transform.position).normalized * Time.deltaTime * accel;
            speed = velocity.magnitude;
            if (speed > maxVelocity)
            {
                speed = maxVelocity;
            }
            velocity = velocity.normalized * speed;
            rigidbody.velocity = velocity;
        }
    }
}
