/*
 * Editable level piece. A double hit selects it and opens the edit panel, and it switches between
 * its own, selected and no-place materials. On the save event it hands its transform, name and
 * cannon power to the memory manager. Singletons are read in Awake, so their static fields must
 * already be set by then. The subbed flag guards the save subscription across enable, disable and
 * anti-zone placement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Piece : MonoBehaviour {
	protected MovePrefab mp;
	protected MoveIdentify mi;
	protected EditPanel ep;
	protected PrefMemoryManager prefM;
	public string myName;
	private Renderer myRender;
	public Material myMaterial;
	public Material selecMat;
	public Material noPlaceMat;
	private bool placedinAntiBool;
	private bool amSelected;

	protected float hitRange = 0.5f;
	public bool hitCounterRunning;
	public int hitAmount;
	public float hitTimer;
	protected Coroutine hitCor;

	public float growrate = 0.1f;
	public float maxScaleX;
	public float minScaleX;
	public float maxScaleY;
	public float minScaleY;
	public float scaleRateZaxis;

	public bool gotPower;
	public CanonBeh myCanonScript;
	private bool subbed;

	/// <summary>
	/// Renderer.material gives this renderer its own material instance, and myMaterial keeps it as
	/// the look to return to after selection.
	/// </summary>
	protected void Awake(){
		mp = MovePrefab.mp;
		mi = MoveIdentify.mi;
		ep = EditPanel.ep;
		prefM = PrefMemoryManager.prefMemM;
		myRender = GetComponent<Renderer> ();
		myMaterial = myRender.material;
		noPlaceMat = mp.noPlaceMat;
		selecMat = mp.currentMat;
	}


	protected virtual void Start(){
		
	}

	/// <summary>
	/// With placedInAnti true the piece stops being saved and hides itself when play starts or the
	/// pause power ends. With false it undoes both, and adds the save handler only when subbed says
	/// it is missing, so the handler is not invoked twice.
	/// </summary>
	public void UnSubMeAntiPiece(bool placedInAnti){
		
		if(placedInAnti){
			PrefMemoryManager.SaveMemListEvent -= PassMeToPrefMemManager;
			PlayDemo.playEvent += MakeMeInactiveCauseAntiWall;
			PowerManager.powerPauzeOverEvent += MakeMeInactiveCauseAntiWall;
			subbed = false;
			return;
		}
		if(!subbed){
			subbed = true;
			PrefMemoryManager.SaveMemListEvent += PassMeToPrefMemManager;
		}
		PlayDemo.playEvent -= MakeMeInactiveCauseAntiWall;
		PowerManager.powerPauzeOverEvent -= MakeMeInactiveCauseAntiWall;
	}

	private void MakeMeInactiveCauseAntiWall(){
		SetOldMatWhenMadeInactive ();
		gameObject.SetActive (false);
	}



	protected virtual void OnEnable(){
		if(!subbed){
			PrefMemoryManager.SaveMemListEvent += PassMeToPrefMemManager;
			subbed = true;	
		}
	}

	protected virtual void OnDisable(){
		PrefMemoryManager.SaveMemListEvent -= PassMeToPrefMemManager;
		PlayDemo.playEvent -= MakeMeInactiveCauseAntiWall;
		PowerManager.powerPauzeOverEvent -= MakeMeInactiveCauseAntiWall;
		subbed = false;
	}

	private void OnDestroy(){
		PrefMemoryManager.SaveMemListEvent -= PassMeToPrefMemManager;
		PlayDemo.playEvent -= MakeMeInactiveCauseAntiWall;
		PowerManager.powerPauzeOverEvent -= MakeMeInactiveCauseAntiWall;
		subbed = false;
	}




	/// <summary>
	/// Counts up to hitRange (0.5 s). If no second hit stopped it first, the count is cleared, so
	/// the next hit starts over.
	/// </summary>
	protected IEnumerator corTimerHit(){
		while(hitTimer <= hitRange){
			hitTimer += Time.deltaTime;
			yield return null;
		}
		hitAmount = 0;
		hitTimer = 0;
		hitCounterRunning= false;
	}

	/// <summary>
	/// Two hits inside the window select the piece. A hit at 0.0 s starts the timer with hitAmount
	/// 1, and a hit at 0.3 s makes it 2, stops the timer and opens edit mode. A second hit at 0.7 s
	/// instead finds the count reset and starts again at 1.
	/// </summary>
	public virtual void GotHit(){
		hitAmount++;

		if(!hitCounterRunning){
			hitCor = StartCoroutine (corTimerHit());
			hitCounterRunning = true;
		}

		if(hitAmount == 2){
			StopCoroutine (hitCor);
			hitAmount = 0;
			hitTimer = 0;
			hitCounterRunning = false;
			mp.SetSelected (gameObject);
			mi.SetMode (false);
			SetEditPanelAccordingly ();
		}
	}

	/// <summary>
	/// Powered pieces also get the power UI filled from the cannon's current power.
	/// </summary>
	public void SetEditPanelAccordingly(){
		if(gotPower){
			ep.SetEditView (gotPower);
			ep.SetPowerUI (GetPower ());

		}else ep.SetEditView (gotPower);
	}

	public void GivePower(float pow){
		myCanonScript.Power = pow;
	}

	/// <summary>
	/// Pieces without power report 0, which is also the value saved for them.
	/// </summary>
	public float GetPower(){
		if(gotPower){
			return myCanonScript.Power;
		}
		return 0;
	}

	public void TellToTryOut(){
		myCanonScript.TryMeOut ();
	}

	public void BeenChosenByLibrary(){
		mp.SetSelected (gameObject);
		mi.SetMode (false);
		SetEditPanelAccordingly ();
	}

	public virtual void PassMeToPrefMemManager(){
		prefM.PutMeInMemoryList (gameObject.transform, myName, GetPower());
	}


	public void SetOldMatWhenMadeInactive(){
		amSelected = false;
		placedinAntiBool = false;
		myRender.material = myMaterial;
	}

	/// <summary>
	/// A piece marked as placed in an anti zone shows noPlaceMat instead of its own material.
	/// </summary>
	public void SetOldMat(){
		if(placedinAntiBool){
			myRender.material = noPlaceMat;
			return;
		}
		myRender.material = myMaterial;
	}

	public void SelectedMaterial(){
		amSelected = true;
		myRender.material = selecMat;
	}

	public void DeselectedMaterial(){
		amSelected = false;
		SetOldMat ();
	}

	public void PlacedInAntiPref(bool yes){
		placedinAntiBool = yes;
	}

	public float MaxScaleX{
		get	{return maxScaleX;}
	}
	public float MinScaleX{
		get	{return minScaleX;}
	}
	public float MaxScaleY{
		get	{return maxScaleY;}
	}
	public float MinScaleY{
		get	{return minScaleY;}
	}
	public float ScaleRateZaxis{
		get	{return scaleRateZaxis;}
	}
	public string MyName{
		get	{return myName;}
	}
	public float Growrate{
		get	{return growrate;}
	}
}
