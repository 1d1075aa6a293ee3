/*
 * Handles the in-game options menu: it toggles the options and save panels, opens rewards,
 * switches music through TheDeejay and leaves the level. It can load the main menu by build index
 * 0, or load the current or next level using its level number as the scene name. The LevelManager
 * singleton is cached in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class OptionUI : MonoBehaviour
{
    private LevelManager lm; 
    private SaveLoad sl; 
    private bool openOptionsPanel, openSavePanel;
    public GameObject optionsPanel, savePanel, rewardsPanel;

    public Image musicImg;
    public Sprite musicOnSprite, musicOffSprite;
    private bool musicOn;
    private int nextLvl;

    void Awake()
    {
        sl = SaveLoad.sl;
        lm = LevelManager.lm;
    }

    /// <summary>
    /// Despite its name this toggles the panel. On opening, the music icon is refreshed first so it
    /// matches TheDeejay's current state.
    /// </summary>
    public void CloseOptions()
    {
        if (openOptionsPanel)
        {
            openOptionsPanel = false;
            optionsPanel.SetActive(false);
        }
        else
        {
            SetMusicBtn();
            optionsPanel.SetActive(true);
            openOptionsPanel = true;
        }
    }

    public void BackToMainMenu()
    {
        SceneManager.LoadScene(0);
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

    public void ReloadThisLvl()
    {
        SceneManager.LoadScene(lm.CurrentLevel.lvlNumber.ToString());
    }

    /// <summary>
    /// Example: on level 3 with 5 entries in myLevelList, 4 &lt; 5 so scene "4" loads; on level 4
    /// nothing happens. The load flags are cleared and FreshLvl is set so the next scene treats the
    /// level as unsaved. CurrentLevel is set before loading.
    /// </summary>
    public void LoadNextLvl()
    {
        if (lm.CurrentLevel.lvlNumber + 1 < lm.myLevelList.Count)
        {
            nextLvl = lm.CurrentLevel.lvlNumber + 1;
            lm.Load1 = false;
            lm.Load2 = false;
            lm.FreshLvl = true;
            // laad de level info
            lm.CurrentLevel = lm.myLevelList[nextLvl];
            SceneManager.LoadScene(nextLvl.ToString());
        }
    }

    void SetMusicBtn()
    {
        if (TheDeejay.dj.MusicOn)
        {
            musicImg.sprite = musicOnSprite;
        }
        else
        {
            musicImg.sprite = musicOffSprite;
        }
    }

    /// <summary>
    /// The value returned by ToggleMusic, not a local flip, decides which icon shows.
    /// </summary>
    public void InformDeejay()
    {
        musicOn = TheDeejay.dj.ToggleMusic();
        if (musicOn)
        {
            musicImg.sprite = musicOnSprite;
        }
        else
        {
            musicImg.sprite = musicOffSprite;
        }
    }

    public void OpenRewardsPanel()
    {
        rewardsPanel.SetActive(true);
    }
}
