/*
 * Switches the in-game UI between build, play, power-pause, lost and end-game layouts by toggling
 * GameObjects when static events fire from PlayDemo, PowerManager, BallMech and EndGame. Start
 * subscribes each handler. UnSubscribeMe removes them, either on destroy or once the end-game
 * layout is shown. Each handler sets only the objects it lists, and any object it leaves out keeps
 * its previous state.
 */
using UnityEngine;

public class InGameUiManager : MonoBehaviour
{
    public GameObject LibraryBtn, ObjectModeBtn, CameraModeBtn,
        Play, Edit, TryAgainBtn, LibraryPanel, EditPanel, EditPanel2, EditPanel3,
        PowerPanel, EndGamePanel, OptionsPanel, OptionBtn;

    void Start()
    {
        SubscribeMe();
    }

    /// <summary>
    /// Used for both the play event and the end of a power pause, so both give the same play
    /// layout: power panel and retry on, every build control and panel off.
    /// </summary>
    void PlayTime()
    {
        PowerPanel.SetActive(true);
        TryAgainBtn.SetActive(true);

        // moet uit dus
        LibraryBtn.SetActive(false);
        ObjectModeBtn.SetActive(false);
        CameraModeBtn.SetActive(false);
        Edit.SetActive(false);
        EditPanel.SetActive(false);
        EditPanel2.SetActive(false);
        EditPanel3.SetActive(false);
        LibraryPanel.SetActive(false);
        Play.SetActive(false);
        OptionsPanel.SetActive(false);
        OptionBtn.SetActive(false);
    }

    /// <summary>
    /// After a retry only the build buttons come back. LibraryPanel and the three edit panels stay
    /// hidden until something opens them again.
    /// </summary>
    void BuildTime()
    {
        // scherm uit
        PowerPanel.SetActive(false);
        TryAgainBtn.SetActive(false);
        OptionsPanel.SetActive(false);

        //scherm aan
        Play.SetActive(true);
        LibraryBtn.SetActive(true);
        ObjectModeBtn.SetActive(true);
        CameraModeBtn.SetActive(true);
        Edit.SetActive(true);
        OptionBtn.SetActive(true);
    }

    /// <summary>
    /// Brings back the four build buttons but leaves Play, OptionBtn and the panels untouched.
    /// PlayTime restores the play layout when powerPauzeOverEvent fires.
    /// </summary>
    void PowerPauze()
    {
        PowerPanel.SetActive(false);
        TryAgainBtn.SetActive(false);

        LibraryBtn.SetActive(true);
        ObjectModeBtn.SetActive(true);
        CameraModeBtn.SetActive(true);
        Edit.SetActive(true);
    }

    void EndGameUI()
    {
        PowerPanel.SetActive(false);
        TryAgainBtn.SetActive(false);

        LibraryBtn.SetActive(false);
        ObjectModeBtn.SetActive(false);
        CameraModeBtn.SetActive(false);
        Edit.SetActive(false);
        EditPanel.SetActive(false);
        EditPanel2.SetActive(false);
        EditPanel3.SetActive(false);
        LibraryPanel.SetActive(false);
        Play.SetActive(false);
        OptionsPanel.SetActive(false);
        OptionBtn.SetActive(false);


        EndGamePanel.SetActive(true);
        // Unsubscribing here stops later events from replacing the end-game panel. The second call
        // in OnDestroy does no harm, because removing a handler that is not subscribed does
        // nothing.
        UnSubscribeMe();
    }

    /// <summary>
    /// Hides every control, like EndGameUI, but shows no panel and stays subscribed.
    /// </summary>
    void Ilost()
    {
        PowerPanel.SetActive(false);
        TryAgainBtn.SetActive(false);
        LibraryBtn.SetActive(false);
        ObjectModeBtn.SetActive(false);
        CameraModeBtn.SetActive(false);
        Edit.SetActive(false);
        EditPanel.SetActive(false);
        EditPanel2.SetActive(false);
        EditPanel3.SetActive(false);
        LibraryPanel.SetActive(false);
        Play.SetActive(false);
        OptionsPanel.SetActive(false);
        OptionBtn.SetActive(false);
    }


    /// <summary>
    /// The events are static, so without this they would keep calling this instance after it is
    /// destroyed.
    /// </summary>
    private void OnDestroy()
    {
        UnSubscribeMe();
    }
    void SubscribeMe()
    {
        PlayDemo.playEvent += PlayTime;
        PlayDemo.tryAgainEvent += BuildTime;
        PowerManager.powerPauzeEvent += PowerPauze;
        PowerManager.powerPauzeOverEvent += PlayTime;
        BallMech.LoseGameEvent += Ilost;
        EndGame.endGameEvent += EndGameUI;
    }

    void UnSubscribeMe()
    {
        PlayDemo.playEvent -= PlayTime;
        PlayDemo.tryAgainEvent -= BuildTime;
        PowerManager.powerPauzeEvent -= PowerPauze;
        PowerManager.powerPauzeOverEvent -= PlayTime;
        BallMech.LoseGameEvent -= Ilost;
        EndGame.endGameEvent -= EndGameUI;
    }
}
