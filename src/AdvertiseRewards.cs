/*
 * Runs the rewarded ads, the forced ads and the daily gift, and keeps its timestamps in SaveLoad.
 * One instance survives scene loads, and any later copy destroys itself. Each reward ad waits up
 * to five seconds for readiness, then grants power items or an ad-free period. A mandatory ad is
 * shown whenever the current time passes dateNextAd, which each ad result pushes forward, and
 * counting starts only once level index 4 is available. Results go out through static events, and
 * CantShowEvent carries the player-facing text for both success and failure.
 */
using UnityEngine;
using UnityEngine.Monetization;
using System.Collections;
using System;

public class AdvertiseRewards : AdvertiseOrigin
{
    public static AdvertiseRewards adRew;


    private SaveLoad sl;
    private LevelManager lm;

    public delegate void RewardAdAdDelegate();
    public static event RewardAdAdDelegate RewardAdAdEvent;

    public delegate void RewardPowerDelegate();
    public static event RewardPowerDelegate RewardPowerEvent;

    public delegate void MandatoryAdDelegate();
    public static event MandatoryAdDelegate MandatoryAdEvent;

    public delegate void DailyAdDelegate();
    public static event DailyAdDelegate DailyAdEvent;

    public delegate void cantShowAdDelegate(string someText);
    public static event cantShowAdDelegate CantShowEvent;


    //Power
    private float powerTimerMax = 5f;

    //AdAd
    private float adAdTimerMax = 5f;
    /// <summary>
    /// Length, in minutes, of the ad-free period earned by watching the AdAd reward.
    /// </summary>
    private int minutesRewardAdAd = 12;

    //Mandatory
    private Coroutine mandatoryAdCor;
    private float mandatoryTimer = 0f;
    /// <summary>
    /// Gap in minutes before the next mandatory ad after one finishes or is skipped; a failed show
    /// retries after one minute instead.
    /// </summary>
    private int minutesMandatoryAd = 6;
    private Coroutine waitForMandatoryAd;

    private DateTime dateSinceLastAd; //date of last reward given
    private DateTime dateNextAd; //date when the next ad of any kind is available

    private TimeSpan timePassedSinceLastAd;
    private float nextAdIn;


    //Daily
    private DateTime dateNextDaily = DateTime.Now;
    private DateTime dateSinceLastDaily;

    private TimeSpan timePassedSinceLastDaily;
    public bool dailyAvail = false;
    private float nextDailyIn;

    private Coroutine myMandatoryAd;

    /// <summary>
    /// Loop flag for CountToMandatoryCor: it is cleared to end the loop, then set back to true so
    /// the next count can run.
    /// </summary>
    private bool countMan = true;

    private float counter = 0f;
    private float nextAdInSec;

    void Awake()
    {
        if (adRew == null)
        {
            DontDestroyOnLoad(gameObject);
            adRew = this;
        }
        else
        {
            Destroy(gameObject);
        }

        sl = SaveLoad.sl;
        lm = LevelManager.lm;
    }

    public override void Start()
    {
        // The saved dates must be loaded before counting starts, because CountToMandatoryCor and
        // CheckForDaily read them.
        base.Start();

        SetMyStuffFromSave();

        StartCountingMandatory();
        CheckForDaily();
    }

    void SetMyStuffFromSave()
    {
        // Any exception here is swallowed and leaves the fields not yet assigned as they were.
        // With DateTime.MinValue, the daily gift counts as available and the next mandatory ad as
        // already due.
        try
        {
            dateSinceLastAd = sl.DateSinceLastAd;
            dateNextAd = sl.DateNextAd;
            dateNextDaily = sl.DateNextDaily;
            dateSinceLastDaily = sl.DateSinceLastDaily;
        }
        catch (System.Exception)
        {
        }
    }

    void GiveStuffToSave()
    {
        sl.DateSinceLastAd = dateSinceLastAd;
        sl.DateNextAd = dateNextAd;
        sl.DateNextDaily = dateNextDaily;
        sl.DateSinceLastDaily = dateSinceLastDaily;
    }

#region daily Rewards

    public void CheckForDaily()
    {
        // Only ever sets dailyAvail to true; GetDaily is what clears it. Example: a last claim 25
        // hours ago gives TotalHours 25, which is greater than 24.
        timePassedSinceLastDaily = DateTime.Now.Subtract(dateSinceLastDaily);

        if (timePassedSinceLastDaily.TotalHours > 24)
        {
            dailyAvail = true;
        }

        GiveStuffToSave();
    }

    public float GetTimeNextDailyInHours()
    {
        timePassedSinceLastDaily = DateTime.Now.Subtract(dateSinceLastDaily);
        // Elapsed hours are rounded to a whole hour (midpoints to even), subtracted from 24, then
        // clamped at zero. Examples: 9.6 hours elapsed gives 24 - 10 = 14, while 30 hours gives -6
        // and returns 0.
        nextDailyIn = (float)Math.Round(timePassedSinceLastDaily.TotalHours);
        nextDailyIn = 24 - nextDailyIn;

        if(nextDailyIn > 0)
        {
            return Mathf.Abs(nextDailyIn);
        }
        else if(nextDailyIn <= 0)
        {
            return 0f;
        }
        
        return nextDailyIn;
    }

