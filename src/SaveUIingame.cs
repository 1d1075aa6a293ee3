/*
 * Shows which of two save slots the current level uses and whether each slot holds a saved game,
 * based on LevelManager's Load1, Load2 and FreshLvl flags and the level's stored JSON strings.
 * SetMe refreshes the labels and clears feedback on Start and on every OnEnable. The SaveFeedBack
 * methods only set the confirmation message.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveUIingame : MonoBehaviour
{
    public GameObject savePanel;
    public Text SaveOneText, SaveTwoText, FeedbackText;
    private LevelManager lm;
    private bool openSavePanel;

    void Awake()
    {
        lm = LevelManager.lm;
    }

    void Start()
    {
        SetMe();
    }

    void OnEnable()
    {
        SetMe();
    }

    public void OpenCloseSavePanel()
    {
        if (openSavePanel)
        {
            openSavePanel = false;
            savePanel.SetActive(false);
        }
        else
        {
            openSavePanel = true;
            savePanel.SetActive(true);
        }
    }

    /// <summary>
    /// The flags are checked in order: Load1 first, then Load2, then FreshLvl. For a loaded slot,
    /// its own label reads as current and only the other slot's JSON is checked. A fresh level
    /// checks both. A slot counts as empty only when its JSON equals the empty string. If no flag
    /// is set, the slot labels keep their earlier text.
    /// </summary>
    void SetMe()
    {
        FeedbackText.text = "";

        if (lm.Load1)
        {
            SaveOneText.text = "Current Save Slot";
            if (lm.CurrentLevel.myPrefMemListTwoJson != "")
            {
                SaveTwoText.text = "Save Slot Two has a savegame";
            }
            else
            {
                SaveTwoText.text = "Save Slot Two is empty";
            }
        }
        else if (lm.Load2)
        {
            SaveTwoText.text = "Current Save Slot";
            if (lm.CurrentLevel.myPrefMemListOneJson != "")
            {
                SaveOneText.text = "Save Slot One has a savegame";
            }
            else
            {
                SaveOneText.text = "Save Slot One is empty";
            }
        }
        else if (lm.FreshLvl)
        {
            if (lm.CurrentLevel.myPrefMemListTwoJson != "")
            {
                SaveTwoText.text = "Save Slot Two has a savegame";
            }
            else
            {
                SaveTwoText.text = "Save Slot Two is empty";
            }
            if (lm.CurrentLevel.myPrefMemListOneJson != "")
            {
                SaveOneText.text = "Save Slot One has a savegame";
            }
            else
            {
                SaveOneText.text = "Save Slot One is empty";
            }
        }
    }

    public void SaveFeedBackOne()
    {
        FeedbackText.text = "Has been saved to savegame 1";
    }
    public void SaveFeedBackTwo()
    {
        FeedbackText.text = "Has been saved to savegame 2";
    }
}
