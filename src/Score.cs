/*
 * Shows one player's score as eight zero-padded digits. It is visible only while that player is
 * playing or has lives left.
 */
using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour
{
    public int rewiredPlayerID;
    public int score;
    private Text uiText;
    public static Score[] instances = new Score[4];

    /// <summary>
    /// Starting at -1 makes the first real update always draw, since the score never matches it
    /// before then.
    /// </summary>
    private int lastScore = -1;
    void Update()
    {
        // The first Update only caches the Text component and registers this score. Drawing starts
        // on the next frame.
        if (uiText == null)
        {
            uiText = GetComponent<Text>();
            instances[rewiredPlayerID] = this;
            return;
        }
        else
        {
            if (score != lastScore)
            {
                lastScore = score;
                // The D8 format pads to eight digits, so a score of 1234 shows as 00001234.
                uiText.text = string.Format("{0:D8}", score);
            }
        }
        if (PlayerInfo.instances[rewiredPlayerID].playing || PlayerInfo.instances[rewiredPlayerID].lives > 0)
        {
            uiText.enabled = true;
        }
        else
        {
            uiText.enabled = false;
        }
    }
}
