/*
 * Pushes or pulls the ball while it is inside this object's trigger. Entering starts a per-frame
 * coroutine that applies force along the line between the hole and the ball, and registers the
 * hole with the ball. Leaving the trigger, a retry, a power pause or freeze, the end of the game
 * or a loss stops the force.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class BlackHole : MonoBehaviour
{
    private Coroutine myCor;


    private GameObject objToPull;
    private Rigidbody objToPullRb;

    private Vector3 direction;

    private bool pull;

    private int multiplierPower = 1000;

    public int power = 10;
    public bool push;

    /// <summary>
    /// Sign of the force: +1 acts along the hole-to-ball direction, pushing away from the hole, and
    /// -1 pulls toward it.
    /// </summary>
    private int pullPush;

    private BallMech theBall;
    // Start is called before the first frame update
    void Start()
    {
        // Reads the ball singleton, so BallMech.ball must be assigned before this Start runs.
        theBall = BallMech.ball;
        if (push)
        {
            pullPush = 1;
        }
        else
        {
            pullPush = -1;
        }

        SubscribeMe();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Player"))
        {
            AddMeToBHlist(true);
            pull = true;
            objToPull = other.gameObject;
            
            objToPullRb = other.GetComponent<Rigidbody>();
            myCor = StartCoroutine(TheVoid());
        }
    }

    private void AddMeToBHlist(bool yes)
    {
        if (yes)
        {
            // The same call registers or removes the hole, chosen by the flag.
            theBall.AddBlackHole(true, gameObject);
        }
        else
        {
            theBall.AddBlackHole(false, gameObject);
        }

    }
    private void OnTriggerExit(Collider other)
    {
        if (other.tag.Equals("Player"))
        {
            pull = false;
            AddMeToBHlist(false);
            StopCoroutine(myCor);
        }
    }


    IEnumerator TheVoid()
    {
        while (pull)
        {
            direction = objToPull.transform.position - transform.position;

            direction = direction.normalized;

            // Force scales with frame time: with power 10 and a 0.02 s frame, the magnitude is 1 ×
            // 10 × 1000 × 0.02 = 200 each frame.
            objToPullRb.AddForce(direction * pullPush * power * multiplierPower *  Time.deltaTime);

            yield return null;

        }

    }


    private void OnPlay()
    {
    }

    private void OnRetry()
    {
        if (myCor != null)
        {
            StopCoroutine(myCor);
        }
        pull = false;
    }

    public void OnBuild()
    {
        if (myCor != null)
        {
            StopCoroutine(myCor);
        }
        pull = false;
    }

    private void OnDestroy()
    {
        UnsubscribeMe();
    }

    public void SubscribeMe()
    {
        PlayDemo.tryAgainEvent += OnRetry;
        PowerManager.powerPauzeEvent += OnBuild;
        PowerManager.powerFreezeEvent += OnBuild;
        EndGame.endGameEvent += OnBuild;
        BallMech.LoseGameEvent += OnBuild;
        // The end-game event both stops the pull and removes every handler.
        EndGame.endGameEvent += UnsubscribeMe;
    }

    public void UnsubscribeMe()
    {
        PlayDemo.tryAgainEvent -= OnRetry;
        PowerManager.powerPauzeEvent -= OnBuild;
        PowerManager.powerFreezeEvent -= OnBuild;
        EndGame.endGameEvent -= OnBuild;
        BallMech.LoseGameEvent -= OnBuild;
        EndGame.endGameEvent -= UnsubscribeMe;
    }
}
