/*
 * A pad that boosts or slows the ball by multiplier through BallMech.BoostOrSlowMe when an object
 * tagged Player enters its trigger.
 */
using UnityEngine;

public class BoostOrSlow : MonoBehaviour
{
    public bool boost;
    public float multiplier;
    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag.Equals("Player"))
        {
            other.GetComponent<BallMech>().BoostOrSlowMe(boost, multiplier);
        }
    }
}
