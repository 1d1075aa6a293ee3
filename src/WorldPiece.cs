/*
 * A Piece with hit range 0.3. On its second counted hit it stops the hit timer coroutine, resets
 * the count, then calls mp.SetSelected and mi.SetMode(true).
 */
using UnityEngine;

public class WorldPiece : Piece
{
    protected override void Start()
    {
        base.Start();
        hitRange = 0.3f;
    }

    public override void GotHit()
    {
        if (!hitCounterRunning)
        {
            hitCor = StartCoroutine(corTimerHit());
            hitCounterRunning = true;
        }

        hitAmount++;
        if (hitAmount == 2)
        {
            StopCoroutine(hitCor);
            hitAmount = 0;
            hitTimer = 0;
            hitCounterRunning = false;

            mp.SetSelected();
            mi.SetMode(true);
        }
    }

    /// <summary>
    /// Left empty, so this piece passes nothing on.
    /// </summary>
    public override void PassMeToPrefMemManager()
    {
        
    }
}
