/*
 * A pickup trigger that, when the Player enters while no pauze is running, silences the ball
 * through BallMech and starts PowerManager's one-second ball hold. It then turns off its own
 * collider for 2 seconds, so the same touch does not fire again. PowerManager's pauze events keep
 * pauzeGoing up to date, and try again clears the cooldown.
 */
using UnityEngine;
using System.Collections;

public class TimeCapsule : MonoBehaviour {
    PowerManager pm;
    Collider myColl;
    Coroutine myCor;
    /// <summary>
    /// True between powerPauzeEvent and powerPauzeOverEvent; while it is set, the capsule ignores
    /// the player.
    /// </summary>
    bool pauzeGoing;
    BallMech ball;

    void Start () {
        ball = BallMech.ball;
        pm = PowerManager.powerM;
        myColl = GetComponent<Collider>();
        SubscribeMe();
    }

    private void OnTriggerEnter(Collider other) {
        if(other.tag.Equals("Player")) {
            if (!pauzeGoing) {
                ball.TellBHtoShutIt();
                pm.ForTimeCapsule();
                // The collider is turned off before the cooldown starts, and NoTriggerCor turns it
                // back on.
                myColl.enabled = false;
                myCor = StartCoroutine(NoTriggerCor());

            }
        }
    }

    IEnumerator NoTriggerCor() {
        // WaitForSeconds uses scaled time, so a lower Time.timeScale makes the cooldown longer.
        yield return new WaitForSeconds(2);
        myColl.enabled = true;
    }


    /// <summary>
    /// Runs on TryAgain; the trigger that NoTriggerCor would give back comes back at once.
    /// </summary>
    private void TryAgain() {
        // myCor is null until the first trigger, so this check is needed before StopCoroutine.
        if (myCor != null) {
            StopCoroutine(myCor);
        }
        myColl.enabled = true;
        pauzeGoing = false;
    }

    private void OnDestroy() {
        UnsubscribeMe();
    }



    #region ForingTheCoroutine
    private void PauzeOn() {
        pauzeGoing = true;
    }

    private void PauzeOff() {
        pauzeGoing = false;
    }
    #endregion

    #region UnsubScirbe
    /// <summary>
    /// Subscription
    /// </summary>
    public void SubscribeMe() {
        PlayDemo.tryAgainEvent += TryAgain;
        PowerManager.powerPauzeEvent += PauzeOn;
        PowerManager.powerPauzeOverEvent += PauzeOff;
        EndGame.endGameEvent += UnsubscribeMe;
    }

    public void UnsubscribeMe() {
        PlayDemo.tryAgainEvent -= TryAgain;
        PowerManager.powerPauzeEvent -= PauzeOn;
        PowerManager.powerPauzeOverEvent -= PauzeOff;
        EndGame.endGameEvent -= UnsubscribeMe;
    }
    #endregion
}
