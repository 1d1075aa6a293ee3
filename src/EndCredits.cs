/*
 * Fills the level-complete panel when the level ends. It turns the try count into a score, records
 * that score if it is better, unlocks the next level and saves. Tries start at 1 and rise through
 * AddaTry.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndCredits : MonoBehaviour
{
    public static EndCredits ec;
    LevelManager lm;

    int myTries = 1;

    public int MyTries
    {
        get
        {
            return myTries;
        }

        set
        {
            myTries = value;
        }
    }

    public Image myImage;
    public Text newHighScoreText;
    public Text triesText;
    public Text myLvlNumberText;

    int myScore;
    Level dummyLvl;
    private void Awake()
    {
        ec = this;
        lm = LevelManager.lm;
    }

    private void Start()
    {
        EndGame.endGameEvent += SetMyEndPanel;
    }

    void SetMyEndPanel()
    {
        dummyLvl = lm.CurrentLevel;
        // Fewer tries give a lower score, and lower is better: 9 tries give 1, 12 give 2, and 15
        // or more give 3.
        if (myTries < 10)
        {
            myScore = 1;
        }
        else if (myTries < 15)
        {
            myScore = 2;
        }
        else if(myTries >= 15)
        {
            myScore = 3;
        }

        myImage.sprite = lm.GetMySpriteScore(myScore);
        // A stored score of 0 means none yet, so any result counts as new; 12 tries, scoring 2,
        // beat a stored 3.
        if (myScore < lm.CurrentLevel.myLvlScore || lm.CurrentLevel.myLvlScore.Equals(0))
        {
            newHighScoreText.gameObject.SetActive(true);
            lm.myLevelList[dummyLvl.lvlNumber].myLvlScore = myScore;
        }

        myLvlNumberText.text = dummyLvl.lvlNumber.ToString() + " " + dummyLvl.lvlName;
        triesText.text = "Tries: " + myTries.ToString();
        lm.UnlockNextLevel(dummyLvl.lvlNumber + 1);
        lm.SaveTheList();
        // Unsubscribes after the first run, so the panel is filled once per level.
        EndGame.endGameEvent -= SetMyEndPanel;
    }

    private void OnDestroy()
    {
        EndGame.endGameEvent -= SetMyEndPanel;
    }

    public void AddaTry()
    {
        myTries += 1;
    }
}
