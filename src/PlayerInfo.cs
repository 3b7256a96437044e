/*
 * Per-player join and lives state, registered in a static array by rewiredPlayerID. Each frame,
 * after a start-up wait, a player who is not playing and has ID 0 or 1 joins the current stage on
 * Fire once the restart cool-down has run out. Player ID 2, while not playing, switches time scale
 * and can force the current stage to finish with player 0 as the winner. KillAllGameOver resets
 * all four slots at once.
 */
using UnityEngine;

public class PlayerInfo : MonoBehaviour
{
    public int rewiredPlayerID;
    private Rewired.Player controls;
    public bool playing;
    private float cooldown;
    public float restartCooldown = 1;
    public int lives;

    void Awake()
    {
        // Registration happens in Awake so that other scripts can read instances from their Start
        // or Update, and the ID must be 0..3 to fit the array.
        instances[rewiredPlayerID] = this;
    }

    void Start()
    {
        controls = Rewired.ReInput.players.GetPlayer(rewiredPlayerID);
    }

    public static PlayerInfo[] instances = new PlayerInfo[4];

    /// <summary>
    /// Blocks all input for one second after start and after KillAllGameOver.
    /// </summary>
    float wait = 1;

    /// <summary>
    /// sets playerstate to off, resets restart cooldown, disables local cooldown, resets local wait timer.
    /// </summary>
    public static void KillAllGameOver()
    {
        foreach(var instance in instances)
        {
            instance.playing = false;
            instance.restartCooldown = 1;
            instance.cooldown = 0;
            instance.wait = 1;
        }
    }

    void Update()
    {
        wait -= Time.deltaTime;
        if (wait > 0) return;

        if (!playing && rewiredPlayerID == 2)
        {
            if (controls.GetButtonDown("Right"))
            {
                Time.timeScale = 2;
            }
            if (controls.GetButtonDown("Left"))
            {
                Time.timeScale = 1;
            }
            if (controls.GetButtonDown("Up"))
            {
                // Each check tests the current stage's type and sets up the data its GameWon
                // handler reads (a winner, a goal, or the last ball hitter) before sending the
                // message.
                Game0 g0 = GameBase.currentGame.GetComponent<Game0>();
                if(g0 != null)
                {
                    instances[0].playing = true;
                    g0.PlayerStart(0);
                    GameBase.currentGame.SendMessage("GameWon", SendMessageOptions.DontRequireReceiver);
                    return;
                }

                Game1 g1 = GameBase.currentGame.GetComponent<Game1>();
                if (g1 != null)
                {
                    g1.winningPlayer = g1.players[0];
                    g1.winningGoal = g1.goals[0];
                    GameBase.currentGame.SendMessage("GameWon", SendMessageOptions.DontRequireReceiver);
                    return;
                }

                Game2 g2 = GameBase.currentGame.GetComponent<Game2>();
                if (g2 != null)
                {
                    g2.ball.lastPlayerHit = g2.players[0];
                    GameBase.currentGame.SendMessage("GameWon", SendMessageOptions.DontRequireReceiver);
                    return;
                }

                Game3 g3 = GameBase.currentGame.GetComponent<Game3>();
                if (g3 != null)
                {
                    g3.angryBall.gameObject.SetActive(false);
                    return;
                }
            }
        }

        if (playing)
        {
            // While playing, the cool-down stays topped up, so when playing turns false the player
            // must wait restartCooldown seconds before Fire can rejoin.
            cooldown = restartCooldown;
            return;
        }

        cooldown -= Time.deltaTime;
        if (cooldown > 0) return;
        cooldown = 0;

        // Only player IDs 0 and 1 can join, and slot 2 acts only through the block above.
        if (!playing && rewiredPlayerID < 2)
        {
            if (controls.GetButtonDown("Fire"))
            {
                playing = true;
                GameBase.currentGame.PlayerStart(rewiredPlayerID);
                MasterAudio.PlaySoundAndForget("UI_Select");
                CameraShake.Shake(0.15f, 0.25f);
            }
        }
    }
}
