/*
 * Drives the player ball. It counts hits from anti-prefabs and raises LoseGameEvent on the third,
 * holds its speed steady inside speed triggers, rescales its speed when a boost or slow pad asks,
 * and picks its trail material by level band. Game-flow events from PlayDemo and PowerManager
 * reset the hit counter or suspend it: powers block hits, and hits count again only after a
 * one-second grace. It also keeps a list of black holes that register themselves, so it can tell
 * them all to run OnBuild. Subscriptions are made in Start and dropped when the level ends or the
 * ball is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BallMech : MonoBehaviour
{
    /// <summary>
    /// Static handle set in Awake; if several balls wake, the last one is the one other scripts
    /// reach.
    /// </summary>
    public static BallMech ball;
    LevelManager lm;

    public GameObject healthImg;

    public Text hitText;
    /// <summary>
    /// Hits taken since the last play; the display shows 3 minus this.
    /// </summary>
    int antiHit;
    /// <summary>
    /// False while a power is active and during the grace period, so anti-prefab hits are ignored
    /// then.
    /// </summary>
    bool canIbeHit = true;

    Rigidbody myRigid;

    bool giveSpeed;
    /// <summary>
    /// Current speed magnitude, set by WhatIsMySpeed and held by GiveSpeedCor.
    /// </summary>
    float mySpeed;
    Coroutine myCor;
    Coroutine hitCor;

    TrailRenderer myTrail;
    public Material greenTrail, whiteTrail, redTrail, yellowTrail;
    int currentLvl;

    List<GameObject> blackHoleList;
    private void Awake()
    {
        ball = this;
        // Read in Awake, so LevelManager.lm must already be assigned when this object wakes.
        lm = LevelManager.lm;
    }

    void Start()
    {
        SubscribeMe();

        myRigid = GetComponent<Rigidbody>();
        myTrail = GetComponent<TrailRenderer>();
        blackHoleList = new List<GameObject>();
        SetMyTrail();
    }

    void SetMyTrail()
    {
        // Levels below 12 get white, 12 to 23 yellow, 24 to 35 red and 36 to 47 green; level 30,
        // for example, gives red.
        currentLvl = lm.CurrentLevel.lvlNumber;
        if (currentLvl < 12)
        {
            myTrail.material = whiteTrail;
        }
        else if (currentLvl < 24)
        {
            myTrail.material = yellowTrail;
        }
        else if (currentLvl < 36)
        {
            myTrail.material = redTrail;
        }
        else if (currentLvl < 48)
        {
            myTrail.material = greenTrail;
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.tag.Equals("AntiPrefab") && canIbeHit)
        {
            antiHit += 1;
            // After two hits the display reads 1.
            hitText.text = (3 - antiHit).ToString();

            // The check is >= rather than ==, so every hit after the third raises the event again;
            // the null check skips raising it when nothing listens.
            if (antiHit >= 3 && LoseGameEvent != null)
            {
                LoseGameEvent();
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag.Equals("TriggerSpeed"))
        {
            // Captures the speed at entry, so the coroutine holds the ball at that speed.
            WhatIsMySpeed();
            giveSpeed = true;
            myCor = StartCoroutine(GiveSpeedCor());
        }
    }

    public void BoostOrSlowMe(bool boost, float multiplier)
    {
        // Keeps the direction and rescales the magnitude: with speed 10 and multiplier 2, a boost
        // gives 20 and a slow gives 5.
        WhatIsMySpeed();

        if (boost)
        {
            myRigid.velocity = mySpeed * multiplier * myRigid.velocity.normalized;
        }
        else
        {
            myRigid.velocity = mySpeed / multiplier * myRigid.velocity.normalized;
        }
        // Refreshes mySpeed so that a running GiveSpeedCor holds the new speed instead of undoing
        // the change.
        WhatIsMySpeed();
    }

    public void WhatIsMySpeed()
    {
        // Dividing a component by the same component of the unit vector yields the magnitude, and
        // using the larger component keeps the divisor away from zero; for velocity (3, 4) this
        // gives 4 / 0.8 = 5.
        if (Mathf.Abs(myRigid.velocity.x) <= Mathf.Abs(myRigid.velocity.y))
        {
            mySpeed = myRigid.velocity.y / myRigid.velocity.normalized.y;
        }
        else
        {
            mySpeed = myRigid.velocity.x / myRigid.velocity.normalized.x;
        }
    }

    IEnumerator GiveSpeedCor()
    {
        // Each frame rescales the velocity back to mySpeed, so bounces and friction cannot change
        // the speed while giveSpeed holds; OnTriggerExit clears the flag and the loop ends on the
        // next frame.
        while (giveSpeed)
        {
            myRigid.velocity = mySpeed * myRigid.velocity.normalized;
            yield return null;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.transform.tag.Equals("TriggerSpeed"))
        {
            giveSpeed = false;
        }
    }

    /// <summary>
    /// Play start: restores three lives, shows the health display and trail, and stops any
    /// speed-holding coroutine left over from before.
    /// </summary>
    public void PlayDate()
    {
        antiHit = 0;
        healthImg.gameObject.SetActive(true);
        hitText.text = "3";
        canIbeHit = true;
        myTrail.emitting = true;

        if (myCor != null)
        {
            StopCoroutine(myCor);
        }
    }

    /// <summary>
    /// Try again: hides the health display and trail and ends speed holding; the hit counter is
    /// reset only on the next play.
    /// </summary>
    public void TryAgainDate()
    {
        giveSpeed = false;
        healthImg.gameObject.SetActive(false);
        myTrail.emitting = false;
        if (myCor != null)
        {
            StopCoroutine(myCor);
        }

        canIbeHit = true;
    }

    /// <summary>
    /// A pause power hides the health display and blocks hits the same way a freeze does.
    /// </summary>
    void PowerPauzeDate()
    {
        healthImg.gameObject.SetActive(false);
        OnFreeze();
    }

    void PowerPauzeOverDate()
    {
        healthImg.gameObject.SetActive(true);
        OnDeFreeze();
    }

    public void OnFreeze()
    {
        // Stopping a pending grace coroutine keeps an earlier power's grace from re-enabling hits
        // in the middle of this power.
        canIbeHit = false;
        if (hitCor != null)
        {
            StopCoroutine(hitCor);
        }
    }

    public void OnDeFreeze()
    {
        hitCor = StartCoroutine(WaitAfterPowerForHitCor());
    }

    /// <summary>
    /// Gives a second of grace after a power ends before hits count again; a power that starts
    /// within it stops it.
    /// </summary>
    IEnumerator WaitAfterPowerForHitCor()
    {
        yield return new WaitForSeconds(1);
        canIbeHit = true;
    }

    public void StopStartMyTrail(bool draw)
    {
        myTrail.emitting = draw;
    }

    private void OnDestroy()
    {
        UnSubscribeMe();
    }

    public delegate void loseGameDelegate();
    /// <summary>
    /// Static, so listeners can subscribe without a reference to the ball.
    /// </summary>
    public static event loseGameDelegate LoseGameEvent;

    /// <summary>
    /// Black holes register with true and unregister with false; removing one that is not in the
    /// list does nothing.
    /// </summary>
    public void AddBlackHole(bool yes, GameObject bh)
    {
        if (yes)
        {
            blackHoleList.Add(bh);
        }
        else
        {
            blackHoleList.Remove(bh);
        }
    }

    public void TellBHtoShutIt()
    {
        // Each registered object must carry a BlackHole component.
        foreach (GameObject b in blackHoleList)
        {
            b.GetComponent<BlackHole>().OnBuild();
        }
    }

    #region EventHandling
    void SubscribeMe()
    {
        PlayDemo.playEvent += PlayDate;
        PlayDemo.tryAgainEvent += TryAgainDate;

        PowerManager.powerPauzeEvent += PowerPauzeDate;
        PowerManager.powerPauzeOverEvent += PowerPauzeOverDate;
        PowerManager.powerFreezeEvent += OnFreeze;
        PowerManager.powerFreezeOverEvent += OnDeFreeze;

        // Handlers are also dropped when the level ends; removing them a second time in OnDestroy
        // is harmless for C# events.
        EndGame.endGameEvent += UnSubscribeMe;
    }

    void UnSubscribeMe()
    {
        PlayDemo.playEvent -= PlayDate;
        PlayDemo.tryAgainEvent -= TryAgainDate;

        PowerManager.powerPauzeEvent -= PowerPauzeDate;
        PowerManager.powerPauzeOverEvent -= PowerPauzeOverDate;
        PowerManager.powerFreezeEvent -= OnFreeze;
        PowerManager.powerFreezeOverEvent -= OnDeFreeze;

        EndGame.endGameEvent -= UnSubscribeMe;
    }
    #endregion
}
