/*
 * Base for the ad components. It holds the placement names they share, and in Start it initialises
 * the monetization service with the Play Store game id, skipping this when the platform is
 * unsupported or the service is already initialised.
 */
using UnityEngine;
using UnityEngine.Monetization;
using UnityEngine.Advertisements;

public class AdvertiseOrigin : MonoBehaviour
{
    protected string gameIdAppStore = "YOUR_APP_STORE_GAME_ID";
    protected string gameIdPlayStore = "YOUR_PLAY_STORE_GAME_ID";

    protected string adHomeBannerId = "BannerHome";
    protected string adRewardPowerId = "PowerReward";
    protected string adAdRewardId = "AdAdReward";
    protected string adMandatoryId = "MandatoryAd";


    protected string currentStore;
    protected bool testModeAd;

    public virtual void Start()
    {
        if (Monetization.isSupported)
        {
            currentStore = gameIdPlayStore;

            if (!Monetization.isInitialized)
            {
                Monetization.Initialize(currentStore, testModeAd);
            }
        }
    }
}