    public void GetDaily()
    {
        // Does nothing unless CheckForDaily has found more than 24 hours since the last claim.
        if (dailyAvail)
        {
            dateSinceLastDaily = DateTime.Now;
            dateNextDaily = dateSinceLastDaily.AddHours(24);
            dailyAvail = false;

            sl.IncreasePauze(2);
            sl.IncreaseFreeze(3);
            sl.IncreaseTryOuts(3);
            sl.IncreaseTimeCapsule(2);

            GiveStuffToSave();

            if (DailyAdEvent != null)
            {
                DailyAdEvent();
            }

            if (CantShowEvent != null)
            {
                CantShowEvent("Daily reward received, have fun!");
            }
        }
    }

#endregion daily Rewards

#region Power Rewards

    public void ShowPowerRewardAd()
    {
        // Each call starts a new wait.
        StartCoroutine(WaitingForPowerRewardAd());
    }

    IEnumerator WaitingForPowerRewardAd()
    {
        // Each wait keeps its own timer, so an earlier or overlapping request does not shorten it.
        float powerTimer = 0f;
        // Polls every frame. The timer adds scaled frame time, so the limit is counted in game
        // time.
        while (!Monetization.IsReady(adRewardPowerId))
        {
            powerTimer += Time.deltaTime;

            // If no ad is ready for more than powerTimerMax seconds, the wait ends and shows nothing.
            if (powerTimer > powerTimerMax)
            {
                yield break;
            }
            yield return null;
        }

        // The cast gives null for content that is not a show-ad placement; then nothing is shown
        // and no callback runs.
        ShowAdPlacementContent adP = Monetization.GetPlacementContent(adRewardPowerId) as ShowAdPlacementContent;

        if (adP != null)
        {
            adP.Show(AdPowerFinished);
        }
    }

    void AdPowerFinished(ShowResult result)
    {
        // Only a finished view grants items. A skipped view gives nothing and no message, and a
        // failed one gives only the apology.
        if (result == ShowResult.Finished)
        {
            sl.IncreasePauze(2);
            sl.IncreaseFreeze(5);
            sl.IncreaseTryOuts(6);
            sl.IncreaseTimeCapsule(3);
            GiveStuffToSave();

            if (RewardPowerEvent != null)
            {
                RewardPowerEvent();
            }

            if (CantShowEvent != null)
            {
                CantShowEvent("Rewards received, have fun!");
            }
        }
        else if (result == ShowResult.Skipped)
        {
        }
        else if (result == ShowResult.Failed)
        {
            if (CantShowEvent != null)
            {
                CantShowEvent("Apologies, there is no ad available at this time. Please try again later.");
            }
        }
    }

#endregion Power Rewards

#region Ad Ad Rewards

    public void ShowAdAdReward()
    {
        StartCoroutine(WaitingForAdAdRewardAd());
    }

    IEnumerator WaitingForAdAdRewardAd()
    {
        float adAdTimer = 0f;
        while (!Monetization.IsReady(adAdRewardId))
        {
            adAdTimer += Time.deltaTime;

            if (adAdTimer > adAdTimerMax)
            {
                yield break;
            }
            yield return null;
        }

        ShowAdPlacementContent adP = Monetization.GetPlacementContent(adAdRewardId) as ShowAdPlacementContent;

        if (adP != null)
        {
            adP.Show(AdAdFinished);
        }
    }

    void AdAdFinished(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            // Pushes the next mandatory ad minutesRewardAdAd minutes ahead, then restarts the
            // count so it picks up the new date at once.
            dateSinceLastAd = DateTime.Now;
            dateNextAd = dateSinceLastAd.AddMinutes(minutesRewardAdAd);
            GiveStuffToSave();

            ResetCountToMandatory();

            if (RewardAdAdEvent != null)
            {
                RewardAdAdEvent();
            }

            if (CantShowEvent != null)
            {
                CantShowEvent("Video-Adless time received, have fun!");
            }
        }
        else if (result == ShowResult.Skipped)
        {
        }
        else if (result == ShowResult.Failed)
        {
            if (CantShowEvent != null)
            {
                CantShowEvent("Apologies, there is no ad available at this time. Please try again later.");
            }
        }
    }

    public float GiveTimeSpanNextAd()
    {
        // Negative minutes mean dateNextAd is still ahead. Example: 7.4 minutes ahead gives -7.4,
        // rounded to -7 and returned as 7; a date already passed returns 0.
        timePassedSinceLastAd = DateTime.Now.Subtract(dateNextAd);
        nextAdIn = Mathf.Round((float)timePassedSinceLastAd.TotalMinutes);

        if (nextAdIn < 0)
        {
            return Mathf.Abs(nextAdIn);
        }
        else if (nextAdIn >= 0)
        {
            return 0f;
        }

        return nextAdIn;
    }

