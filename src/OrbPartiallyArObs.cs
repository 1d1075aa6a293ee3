using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Orbiting obstacle whose direction can be reversed with TurnMe; TryAgain restores the direction,
/// and both rotation and position, since RotateAround changes both.
/// </summary>
public class OrbPartiallyArObs : OrbAroundObs {

	private bool other;
	private Quaternion myRotStart;

	protected override void Start ()
	{
		base.Start ();
		myRotStart = toRotObjTr.rotation;
	}

	public override IEnumerator RevolveMe ()
	{
		while(revolveMe){
			toRotObjTr.RotateAround (goAroundPos, howToRot, Time.deltaTime * speed);
			yield return null;
		}
	}

	public void TurnMe(){
		// Negating the axis reverses the orbit direction and takes effect on the next frame of the
		// running coroutine.
		howToRot *= -1;
	}


	public override void FireMeUp(){
		if(wait){
			myCor = StartCoroutine (WaitForIt());
			return;
		}	
		myCor = StartCoroutine (RevolveMe());
	}

	public override void PauzePowerOver ()
	{
		myCor = StartCoroutine (RevolveMe ());
	}


	public override void TryAgain ()
	{
		base.TryAgain ();
		SetHowToRot ();
		toRotObjTr.rotation = myRotStart;
		toRotObjTr.position = toRotStartpos;
	}

}
