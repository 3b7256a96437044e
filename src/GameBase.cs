/*
 * Base class for each game stage. It tracks the active stage in a static field and moves cameras
 * as players join. OnEnable makes a stage current, resets the join state and calls OnEnter for
 * subclasses. PlayerStart handles the join sequence: the first player gets the camera indexed by
 * its ID, and a second player switches to the last camera in myCameras. Transition carries ball
 * and player state from one stage into the next when the source and target are a known pair.
 */
using UnityEngine;

public class GameBase : MonoBehaviour
{
    public static GameBase currentGame;
    public GameBase nextGame;
    public Camera[] myCameras;
    protected int activeCam;

    /// <summary>
    /// Static, so the join state is shared by every stage and reset whenever any stage is enabled.
    /// </summary>
    public static PlayerStates playerState;
    public enum PlayerStates
    {
        FakePlayer,
        OnePlayerJoined,
        MultiplePlayersJoined,
    }

    public virtual void PlayerStart(int rewiredPlayerID)
    {
        switch (playerState)
        {
            case PlayerStates.FakePlayer:
                activeCam = rewiredPlayerID;
                // Camera indices follow player IDs, so myCameras needs one entry per joining
                // player ID as well as the shared camera in the last slot.
                TransitionCamera.instance.StartTransition(myCameras[activeCam].camera, myCameras[activeCam].camera);
                playerState = PlayerStates.OnePlayerJoined;
                break;
            case PlayerStates.OnePlayerJoined:
                //change main camera to fixed game camera
                activeCam = myCameras.Length-1;
                TransitionCamera.instance.StartTransition(myCameras[activeCam].camera);
                playerState = PlayerStates.MultiplePlayersJoined;
                break;
            case PlayerStates.MultiplePlayersJoined:
                //nothing to do here
                break;
        }
    }


	void OnEnable ()
    {
        playerState = PlayerStates.FakePlayer;
        currentGame = this;
        OnEnter();
	}

    protected virtual void OnEnter()
    {
    }

    protected void Transition(GameBase from, GameBase to)
    {
        Game1 g1 = from.GetComponent<Game1>();
        Game2 g2 = to.GetComponent<Game2>();

        if (g1 != null && g2 != null)
        {
            Game2Player winning = g2.players[g1.winningPlayer.rewiredPlayerID];
            Vector3 center = winning.transform.position;
            Vector3 goalToStart = g1.winningPlayer.transform.position - g1.winningGoal.transform.position;
            // The ball is placed at the winner's new position, offset by the winner-to-goal vector
            // plus 2 extra units, then launched away from the winner and upward.
            g2.ball.transform.position = center + goalToStart + goalToStart.normalized * 2;
            Vector3 toMe = (g2.ball.transform.position - winning.transform.position).normalized;
            Vector3 ballDirection = toMe + Vector3.up;
            Vector3 ballVelocity = ballDirection * g2.ball.speed;
            g2.ball.rigidbody.velocity = ballVelocity;

            //move the transitioncamera along with the game camera
            goalToStart = TransitionCamera.instance.transform.position - g1.winningGoal.transform.position;
            TransitionCamera.instance.transform.position = winning.transform.position + goalToStart;
        }

        Game2 g2m = from.GetComponent<Game2>();
        Game3 g3 = to.GetComponent<Game3>();

        if (g2m != null && g3 != null)
        {
            g3.players[0].transform.position = g2m.players[0].transform.position;
            g3.players[0].rigidbody.velocity = g2m.players[0].rigidbody.velocity;
            g3.players[1].transform.position = g2m.players[1].transform.position;
            g3.players[1].rigidbody.velocity = g2m.players[1].rigidbody.velocity;
            g3.angryBall.transform.position = g2m.ball.transform.position;
            g3.angryBall.rigidbody.velocity = g2m.ball.rigidbody.velocity;

            // The angry ball hunts the player who last hit the old ball. Its indices follow
            // rewiredPlayerID, so both players arrays must be ordered by ID.
            g3.angryBall.seekThis = g3.players[g2m.ball.lastPlayerHit.rewiredPlayerID].transform;
            // clearDirection points from the ball toward the world origin. For example, a ball at
            // (3,4,0) gets (-0.6,-0.8,0), and exitDirection is the opposite, pointing outward.
            g3.angryBall.clearDirection = -g3.angryBall.transform.position.normalized;
            g3.angryBall.exitDirection = -g3.angryBall.clearDirection;
        }
    }
}
