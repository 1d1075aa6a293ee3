/*
 * Orbits toRotObj around this object's position about the z axis, at speed degrees per second,
 * starting when play begins and optionally after waitSec. A pause stops the orbit through the base
 * class, the end of a pause restarts it without delay, and a retry stops it and puts the orbiting
 * object back at its start position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OrbAroundObs : BaseObs
{
    GameObject goAroundObj;
   

    public GameObject toRotObj;
    protected Transform toRotObjTr;
    protected Vector3 goAroundPos;
    protected Vector3 toRotStartpos;

    protected Vector3 myBack = new Vector3(0, 0, -1);
    protected Vector3 myOtherBack = new Vector3(0, 0, 1);
    public float speed = 50;
    protected bool revolveMe = true;


    public bool clockWise;
    protected Vector3 howToRot;
    /// <summary>
    /// Both positions are captured once here, so later movement of this object does not shift the
    /// orbit centre.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        goAroundObj = gameObject;
        goAroundPos = transform.position;
        toRotObjTr = toRotObj.transform;
        toRotStartpos = toRotObjTr.position;

        SetHowToRot();
    }

    public virtual IEnumerator RevolveMe()
    {
        while (revolveMe)
        {
            toRotObjTr.RotateAround(goAroundPos, howToRot, Time.deltaTime * speed);
            yield return null;
        }
    }

    /// <summary>
    /// myCor first holds this waiting coroutine and is then replaced by the orbit, so a pause at
    /// either stage stops the one that is running.
    /// </summary>
    protected override IEnumerator WaitForIt()
    {
        yield return new WaitForSeconds(waitSec);
        myCor = StartCoroutine(RevolveMe());
    }

    protected void SetHowToRot()
    {
        if (clockWise)
        {
            // (0,0,-1) as the axis gives a clockwise turn when viewed looking along +z; (0,0,1)
            // reverses it.
            howToRot = myBack;

        }
        else
        {
            howToRot = myOtherBack;

        }
    }


    public override void FireMeUp()
    {
        if (wait)
        {
            myCor = StartCoroutine(WaitForIt());
        }
        else
        {
            myCor = StartCoroutine(RevolveMe());
        }

    }
    public override void PauzePowerOver()
    {

        myCor = StartCoroutine(RevolveMe());
    }

    public override void TryAgain()
    {
        base.TryAgain();
        // Only the position is restored; RotateAround also turned the object, and that rotation is
        // kept.
        toRotObjTr.position = toRotStartpos;
    }


}
