/*
 * Moves myObs back and forth between two station objects. Each leg is a coroutine that lerps from
 * one end to the other and then starts the opposite leg, storing it in myCor. The pause power
 * freezes progress without stopping the coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TranslateObs : BaseObs {

	public GameObject stationOne, stationTwo, myObs;
	protected Vector3 stationOnePos, stationTwoPos;
	protected Transform myObsTr;
	protected float lerped;
	public float speedUp = 1, speedDown = 2;
	public bool switchIt;
	private GameObject dummy;

	protected override void Start(){
		base.Start ();
		// switchIt swaps the stations before their positions are read, so the start and end points
		// are reversed.
		if(switchIt){
			dummy = stationTwo;
			stationTwo = stationOne;
			stationOne = dummy;
		}
		stationOnePos = stationOne.transform.position;
		stationTwoPos = stationTwo.transform.position;
		myObsTr = myObs.transform;
		myObsTr.position = stationTwoPos;

	}


	protected virtual IEnumerator TranslateMeUp(){
		myObsTr.position = stationOnePos;
		lerped = 0;
		while(lerped < 1){
			if (pauzePowerIsGoing == false) {
				// At speedUp 1 a leg takes about 1 second; lerped stops growing while the pause
				// power is on.
				lerped += Time.deltaTime * (1 / speedUp);
			}
			myObsTr.position = Vector3.Lerp (stationOnePos, stationTwoPos, lerped);
			yield return null;
		}
		myCor = StartCoroutine(TranslateMeDown());
		yield return null;
	}

	/// <summary>
	/// Runs from stationTwo to stationOne. speedDown is the leg length in seconds, so a value of 2
	/// gives a 2 s leg.
	/// </summary>
	protected virtual IEnumerator TranslateMeDown(){
		myObsTr.position = stationTwoPos;
		lerped =0;
		while(lerped < 1){
			if(pauzePowerIsGoing == false){
				lerped += Time.deltaTime * (1/speedDown);
			}
			myObsTr.position = Vector3.Lerp (stationTwoPos, stationOnePos, lerped);
			yield return null;
		}
		myCor = StartCoroutine (TranslateMeUp());
		yield return null;
	}

	protected override IEnumerator WaitForIt ()
	{
		yield return new WaitForSeconds (waitSec);
		myCor = StartCoroutine (TranslateMeDown ());
	}

	public override void FireMeUp(){
		if(wait){
			// With a wait, the obstacle is parked at stationTwo, where the first leg begins.
			myObsTr.position = stationTwoPos;
			myCor = StartCoroutine (WaitForIt());
			return;
		}	
		myCor = StartCoroutine (TranslateMeDown ());
	}

	public override void PauzePower ()
	{
		pauzePowerIsGoing = true;
	}

	public override void PauzePowerOver ()
	{
		pauzePowerIsGoing = false;
	}
}
