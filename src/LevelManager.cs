/*
 * Keeps one level list for the whole game, taken from SaveLoad when a saved list is present, and
 * lets scenes read levels, track the current one and unlock levels. SaveMyList stores a
 * PrefMemList as JSON in one of two slots on the current level and records through Load1 and Load2
 * which slot was written last. SaveTheList then writes the list to disk through SaveLoad. Score
 * values map to star sprites for display.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{
    public static LevelManager lm;

    SaveLoad sl;

    private Level currentLevel;

    private bool freshLvl;

    private bool load1;
    private bool load2;

    public Sprite bronzeStar;
    public Sprite silverStar;
    public Sprite goldStar;
    public Sprite unknownStar;



    private Level l;


    public List<Level> myLevelList;

    /// <summary>
    /// The first instance survives scene loads and becomes lm; any later copy is destroyed, so only
    /// one level list is in use.
    /// </summary>
    private void Awake()
    {
        sl = SaveLoad.sl;



        if (lm == null)
        {
            DontDestroyOnLoad(gameObject);
            lm = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {

        //If the count is higher than 5, it means something is saved, so retrieve that

        if (sl.MyLevelList != null && sl.MyLevelList.Count > 5)
        {

            myLevelList = sl.MyLevelList;
        }

        // Index 44 must exist in whichever list is used, so the list needs at least 45 levels.
        myLevelList[44].lvlName = "Crossy Roads";


    }

    public List<Level> GetTheEntireLevelList()
    {
        return myLevelList;
    }

    public Level GetThisLevel(int lvlNumber)
    {
        return myLevelList[lvlNumber];
    }


    public Level CurrentLevel
    {
        get
        {
            return currentLevel;
        }

        set
        {
            currentLevel = value;
        }
    }


    public bool FreshLvl
    {
        get
        {
            return freshLvl;
        }

        set
        {
            freshLvl = value;
        }
    }

    public bool Load1
    {
        get
        {
            return load1;
        }

        set
        {
            load1 = value;
        }
    }

    public bool Load2
    {
        get
        {
            return load2;
        }

        set
        {
            load2 = value;
        }
    }

    /// <summary>
    /// CurrentLevel must be set first, since its lvlNumber is used as the list index. Writing slot
    /// one sets Load1 and clears Load2, and slot two does the reverse; either clears FreshLvl.
    /// </summary>
    public void SaveMyList(PrefMemList tempPrefMemList, bool one)
    {

        if (one)
        {
            myLevelList[currentLevel.lvlNumber].myPrefMemListOneJson = JsonUtility.ToJson(tempPrefMemList);

            if (!load1)
            {
                load1 = true;
                load2 = false;
                freshLvl = false;
            }
        }
        else
        {
            myLevelList[currentLevel.lvlNumber].myPrefMemListTwoJson = JsonUtility.ToJson(tempPrefMemList);


            if (!load2)
            {
                load1 = false;
                load2 = true;

                freshLvl = false;
            }
        }




        // This only hands the list to SaveLoad; nothing reaches disk until SaveTheList calls
        // SaveData.
        sl.MyLevelList = myLevelList;
    }

    /// <summary>
    /// Lower scores rank higher: 1 gives gold, 3 gives bronze, 0 gives the unknown star, and any
    /// other value gives null.
    /// </summary>
    public Sprite GetMySpriteScore(int score)
    {
        switch (score)
        {

            case 0:

                return unknownStar;

            case 1:

                return goldStar;

            case 2:

                return silverStar;

            case 3:

                return bronzeStar;

            default:

                return null;
        }
    }

    public void UnlockNextLevel(int lvl_)
    {
        // lvl_ is a list index; the caller passes the index of the level to open. After the last
        // level there is none.
        if (lvl_ < myLevelList.Count)
        {
            myLevelList[lvl_].lvlAvailable = true;
        }
    }

    public void SaveTheList()
    {
        sl.MyLevelList = myLevelList;
        sl.SaveData();
    }




}
