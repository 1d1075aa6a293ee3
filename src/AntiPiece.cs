/*
 * Marks pieces tagged Prefab as lying inside this zone, and turns its collider solid during play.
 * Trigger callbacks fire only while isTrigger is true. Play and pause-over events turn it off, and
 * pause-power and try-again events turn it back on.
 */
using UnityEngine;

public class AntiPiece : MonoBehaviour
{
    public float speed = 3f;

    private GameObject notHereObj;

    private Coroutine myCor;

    private MoveIdentify mi;
    private MovePrefab mp;

    private Collider myColl;

    private Piece PieceInMe;
    private Piece PieceInMe2;
    
    void Start()
    {
        mi = MoveIdentify.mi;
        mp = MovePrefab.mp;
        myColl = GetComponent<Collider>();

        SubscribeMe();
    }

    void OnTriggerEnter(Collider other)
    {
        // Every object with this tag is expected to carry a Piece; OnTriggerExit reverses both
        // flags.
        if(other.tag.Equals("Prefab"))
        {
            PieceInMe = other.GetComponent<Piece>();
            PieceInMe.PlacedInAntiPref(true);
            PieceInMe.UnSubMeAntiPiece(true);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag.Equals("Prefab"))
        {
            PieceInMe2 = other.GetComponent<Piece>();
            PieceInMe2.PlacedInAntiPref(false);
            PieceInMe2.UnSubMeAntiPiece(false);
        }
    }

    void PlayTime()
    {
        myColl.isTrigger = false;
    }

    void PauzePower()
    {
        myColl.isTrigger = true;
    }

    void TryAgain()
    {
        myColl.isTrigger = true;
    }

    void OnDestroy()
    {
        UnsubscribeMe();
    }

    /// <summary>
    /// Static events keep a reference to this object, so the handlers are removed on destroy and on
    /// game end. Removing a handler that is already gone does nothing.
    /// </summary>
    void SubscribeMe()
    {
        PlayDemo.playEvent += PlayTime;
        PlayDemo.tryAgainEvent += TryAgain;
        PowerManager.powerPauzeEvent += PauzePower;
        PowerManager.powerPauzeOverEvent += PlayTime;
        EndGame.endGameEvent += UnsubscribeMe;
    }

    void UnsubscribeMe()
    {
        PlayDemo.playEvent -= PlayTime;
        PlayDemo.tryAgainEvent -= TryAgain;
        PowerManager.powerPauzeEvent -= PauzePower;
        PowerManager.powerPauzeOverEvent -= PlayTime;
        EndGame.endGameEvent -= UnsubscribeMe;
    }
}
