/*
 * Raises the static end-of-level event when the player enters this trigger or when CallTheEnd is
 * called; other scripts subscribe to it to fill panels and drop their handlers.
 */
using UnityEngine;

public class EndGame : MonoBehaviour
{
    public static EndGame eg;
    public static event endGameDelegate endGameEvent;
    private void Awake()
    {
        eg = this;
    }

    private void OnTriggerEnter(Collider other)
    {
        // The null check skips the call when no handler is subscribed; invoking an empty event
        // would throw.
        if (other.tag.Equals("Player") && endGameEvent != null)
        {
            endGameEvent();
        }
    }

    public void CallTheEnd()
    {
        if (endGameEvent != null)
        {
            endGameEvent();
        }
    }

    //delegate endgame/that we won
    public delegate void endGameDelegate();
}
