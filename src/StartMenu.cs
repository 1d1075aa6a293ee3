/*
 * Runs the main menu: it toggles the quality, campaign and reward panels, applies the quality
 * level stored in SaveLoad, and swaps the rewards button sprite according to
 * AdvertiseRewards.dailyAvail. Awake caches the SaveLoad and AdvertiseRewards singletons and
 * publishes this instance as sm. Start then reads the quality flags, applies them and subscribes
 * SetRewardBtn to DailyAdEvent; OnDestroy removes that subscription.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartMenu : MonoBehaviour
{
    public static StartMenu sm;
    private SaveLoad sl;
    private AdvertiseRewards adRew;
    public GameObject QualityPanel;
    public Text CurrentQuality;
    /// <summary>
    /// Three flags stand for one choice. The setters keep exactly one of them true, but the values
    /// read from SaveLoad are used as stored and checked low first.
    /// </summary>
    private bool showQuality,lowQ, medQ, highQ;


    public GameObject CampaignPanel;
    private bool showCampaign;

    public GameObject RewardPanel;
    private bool showRewards;
    public Image RewardsBtn;
    public Sprite noDailyRewardsBtn, yesDailyRewardsBtn;

    void Awake()
    {
        sl = SaveLoad.sl;
        adRew = AdvertiseRewards.adRew;
        sm = this;
    }

    private void OnDestroy()
    {
        AdvertiseRewards.DailyAdEvent -= SetRewardBtn;
    }

    // Use this for initialization
    void Start ()
    {
        AdvertiseRewards.DailyAdEvent += SetRewardBtn;
        SetMyData();
        SetQualityGame();
        SetQualityText();
        SetRewardBtn();
    }

    void SetMyData()
    {
        lowQ = sl.LowQuality;
        medQ = sl.MediumQuality;
        highQ = sl.HighQuality;
    }

    void SaveMyData()
    {
        sl.LowQuality = lowQ;
        sl.MediumQuality = medQ;
        sl.HighQuality = highQ;
    }

    /// <summary>
    /// The flags are copied back before SaveData so the stored data matches the current choice. The
    /// FreeRoam scene then loads by name.
    /// </summary>
    public void GoToFreeRoam()
    {
        SaveMyData();
        sl.SaveData();
        SceneManager.LoadScene("FreeRoam");
    }

    public void ShowQualityPanel()
    {
        if (showQuality)
        {
            QualityPanel.SetActive(false);
            showQuality = false;
        }
        else
        {
            QualityPanel.SetActive(true);
            showQuality = true;
        }
    }

    /// <summary>
    /// Each quality setter updates the label, copies the flags into SaveLoad and applies the level.
    /// Writing to storage waits for SaveQuality or GoToFreeRoam, which call SaveData.
    /// </summary>
    public void SetLowQuality()
    {
        lowQ = true;
        medQ = false;
        highQ = false;

        SetQualityText();
        SaveMyData();
        SetQualityGame();
    }
    public void SetMediumQuality()
    {
        lowQ = false;
        medQ = true;
        highQ = false;

        SetQualityText();
        SaveMyData();
        SetQualityGame();
    }
    public void SetHighQuality()
    {
        lowQ = false;
        medQ = false;
        highQ = true;

        SetQualityText();
        SaveMyData();
        SetQualityGame();
    }

    void SetQualityText()
    {
        if (lowQ)
        {
            CurrentQuality.text = "Quality Level: Low";
        }
        else if (medQ)
        {
            CurrentQuality.text = "Quality Level: Medium";
        }
        else if (highQ)
        {
            CurrentQuality.text = "Quality Level: High";
        }
    }

    /// <summary>
    /// Low, medium and high map to QualitySettings indices 1, 2 and 3, with expensive changes
    /// applied. Index 0 is never chosen, and if no flag is set the current level stays.
    /// </summary>
    void SetQualityGame()
    {
        if (lowQ)
        {
            QualitySettings.SetQualityLevel(1, true);
        }
        else if (medQ)
        {
            QualitySettings.SetQualityLevel(2,true);
        }
        else if (highQ)
        {
            QualitySettings.SetQualityLevel(3, true);
        }
    }

    public void SetRewardBtn()
    {
        if (adRew.dailyAvail)
        {
            RewardsBtn.sprite = yesDailyRewardsBtn;
        }
        else
        {
            RewardsBtn.sprite = noDailyRewardsBtn;
        }
    }

    public void ShowCampaign()
    {
        if (!showCampaign)
        {
            showCampaign = true;
            CampaignPanel.SetActive(true);
        }
        else
        {
            showCampaign = false;
            CampaignPanel.SetActive(false);
        }
    }

    public void SaveQuality()
    {
        //laatste save
        sl.SaveData();
    }

    public void OpenRewards()
    {
        RewardPanel.SetActive(true);
    }
}
