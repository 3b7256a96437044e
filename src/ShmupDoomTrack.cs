/*
 * Scrolls the object down in play mode, and in the editor shows or hides its path children on
 * demand.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ShmupDoomTrack : MonoBehaviour
{
    public bool showPaths;
    public bool hidePaths;

    public bool go;

    public float speed = -0.5f;
    public float stop = -500;

    void Update()
    {
        // Runs in edit mode too, so the movement must be limited to play mode to keep the scene
        // from drifting while editing.
        if (Application.isPlaying)
        {
            if (go)
            {
                Vector3 pos = transform.localPosition;
                // speed is negative, so y decreases and is clamped at stop. With -0.5 per second
                // starting from 0, it reaches -500 after 1000 seconds.
                pos.y += speed * Time.deltaTime;
                if (pos.y < stop)
                {
                    pos.y = stop;
                }
                transform.localPosition = pos;
            }
        }
        else
        {
            // The two flags work as one-shot buttons in the Inspector: each clears itself after
            // use, and showPaths wins if both are set.
            if (showPaths)
            {
                showPaths = false;
                // Passing true includes inactive children, which is needed here because the hidden
                // paths are exactly the inactive ones.
                ShmupSinWave[] waves = GetComponentsInChildren<ShmupSinWave>(true);
                foreach (var wave in waves)
                {
                    wave.gameObject.SetActive(true);
                }
                ShmupSquareWave[] squaves = GetComponentsInChildren<ShmupSquareWave>(true);
                foreach (var squave in squaves)
                {
                    squave.gameObject.SetActive(true);
                }
            }
            else if (hidePaths)
            {
                hidePaths = false;
                ShmupSinWave[] waves = GetComponentsInChildren<ShmupSinWave>(true);
                foreach (var wave in waves)
                {
                    wave.gameObject.SetActive(false);
                }
                ShmupSquareWave[] squaves = GetComponentsInChildren<ShmupSquareWave>(true);
                foreach (var squave in squaves)
                {
                    squave.gameObject.SetActive(false);
                }
            }
        }
    }
}
