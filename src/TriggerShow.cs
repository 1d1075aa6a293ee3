/*
 * Turns its renderer on or off from game events. It shows on try again and when a pauze starts,
 * and hides on play and when a pauze ends.
 */
using UnityEngine;


public class TriggerShow : MonoBehaviour {

    private Renderer myRenderer;

    private void Awake() {
        myRenderer = GetComponent<Renderer>();
    }

    private void Start() {
        // The handlers are added in Start, so events raised before this object's Start are not
        // seen.
        PlayDemo.playEvent += DontShowMe;
        PlayDemo.tryAgainEvent += ShowMe;
        EndGame.endGameEvent += UnsubscribeMe;
        PowerManager.powerPauzeEvent += ShowMe;
        PowerManager.powerPauzeOverEvent += DontShowMe;
    }

    public void ShowMe() {
        myRenderer.enabled = true;
    }

    private void OnDestroy() {
        UnsubscribeMe();
    }

    public void DontShowMe() {
        myRenderer.enabled = false;
    }

    /// <summary>
    /// Runs on end game or OnDestroy; removing handlers a second time does nothing.
    /// </summary>
    public void UnsubscribeMe() {
        PlayDemo.playEvent -= DontShowMe;
        PlayDemo.tryAgainEvent -= ShowMe;
        PowerManager.powerPauzeEvent -= ShowMe;
        PowerManager.powerPauzeOverEvent -= DontShowMe;
        EndGame.endGameEvent -= UnsubscribeMe;
    }

}
