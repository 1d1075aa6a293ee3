/*
 * Shows the lose panel with the current level number when the ball loses, and hides it on a retry.
 * The handlers are removed at the end of the game or when the object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoseCredits : MonoBehaviour
{
    private LevelManager lm;

    public GameObject losePanel;
    public Text lvlNumberText;
    void Awake()
    {
        lm = LevelManager.lm;
    }

    private void Start()
    {
        BallMech.LoseGameEvent += SetLosePanel;
        EndGame.endGameEvent += UnSubscribeMe;
        PlayDemo.tryAgainEvent += Retry;
    }

    public void SetLosePanel()
    {
        losePanel.SetActive(true);
        // Reads the level number from the LevelManager singleton captured in Awake.
        lvlNumberText.text = lm.CurrentLevel.lvlNumber.ToString();
    }

    public void Retry()
    {
        losePanel.SetActive(false);
    }

    private void OnDestroy()
    {
        UnSubscribeMe();
    }

    public void UnSubscribeMe()
    {
        BallMech.LoseGameEvent -= SetLosePanel;
        PlayDemo.tryAgainEvent -= Retry;
        EndGame.endGameEvent -= UnSubscribeMe;
    }
}
