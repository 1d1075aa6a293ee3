/*
 * Turns its object off a set number of seconds after each enable; timerDeactOriginal defaults to
 * 10.
 */
using System.Collections;
using UnityEngine;

public class DeactMe : MonoBehaviour
{
    public float timerDeactOriginal = 10;
    float timerDeact;
    Coroutine myDeac;
    private void OnEnable()
    {
        myDeac = StartCoroutine(DeactivateMe());
    }

    IEnumerator DeactivateMe()
    {
        timerDeact = timerDeactOriginal;
        // Counts scaled game time, so a time scale of zero halts the countdown; disabling the
        // object ends the coroutine, and re-enabling restarts it from the full time.
        while (timerDeact > 0)
        {
            timerDeact -= Time.deltaTime;
            yield return null;
        }
        gameObject.SetActive(false);
        yield return null;
    }
}
