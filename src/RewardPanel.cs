/*
 * Shows the player's power item counts, the time to the next mandatory ad and the state of the
 * daily gift, and wires its buttons to the AdvertiseRewards singleton. It refreshes on enable and
 * whenever a reward event fires, and shows any CantShowEvent text in a message box.
 */
using UnityEngine;
using UnityEngine.UI;


public class RewardPanel : MonoBehaviour
{
    private AdvertiseRewards adRew;
    private SaveLoad sl;
    private LevelManager lm;

    public Text amountPauze;
    public Text amoutnFreeze;
    public Text amountTryOut;
    public Text amountTimeCapsule;

    public Text nextAdIn;

    public Text nextDailyIn;
    public GameObject dailyBtn;


    public GameObject AnswerBox;
    public Text answerText;

    public Button btnDaily;
    public Button btnAdAd;
    public Button btnPower;

    /// <summary>
    /// Fetched in Awake so that OnEnable, which runs before Start on first activation, can already
    /// use them.
    /// </summary>
    void Awake()
    {
        adRew = AdvertiseRewards.adRew;
        sl = SaveLoad.sl;
        lm = LevelManager.lm;
    }

    void Start()
    {
        // The handlers stay subscribed while the panel is hidden and are removed only in
        // OnDestroy, so results that arrive while it is closed still update the texts and open the
        // message box.
        AdvertiseRewards.RewardAdAdEvent += SetMyAmounts;
        AdvertiseRewards.RewardPowerEvent += SetMyAmounts;
        AdvertiseRewards.MandatoryAdEvent += SetMyAmounts;
        AdvertiseRewards.DailyAdEvent += SetMyAmounts;
        AdvertiseRewards.CantShowEvent += SetAnswerBox;

        SetMyAmounts();

        btnDaily.onClick.AddListener(adRew.GetDaily);
        btnAdAd.onClick.AddListener(adRew.ShowAdAdReward);
        btnPower.onClick.AddListener(adRew.ShowPowerRewardAd);

    }

    void OnEnable()
    {
        SetMyAmounts();
        adRew.CheckIfReachedLvl4AndIsCounting();
    }

    void OnDestroy()
    {
        AdvertiseRewards.RewardAdAdEvent -= SetMyAmounts;
        AdvertiseRewards.RewardPowerEvent -= SetMyAmounts;
        AdvertiseRewards.MandatoryAdEvent -= SetMyAmounts;
        AdvertiseRewards.DailyAdEvent -= SetMyAmounts;
        AdvertiseRewards.CantShowEvent -= SetAnswerBox;
    }

    public void SetMyAmounts()
    {
        // Runs the daily check first so that dailyAvail is current for the branch below.
        adRew.CheckForDaily();
        amountPauze.text = sl.PowerPauze.ToString();
        amoutnFreeze.text = sl.PowerFreeze.ToString();
        amountTryOut.text = sl.PowerTryOut.ToString();
        amountTimeCapsule.text = sl.TimeCapsuleCount.ToString();

        // Uses the same level-list choice and index-4 gate as mandatory counting, so the countdown
        // appears only once mandatory ads can run.
        if (sl.MyLevelList == null)
        {
            if (lm.myLevelList[4].lvlAvailable)
            {
                nextAdIn.text = "+- " + adRew.GiveTimeSpanNextAd().ToString() + " min";
            }
            else
            {
                nextAdIn.text = "No ads yet";
            }
        }
        else
        {
            if (sl.MyLevelList[4].lvlAvailable)
            {
                nextAdIn.text = "+- " + adRew.GiveTimeSpanNextAd().ToString() + " min";
            }
            else
            {
                nextAdIn.text = "No ads yet";
            }
        }
        
        // Either the claim button or the hour countdown is visible, never both.
        if (adRew.dailyAvail)
        {
            dailyBtn.SetActive(true);
            nextDailyIn.gameObject.SetActive(false);
        }
        else
        {
            dailyBtn.SetActive(false);
            nextDailyIn.gameObject.SetActive(true);
            nextDailyIn.text = "+- " + adRew.GetTimeNextDailyInHours().ToString() + " hour(s)";
        }
    }

    public void SetAnswerBox(string someText)
    {
        AnswerBox.SetActive(true);
        answerText.text = someText;
    }

    public void CloseAnswerBox()
    {
        AnswerBox.SetActive(false);
    }

    public void CloseMe()
    {
        gameObject.SetActive(false);
    }
}
