/*
 * Base for level obstacles that hook into the game-wide events. Start subscribes them, and either
 * destroying the obstacle or the end-game event unsubscribes them. The play event reaches FireMeUp
 * through PlayTime, where subclasses start their motion and keep the coroutine in myCor, so that a
 * power pause or a retry can stop it here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaseObs : MonoBehaviour
{
    public bool wait;
    public float waitSec;

    /// <summary>
    /// Set by subclasses when they start a coroutine; pause and retry stop whatever it holds.
    /// </summary>
    protected Coroutine myCor;
    protected bool pauzePowerIsGoing;
    protected virtual void Start()
    {
        SubscribeMe();
    }


    protected virtual IEnumerator WaitForIt()
    {
        yield return new WaitForSeconds(waitSec);

    }

    public virtual void FireMeUp()
    {
     
    }

    public virtual void PlayTime()
    {
        FireMeUp();
    }


    public virtual void PauzePower()
    {
        if (myCor != null)
        {
            StopCoroutine(myCor);
        }
    }

    public virtual void PauzePowerOver()
    {

    }
    

    public virtual void TryAgain()
    {
        if(myCor != null)
        {
            StopCoroutine(myCor);
        }
        // A retry clears the pause flag, so the obstacle restarts from an unpaused state.
        pauzePowerIsGoing = false;
    }

    private void OnDestroy()
    {
        UnSubscribeMe();
    }

    public virtual void SubscribeMe()
    {
        PlayDemo.playEvent += PlayTime;
        PlayDemo.tryAgainEvent += TryAgain;
        PowerManager.powerPauzeEvent += PauzePower;
        PowerManager.powerPauzeOverEvent += PauzePowerOver;
        EndGame.endGameEvent += UnSubscribeMe;

    }
    public virtual void UnSubscribeMe()
    {
        PlayDemo.playEvent -= PlayTime;
        PlayDemo.tryAgainEvent -= TryAgain;
        PowerManager.powerPauzeEvent -= PauzePower;
        PowerManager.powerPauzeOverEvent -= PauzePowerOver;
        EndGame.endGameEvent -= UnSubscribeMe;
    }
}