#endregion Ad Ad Rewards

#region Mandatory Ad Stuff

    void StartCountingMandatory()
    {
        // The saved level list is used when present, otherwise the LevelManager list. Counting
        // runs only once level index 4 is available.
        if (sl.MyLevelList == null)
        {
            if (lm.myLevelList[4].lvlAvailable)
            {
                countMan = true;
                mandatoryAdCor = StartCoroutine(CountToMandatoryCor());
            }
        }
        else
        {
            if (sl.MyLevelList[4].lvlAvailable)
            {
                countMan = true;
                mandatoryAdCor = StartCoroutine(CountToMandatoryCor());
            }
        }
    }

    IEnumerator CountToMandatoryCor()
    {
        timePassedSinceLastAd = DateTime.Now.Subtract(dateNextAd);
        nextAdInSec = Mathf.Round((float)timePassedSinceLastAd.TotalSeconds);

        // If the ad is due within 30 seconds or already overdue, a 31-second real-time pause comes
        // first, so the ad is never shown instantly. Example: 600 s overdue gives 600 >= -30 and
        // waits, while 300 s ahead gives -300 and skips the pause.
        if (nextAdInSec >= (30 * -1) )
        {
            yield return new WaitForSecondsRealtime(31f);

        }

        // Checks every frame until the current time passes dateNextAd, then leaves the loop and
        // resets the flag for the next count.
        while (countMan)
        {
            timePassedSinceLastAd = DateTime.Now.Subtract(dateNextAd);
            nextAdInSec = (float)timePassedSinceLastAd.TotalSeconds;

            if (nextAdInSec > 0)
            {
                countMan = false;
            }

            yield return null;
        }

        countMan = true;
        waitForMandatoryAd = StartCoroutine(WaitingForMandatoryAd());
    }

    IEnumerator WaitingForMandatoryAd()
    {
        // Polls every quarter second with no time limit, so the mandatory ad shows as soon as one
        // is ready.
        while (!Monetization.IsReady(adMandatoryId))
        {
            yield return new WaitForSeconds(0.25f);
        }

        ShowAdPlacementContent adP = Monetization.GetPlacementContent(adMandatoryId) as ShowAdPlacementContent;

        if (adP != null)
        {
            adP.Show(MandatoryFinished);
        }
    }

    void MandatoryFinished(ShowResult result)
    {
        // Finished and Skipped both set the next mandatory ad six minutes out and raise
        // MandatoryAdEvent; Failed retries after one minute without raising it. Each branch
        // restarts counting, since both earlier coroutines have already run to their end.
        if (result == ShowResult.Finished)
        {
            dateSinceLastAd = DateTime.Now;
            dateNextAd = dateSinceLastAd.AddMinutes(minutesMandatoryAd);
            GiveStuffToSave();

            StartCountingMandatory();
            if (MandatoryAdEvent != null)
            {
                MandatoryAdEvent();
            }
        }
        else if (result == ShowResult.Skipped)
        {
            dateSinceLastAd = DateTime.Now;
            dateNextAd = dateSinceLastAd.AddMinutes(minutesMandatoryAd);
            GiveStuffToSave();

            StartCountingMandatory();
            if (MandatoryAdEvent != null)
            {
                MandatoryAdEvent();
            }
        }
        else if (result == ShowResult.Failed)
        {
            dateSinceLastAd = DateTime.Now;
            dateNextAd = dateSinceLastAd.AddMinutes(1);
            GiveStuffToSave();

            StartCountingMandatory();
        }
    }

    public void CheckIfReachedLvl4AndIsCounting()
    {
        // Reads only the LevelManager list, and starts counting only while neither coroutine
        // handle has been assigned; nothing in this class sets them back to null.
        if (lm.myLevelList[4].lvlAvailable && mandatoryAdCor == null && waitForMandatoryAd == null)
        {
            mandatoryAdCor = StartCoroutine(CountToMandatoryCor());
        }
    }

    void ResetCountToMandatory()
    {
        // Stops both the count and any pending wait, so a mandatory ad that was queued just before
        // this reward never shows.
        if (mandatoryAdCor != null)
        {
            StopCoroutine(mandatoryAdCor);
        }


        if (waitForMandatoryAd != null)
        {
            StopCoroutine(waitForMandatoryAd);
        }

        countMan = true;


        if (sl.MyLevelList == null)
        {
            if (lm.myLevelList[4].lvlAvailable)
            {
                // dateNextAd has just been pushed 12 minutes ahead, so the new count sees about
                // -720 s and skips the 31-second pause.
                mandatoryAdCor = StartCoroutine(CountToMandatoryCor());
            }
        }
        else
        {
            if (sl.MyLevelList[4].lvlAvailable)
            {
                mandatoryAdCor = StartCoroutine(CountToMandatoryCor());
            }
        }
    }


    #endregion Mandatory Ad Stuff

}
