/*
 * Shows one life icon while its player has more than `life` lives, for example icons 0 and 1 with
 * 2 lives.
 */
using UnityEngine;
using UnityEngine.UI;

public class LifeIndicator : MonoBehaviour
{
    private Image image;
    public int playerID;
    public int life;

    void Start()
    {
        image = GetComponent<Image>();
    }

    void Update()
    {
        if (PlayerInfo.instances[playerID].lives > life)
        {
            image.enabled = true;
        }
        else
        {
            image.enabled = false;
        }
    }
}
