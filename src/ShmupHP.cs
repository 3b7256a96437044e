/*
 * Counts bullet hits on an enemy. The hit that brings hitpoints to zero awards points to the
 * bullet's owner, removes the object, spawns an explosion and plays the optional death sound and
 * shake. Hits before that play only the optional hit sound and shake.
 */
using UnityEngine;

public class ShmupHP : MonoBehaviour
{
    public int maxHitpoints = 1;
    private int hitpoints;

    public OnKillDoWhat exactly;
    public enum OnKillDoWhat
    {
        SetActiveFalse,
        Destroy,
    }

    public string andPlaySoundOnHit;
    public string andPlaySoundOnDeath;
    public float andShakeAmountOnHit;
    public float andShakePeriodOnHit;
    public float andShakeAmountOnDeath;
    public float andShakePeriodOnDeath;

    public int awardPointsOnDeath;

    void Start()
    {
        // Hit points start full on Start and again whenever Reset is called, for example before
        // reusing a deactivated object.
        Reset();
    }

    void Update()
    {
    }

    public void Reset()
    {
        hitpoints = maxHitpoints;
    }

    void BulletHit(BulletManager.HitInfo hitInfo)
    {
        hitpoints -= 1;
        if (hitpoints == 0)
        {
            // Points go to whichever object fired the bullet, through its ScorePoints handler if
            // it has one.
            hitInfo.bullet.owner.SendMessage("ScorePoints", awardPointsOnDeath, SendMessageOptions.DontRequireReceiver);
            switch (exactly)
            {
                case OnKillDoWhat.SetActiveFalse:
                    // The explosion below still uses transform.position after the object is
                    // removed. This works because a deactivated object keeps its transform and
                    // Destroy is deferred.
                    gameObject.SetActive(false);
                    break;
                case OnKillDoWhat.Destroy:
                    Destroy(gameObject);
                    break;
            }

            //do explosion
            GameObject go = Instantiate(Explosion.prefab.gameObject, transform.position, Quaternion.identity) as GameObject;
            go.transform.localScale = Vector3.one * 12;       
            Explosion explosion = go.GetComponent<Explosion>();
            explosion.iAmPrefab = false;

            // An empty sound name means no sound, and a shake period of zero or less means no
            // shake.
            if (andPlaySoundOnDeath.Length > 0)
            {
                MasterAudio.PlaySoundAndForget(andPlaySoundOnDeath);
            }
            if (andShakePeriodOnDeath > 0)
            {
                CameraShake.Shake(andShakeAmountOnDeath, andShakePeriodOnDeath);
            }
        }
        else
        {
            //still got life
            if (andPlaySoundOnHit.Length > 0)
            {
                MasterAudio.PlaySoundAndForget(andPlaySoundOnHit);
            }
            if (andShakePeriodOnHit > 0)
            {
                CameraShake.Shake(andShakeAmountOnHit, andShakePeriodOnHit);
            }
        }
    }
}
