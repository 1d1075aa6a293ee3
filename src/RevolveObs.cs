/*
 * Spins the obstacle about its local z axis. FireMeUp starts it at once or after waitSec, and
 * TryAgain returns it to its start rotation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RevolveObs : BaseObs {

	private bool moveMe = true;
	public float speed = 40;
	private Vector3 vecRot;
	protected Vector3 myBack = new Vector3(0, 0, -1);
	protected Vector3 myOtherBack = new Vector3(0, 0, 1);
	private int rand;
	protected Vector3 howToRot;
	public bool clockWise;
	private Quaternion myStartRot;

	protected override void Start () {
		base.Start ();
		SetHowToRot ();
		myStartRot = transform.rotation;
	}

	/// <summary>
	/// A speed of 40 gives (0,0,40) degrees per second, and clockWise flips it to -40.
	/// </summary>
	private void SetHowToRot(){
		vecRot = new Vector3 (0, 0, speed);
		if(clockWise){
			vecRot *= -1;
		}
	}

	IEnumerator RotateMe(){
		while(moveMe){
			// Transform.Rotate works in local space by default, so at 40 degrees per second a full
			// turn takes 9 s.
			transform.Rotate (vecRot * Time.deltaTime);
			yield return null;
		}
	}

	protected override IEnumerator WaitForIt ()
	{
		yield return new WaitForSeconds (waitSec);
		myCor = StartCoroutine (RotateMe ());
	}

	public override void FireMeUp ()
	{
		if(wait){
			myCor = StartCoroutine (WaitForIt());
			return;
		}	
		myCor = StartCoroutine (RotateMe ());
	}

	public override void PauzePowerOver ()
	{
		myCor = StartCoroutine (RotateMe ());
	}

	public override void TryAgain ()
	{
		base.TryAgain ();
		transform.rotation = myStartRot;

	}
}
