/*
 * Shows the home banner ad once the ads service reports it ready, after the base Start has
 * initialised the store. A coroutine polls for readiness. DestroyBanner hides the banner and stops
 * that polling, while LoadMyBanner shows the banner at once without waiting.
 */
using UnityEngine;
using UnityEngine.Monetization;
using UnityEngine.Advertisements;
using System.Collections;

public class AdvertiseBan : AdvertiseOrigin
{


    public static AdvertiseBan advMan;


    private Coroutine bannerCor;

    void Awake()
    {
        advMan = this;
    }


    public override void Start()
    {
        base.Start(); //mustBeCalled!

        if(Monetization.isSupported)
        {
            bannerCor = StartCoroutine(ShowHomeBannerWhenReady());
        }
    }




    IEnumerator ShowHomeBannerWhenReady()
    {
        // Checks twice a second, with no time limit.
        while(!Advertisement.IsReady(adHomeBannerId))
        {
            yield return new WaitForSeconds(0.5f);
        }

        Advertisement.Banner.Show(adHomeBannerId);
    }

    public void DestroyBanner()
    {
        Advertisement.Banner.Hide(true);

        if (bannerCor != null)
        {
            StopCoroutine(bannerCor);
        }
    }

    public void LoadMyBanner()
    {
        if (Advertisement.isSupported)
        {
            Advertisement.Banner.Show(adHomeBannerId);
        }
    }
}
