/*
 * Blinks the renderer while flash is set and hides it when flash is cleared.
 */
using UnityEngine;

public class MuzzleFlash : MonoBehaviour
{
    public bool flash;
    private bool on;

    void FixedUpdate()
    {
        if (flash)
        {
            // Toggling every physics step shows the flash on alternate steps only.
            on = !on;
            if (on)
            {
                renderer.enabled = true;
            }
            else
            {
                renderer.enabled = false;
            }

        }
        else
        {
            on = false;
            renderer.enabled = false;
        }
    }
}
