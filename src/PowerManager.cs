/*
 * Holds the player's counts of four consumable powers and runs the ball-stopping powers. On Awake
 * it copies the counts from SaveLoad, and every change is written back to SaveLoad and to the
 * on-screen text. Pauze and freeze both call SilentTheBall, which stores the ball's velocity, and
 * give it back through GiveBallBack. Pauze runs a 45-second coroutine, and the time capsule runs a
 * 1-second one that stands still while a pauze is running. The static events tell other objects
 * when a pauze or a freeze starts and ends, and the tryAgainEvent handlers clear both flags.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;


public class PowerManager : MonoBehaviour {
    private SaveLoad sl;
    /// <summary>
    /// Set in Awake, so the last PowerManager to wake is the one other scripts reach.
    /// </summary>
    public static PowerManager powerM;
    private MovePrefab mp;
    /// <summary>
    /// The pauze start and end events are raised only from PowerPauzeStart, the end of
    /// TimerPowerPauze and PrematurelyEndPowerPauze.
    /// </summary>
    public delegate void powerPauzeDelegate();
    public static event powerPauzeDelegate powerPauzeEvent;
    public delegate void powerPauzeOverDelegate();
    public static event powerPauzeOverDelegate powerPauzeOverEvent;
    

    #region Powers
    public GameObject ball;
    private Transform trBall;
    private Rigidbody rbBall;
    private Collider collBall;
    /// <summary>
    /// A single slot filled by SilentTheBall and read by GiveBallBack, so it holds one stored
    /// velocity at a time.
    /// </summary>
    private Vector3 forceBeforePauze;
    private Vector3 forceAngularBefore;


    /// <summary>
    /// These starting values are replaced from SaveLoad in Awake.
    /// </summary>
    private int powerPauze = 5;
    private int powerTryOut = 10;
    private int powerFreeze = 5;
    private int timecapsuleCount = 7;
    /// <summary>
    /// True while a freeze is active; it blocks PowerPauzeStart and changes what
    /// PowerFreezeStartStop does next.
    /// </summary>
    private bool powerBallFreeze;


    private void Awake() {
        sl = SaveLoad.sl;
        powerM = this;
        mp = MovePrefab.mp;
        rbBall = ball.GetComponent<Rigidbody>();
        collBall = ball.GetComponent<Collider>();
        trBall = ball.transform;

        // The counts are loaded in Awake, so scripts that read the count properties in their own
        // Start already see the saved values.
        SetPowers();
    }


    private void Start() {
        SubscribeMe();
        SetAmountPower();
    }

    private void SetPowers() {
        // gets things from the save file.
        powerPauze = sl.PowerPauze;
        powerTryOut = sl.PowerTryOut;
        powerFreeze = sl.PowerFreeze;
        timecapsuleCount = sl.TimeCapsuleCount;
    }


    /// <summary>
    /// Gives stuff back
    /// </summary>
    private void GivePowers() {
        // This writes only to SaveLoad's fields in memory; the file is written when SaveLoad saves
        // on quit or pause.
        sl.PowerPauze = powerPauze;
        sl.PowerTryOut = powerTryOut;
        sl.PowerFreeze = powerFreeze;
        sl.TimeCapsuleCount = timecapsuleCount;
    }

    /// <summary>
    /// A negative amount spends and a positive one grants, for example UseTimeCapsule(-1) turns 7
    /// into 6. There is no lower bound here, because the callers check for a count above zero
    /// first.
    /// </summary>
    public void UseTimeCapsule(int amount) {
        timecapsuleCount += amount;
        GivePowers();
        SetAmountPower();
    }

    public void UsePowerPauze(int amount) {
        powerPauze += amount;
        GivePowers();
        SetAmountPower();
    }

    public void UsePowerTryOut(int amount) {
        powerTryOut += amount;
        GivePowers();
        SetAmountPower();
    }

    public void UsePowerFreeze(int amount) {
        powerFreeze += amount;
        GivePowers();
        SetAmountPower();
    }

    public int PowerTryOut {
        get { return powerTryOut; }
    }

    public int PowerPauze {
        get { return powerPauze; }
    }


    /// <summary>
    /// This puts all your powers in the textboxes. When to call this? Everytime one of the powers changes.
    /// </summary>
    private void SetAmountPower() {
        powerPauzeTxt.text = powerPauze.ToString();
        powerFreezeTxt.text = powerFreeze.ToString();
    }
    #endregion

    #region PowerPauze
    // All the beginning intel for the PowerPauze!
    public Text timerPauzeText;
    public GameObject timepauzeBg;
    public GameObject backToPlayBtn;
    private bool powerPauzeBool;

    private Coroutine myCor;
    /// <summary>
    /// Each coroutine resets its timer from the matching original value when it starts, so every
    /// use lasts the full time.
    /// </summary>
    private float timerPauze = 45.0f;
    private float originalTimerPauze = 45f;
    private float timerCap = 1.0f;
    private float timerCapOriginal = 1.0f;

    /// <summary>
    /// For the TimeCapsule, Only this part of code
    /// </summary>
    public void ForTimeCapsule() {
        SilentTheBall();
        timeCor = StartCoroutine(TimerTimeCapsuleCor());
    }

    private IEnumerator TimerTimeCapsuleCor() {
        timerCap = timerCapOriginal;

        // Time only runs down while no pauze is active, so a pauze taken during the capsule hold
        // makes the hold longer by the pauze's length.
        while (timerCap > 0) {

            if (powerPauzeBool == false) {
                timerCap -= Time.deltaTime;
            }

            yield return null;
        }
        GiveBallBack();
    }

    public Text powerPauzeTxt;
    public Text powerFreezeTxt;
    public void PowerPauzeStart() {
        // A pauze starts only if at least one listener is on powerPauzeEvent, no pauze or freeze
        // is already running and at least one pauze is left; otherwise the call does nothing.
        if (powerPauzeEvent != null && !powerPauzeBool && !powerBallFreeze && powerPauze > 0) {
            powerPauzeEvent();
            timepauzeBg.SetActive(true);
            backToPlayBtn.SetActive(true);

            myCor = StartCoroutine(TimerPowerPauze());

            SilentTheBall();
            powerPauzeBool = true;
            imgPauzeBtn.sprite = pauzeOn;
            #region UpOrDown
            // Spends one pauze: the count drops by one and is pushed to SaveLoad and to the text.
            UsePowerPauze(-1);
            #endregion

        }
    }
  
    /// <summary>
    /// Does the same end-of-pauze steps as the tail of TimerPowerPauze, but stops the countdown
    /// first.
    /// </summary>
    public void PrematurelyEndPowerPauze() {

        StopCoroutine(myCor);
        powerPauzeBool = false;
        imgPauzeBtn.sprite = pauzeOff;
        timepauzeBg.SetActive(false);
        backToPlayBtn.SetActive(false);

        GiveBallBack();
        if (powerPauzeOverEvent != null) { powerPauzeOverEvent(); }
        mp.SetSelected();
    }

    private IEnumerator TimerPowerPauze() {
        timerPauze = originalTimerPauze;
        while (timerPauze > 0) {
            timerPauze -= Time.deltaTime;
            // The cast cuts off the fraction, so 44.7 seconds shows as "44".
            timerPauzeText.text = ((int) timerPauze).ToString();
            yield return null;
        }
        // Reached when the 45 seconds run out; this clears the flag and sprite, hides the UI,
        // frees the ball, raises the end event and then calls SetSelected.
        powerPauzeBool = false;
        imgPauzeBtn.sprite = pauzeOff;
        timepauzeBg.SetActive(false);
        backToPlayBtn.SetActive(false);
        GiveBallBack();

        if (powerPauzeOverEvent != null) { powerPauzeOverEvent(); }
        mp.SetSelected();
    }

    #endregion

    #region PowerTryOut
    public int PowerFreeze {
        get {
            return powerFreeze;
        }
    }


    public int TimecapsuleCount {
        get { return timecapsuleCount; }
    }

    /// <summary>
    /// Spends one try-out and tells MovePrefab, but only while the count is above zero.
    /// </summary>
    public void TryMeOut() {
        if (powerTryOut > 0) {
            UsePowerTryOut(-1);
            MovePrefab.mp.TellTryOut();
        }
    }
    #endregion

    #region Powerpauze&Powerfreeze

    private void SilentTheBall() {
        rbBall.useGravity = false;
        collBall.enabled = false;

        // The velocities are stored before they are set to zero; in the other order, GiveBallBack
        // would give back zero.
        forceBeforePauze = rbBall.velocity;
        forceAngularBefore = rbBall.angularVelocity;

        rbBall.velocity = Vector3.zero;
        rbBall.angularVelocity = Vector3.zero;

    }

    private void GiveBallBack() {

        rbBall.useGravity = true;
        collBall.enabled = true;

        rbBall.velocity = forceBeforePauze;
        rbBall.angularVelocity = forceAngularBefore;
    }


    /// <summary>
    /// A call starts a freeze when neither power is running and a freeze is left. If a freeze is
    /// running, the call ends it instead, and any other case does nothing.
    /// </summary>
    public void PowerFreezeStartStop() {
        if (!powerBallFreeze && !powerPauzeBool && powerFreeze > 0) {
            powerBallFreeze = true;
            imgFreezeBtn.sprite = freeOnn;
            SilentTheBall();
            #region UpOrDown
            UsePowerFreeze(-1);
            #endregion
          
            if (powerFreezeEvent != null) { powerFreezeEvent(); }
        }
        else if (powerBallFreeze) {
            powerBallFreeze = false;
            imgFreezeBtn.sprite = freezeOff;
            GiveBallBack();
            if (powerFreezeOverEvent != null) { powerFreezeOverEvent(); }
        }
    }
    #endregion

    #region PowerFreeze
    public delegate void powerFreezeDelegate();
    public static event powerFreezeDelegate powerFreezeEvent;
    public delegate void powerFreezeOverDelegate();
    public static event powerFreezeOverDelegate powerFreezeOverEvent;
    #endregion

    #region Image&Sprites/red
    public Image imgPauzeBtn;
    public Image imgFreezeBtn;
    public Sprite pauzeOff;
    public Sprite pauzeOn;
    public Sprite freezeOff;
    public Sprite freeOnn;
    #endregion

    #region Reset mybutton
    private Coroutine timeCor;

    /// <summary>
    /// On try again, this stops both timers without giving the ball back and clears both flags.
    /// ResetmyRedBtn, on the same event, resets the sprites.
    /// </summary>
    private void TryAgain() {
        if (timeCor != null) {
            StopCoroutine(timeCor);
        }
        if (myCor != null) {
            StopCoroutine(myCor);
        }
        powerPauzeBool = false;
        powerBallFreeze = false;
    }

    public void ResetmyRedBtn() {

        if (myCor != null) {
            StopCoroutine(myCor);
        }
        imgPauzeBtn.sprite = pauzeOff;
        imgFreezeBtn.sprite = freezeOff;
        powerPauzeBool = false;
        powerBallFreeze = false;
    }
    #endregion

    #region unsubscribe
    private void OnDestroy() {
        UnsubscribeMe();
    }

    /// <summary>
    /// Subscription
    /// </summary>
    public void SubscribeMe() {
        // Handlers on one event run in the order they were added, so SetPowers reloads the counts
        // before SetAmountPower shows them.
        PlayDemo.tryAgainEvent += ResetmyRedBtn;
        PlayDemo.tryAgainEvent += TryAgain;
        // The end of the game or OnDestroy can remove these handlers; removing a handler that is
        // no longer there does nothing.
        EndGame.endGameEvent += UnsubscribeMe;
        AdvertiseRewards.RewardPowerEvent += SetPowers;
        AdvertiseRewards.DailyAdEvent += SetPowers;
        AdvertiseRewards.RewardPowerEvent += SetAmountPower;
        AdvertiseRewards.DailyAdEvent += SetAmountPower;
    }

    public void UnsubscribeMe() {
        PlayDemo.tryAgainEvent -= ResetmyRedBtn;
        PlayDemo.tryAgainEvent -= TryAgain;
        AdvertiseRewards.RewardPowerEvent -= SetPowers;
        AdvertiseRewards.DailyAdEvent -= SetPowers;
        AdvertiseRewards.RewardPowerEvent -= SetAmountPower;
        AdvertiseRewards.DailyAdEvent -= SetAmountPower;

        EndGame.endGameEvent -= UnsubscribeMe;
    }
    #endregion
}
