/*
 * One level cell in the campaign menu. It shows a level's number, name and score sprite, adds a
 * lock overlay when the level is unavailable, and opens a panel offering a fresh start or one of
 * two save slots. Each start path writes the level and the FreshLvl, Load1 and Load2 flags into
 * LevelManager, removes the ad banner, shows the loading box and asynchronously loads the scene
 * named after the level number. CampaignUI reuses cells by rebinding them through SetMyStuff.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CampaignPref : MonoBehaviour
{
    public Image notAvailImg;
    public Image myImg;
    public int myLvlScore;
    public Text myLvlNumber;

    bool myLvlAvailable;
    int myAttempts;

    Level myLevel;
    LevelManager lm;

    public Sprite notAvailSprite;

    public GameObject myTopCampaign;
    public GameObject CampTopSaveOne, CampTopSaveTwo;
    public GameObject NoSaveGames;
    Coroutine asyncCor;
    private void Awake()
    {
        // Read in Awake, so LevelManager.lm must already be assigned when this cell wakes.
        lm = LevelManager.lm;
    }

    public void SetMyStuff(Level myLevel_)
    {
        myLevel = myLevel_;
        myLvlScore = myLevel_.myLvlScore;
        myLvlNumber.text = myLevel_.lvlNumber.ToString() + " " + myLevel_.lvlName;
        myLvlAvailable = myLevel_.lvlAvailable;
        myAttempts = myLevel_.attempts;

        // The score sprite is shown in both cases; availability only toggles the lock overlay.
        if (myLvlAvailable)
        {
            myImg.sprite = lm.GetMySpriteScore(myLvlScore);
            notAvailImg.gameObject.SetActive(false);
        }
        else
        {
            myImg.sprite = lm.GetMySpriteScore(myLvlScore);
            notAvailImg.gameObject.SetActive(true);
        }
    }

    public void ShowTopCampaign()
    {
        SetSaveBtns();
        // Save buttons are refreshed even for a locked level, but the panel opens only for an
        // available one.
        if (myLevel.lvlAvailable)
        {
            myTopCampaign.SetActive(true);
        }
    }

    public void CloseTopCampaign()
    {
        myTopCampaign.SetActive(false);
    }

    void SetSaveBtns()
    {
        // An empty JSON string marks an empty save slot; when both are empty, the no-saves notice
        // shows.
        if (myLevel.myPrefMemListOneJson.Equals("") && myLevel.myPrefMemListTwoJson.Equals(""))
        {
            NoSaveGames.SetActive(true);
        }
        else
        {
            NoSaveGames.SetActive(false);
        }

        if (myLevel.myPrefMemListOneJson.Equals(""))
        {
            CampTopSaveOne.SetActive(false);
        }
        else
        {
            CampTopSaveOne.SetActive(true);
        }

        if (myLevel.myPrefMemListTwoJson.Equals(""))
        {
            CampTopSaveTwo.SetActive(false);
        }
        else
        {
            CampTopSaveTwo.SetActive(true);
        }
    }

    public void LoadMySceneWithLoadOne()
    {
        // On every start path exactly one of FreshLvl, Load1 and Load2 ends up true.
        lm.CurrentLevel = myLevel;
        lm.FreshLvl = false;
        lm.Load1 = true;
        lm.Load2 = false;
        AdvertiseBan.advMan.DestroyBanner();
        // Scenes are named by level number, so level 7 loads scene "7".
        OpenLoadingBoxAndStartAsync(myLevel.lvlNumber.ToString());
    }

    public void LoadMySceneWithLoadTwo()
    {
        lm.CurrentLevel = myLevel;
        lm.FreshLvl = false;
        lm.Load1 = false;
        lm.Load2 = true;

        AdvertiseBan.advMan.DestroyBanner();
        OpenLoadingBoxAndStartAsync(myLevel.lvlNumber.ToString());
    }

    //go to this scene
    public void GoToMyScene()
    {
        if (myLevel.lvlAvailable)
        {
            lm.CurrentLevel = myLevel;
            lm.FreshLvl = true;
            lm.Load1 = false;
            lm.Load2 = false;
            AdvertiseBan.advMan.DestroyBanner();
            OpenLoadingBoxAndStartAsync(myLevel.lvlNumber.ToString());
        }
    }

    void OpenLoadingBoxAndStartAsync(string sceneName)
    {
        LoadingBox.lb.OpenLoadingBox();
        asyncCor = StartCoroutine(LoadTheSceneAsync(sceneName));
    }

    IEnumerator LoadTheSceneAsync(string sceneName)
    {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneName);
        // Yielding each frame keeps the coroutine alive until loading ends; in Unity's default
        // single mode the new scene replaces this one.
        while (!asyncLoad.isDone)
        {
            yield return null;
        }
    }
}
