/*
 * Teleports the ball to the partner object's position when it enters this trigger. Both colliders
 * stop being triggers during the jump, so the arrival does not send the ball back, and they become
 * triggers again 0.6 s after the ball leaves. The ball's trail is paused across the jump, and a
 * portal without a partner does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Portal : MonoBehaviour
{
    private GameObject theBall;
    public GameObject portToObj;

    private Vector3 portToPos;

    private Collider myColl;
    private Collider portToColl;

    private BallMech bm;
    void Start()
    {
        bm = BallMech.ball;
        if (portToObj != null)
        {
            myColl = GetComponent<Collider>();
            portToColl = portToObj.GetComponent<Collider>();
            // The target position is read once, so moving the partner later does not change where
            // the ball lands.
            portToPos = portToObj.transform.position;
        }
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && portToObj != null)
        {
            bm.StopStartMyTrail(false);
            theBall = other.gameObject;
            TeleportIt();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player" && portToObj != null)
        {
            StartCoroutine(WaitBeforeTurningCollOn());
            bm.StopStartMyTrail(true);
        }
    }

    IEnumerator WaitBeforeTurningCollOn()
    {
        yield return new WaitForSeconds(0.6f);
        TurnCollOnOff(true);
    }

    public void TurnCollOnOff(bool onOff)
    {
        myColl.isTrigger = onOff;
        portToColl.isTrigger = onOff;
    }
    public void TeleportIt()
    {
        TurnCollOnOff(false);
        theBall.transform.position = portToPos;
    }
}
