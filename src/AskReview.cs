/*
 * Opens the review panel at most once per Start: first when level index 7 is available, otherwise
 * when index 14 is. Each prompt is then turned off for good by clearing its flag in SaveLoad. With
 * both levels open and neither prompt shown yet, one Start shows the first prompt and the next
 * Start shows the second.
 */
using System.Collections.Generic;
using UnityEngine;


public class AskReview : MonoBehaviour
{
    private SaveLoad sl;
    private LevelManager lm;

    public bool first = true;
    public bool second = true;

    List<Level> myLevelL;

    public GameObject AndroidReviewPanel;

    void Start()
    {
        sl = SaveLoad.sl;
        lm = LevelManager.lm;

        first = sl.First;
        second = sl.Second;

        if(sl.MyLevelList == null)
        {
            myLevelL = lm.myLevelList;
        }
        else
        {
            myLevelL = sl.MyLevelList;
        }

        if (myLevelL[7].lvlAvailable && first)
        {
            DoTheReview();
            first = false;
            sl.First = first;
        }
        else if(myLevelL[14].lvlAvailable && second)
        {
            DoTheReview();
            second = false;
            sl.Second = second;
        }        
    }

    public void ReviewAndroid()
    {
        // Opens the store page for this app's own identifier.
        Application.OpenURL("market://details?id=" + Application.identifier);
    }

    public void CloseReviewPanel()
    {
        AndroidReviewPanel.SetActive(false);
    }

    void DoTheReview()
    {
        AndroidReviewPanel.SetActive(true);
    }
}
