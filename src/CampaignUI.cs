/*
 * Builds the campaign level grid once and then reuses it: twelve CampaignPref cells, laid out in
 * rows of four, show one section of twelve levels at a time. Selecting a section rebinds the same
 * cells to that section's levels and lights only that section's marker. The level list is taken
 * from LevelManager at Start and kept for later rebinds.
 */
using System.Collections.Generic;
using UnityEngine;

public class CampaignUI : MonoBehaviour
{
    LevelManager lm;

    public GameObject theContentParent;
    public GameObject campHorContentPref;
    public GameObject campLevelPref;

    GameObject myCampLevelPrefDummy;
    GameObject myCampHorContentPrefDummy;

    Level myLevelDummy;
    CampaignPref myCampPref;

    List<Level> myLevelsList;
    List<CampaignPref> myCampaignPrefList;
    int startLoop;

    public GameObject btnOne, btnTwo, btnThree, btnFour, btnFive, btnOneAct, btnTwoAct, btnThreeAct, btnFourAct, btnFiveAct;
    private void Start()
    {
        lm = LevelManager.lm;
        myLevelsList = lm.GetTheEntireLevelList();
        myCampaignPrefList = new List<CampaignPref>();
        PopulateCampaignPanel();
    }

    public void PopulateCampaignPanel()
    {
        //Buttons
        btnOneAct.SetActive(true);
        // Rows are parents for the cells; the first row is made before the loop.
        myCampHorContentPrefDummy = Instantiate(campHorContentPref);
        myCampHorContentPrefDummy.transform.SetParent(theContentParent.transform, false);
        // Binds the first twelve levels, so the list must hold at least twelve.
        for(int a = 1; a <= 12; a++)
        {
            myCampLevelPrefDummy = Instantiate(campLevelPref);

            myCampPref = myCampLevelPrefDummy.GetComponent<CampaignPref>();
            myCampaignPrefList.Add(myCampPref);
            myLevelDummy = myLevelsList[a - 1];
            myCampPref.SetMyStuff(myLevelDummy);

            myCampLevelPrefDummy.transform.SetParent(myCampHorContentPrefDummy.transform, false);

            // A new row opens after cells 4 and 8 but not after 12, which gives three rows of
            // four.
            if(a % 4 == 0 && a < 12)
            {
                myCampHorContentPrefDummy = Instantiate(campHorContentPref);
                myCampHorContentPrefDummy.transform.SetParent(theContentParent.transform, false);
            }
        }
    }

    public void ChangeMyAppearance(int section)
    {
        // Only values 1 to 5 change anything; any other value leaves the markers as they are.
        switch (section)
        {
            case 1:
                btnOneAct.SetActive(true);
                btnTwoAct.SetActive(false);
                btnThreeAct.SetActive(false);
                btnFourAct.SetActive(false);
                btnFiveAct.SetActive(false);
                break;
            case 2:
                btnOneAct.SetActive(false);
                btnTwoAct.SetActive(true);
                btnThreeAct.SetActive(false);
                btnFourAct.SetActive(false);
                btnFiveAct.SetActive(false);
                break;
            case 3:
                btnOneAct.SetActive(false);
                btnTwoAct.SetActive(false);
                btnThreeAct.SetActive(true);
                btnFourAct.SetActive(false);
                btnFiveAct.SetActive(false);
                break;
            case 4:
                btnOneAct.SetActive(false);
                btnTwoAct.SetActive(false);
                btnThreeAct.SetActive(false);
                btnFourAct.SetActive(true);
                btnFiveAct.SetActive(false);
                break;
            case 5:
                btnOneAct.SetActive(false);
                btnTwoAct.SetActive(false);
                btnThreeAct.SetActive(false);
                btnFourAct.SetActive(false);
                btnFiveAct.SetActive(true);
                break;
        }
    }


    public void ChangeCampaign(int section)
    {
        // Section 1 starts at index 0 and section 3 at 24, so section 3 shows the levels at
        // indexes 24 to 35; the list must hold 12 × section entries.
        startLoop = 12 * section - 12;
        ChangeMyAppearance(section);
        // Cells keep their order, so cell a always shows the section's a-th level.
        for (int a = 0; a < 12; a++)
        {
            myCampaignPrefList[a].SetMyStuff(myLevelsList[startLoop + a]);
        }
    }
}
