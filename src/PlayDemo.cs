/*
 * Switches between build and play. PlayIt launches the ball from the starter and raises playEvent.
 * TryAgain counts a try, raises tryAgainEvent and returns the ball and cameras to build state.
 * Between runs the ball has no gravity and no collider, so it rests at the start point. Power
 * pause events flip the cameras, and losing or ending the game stops the ball.
 */
using UnityEngine;

public class PlayDemo : MonoBehaviour {

	public delegate void playDelegate();
	public delegate void tryAgainDelegate();

	public static event playDelegate playEvent;
	public static event tryAgainDelegate tryAgainEvent;
	private CameraBuild cb;
	public GameObject theBall;
	private Rigidbody rbBall;
	private Collider collBall;
	private Transform trBall;
	public GameObject theStarter;
	public GameObject theStarterChild;
	private Vector3 theStarterChildPos;

	public Camera buildcamera;
	public Camera playCamera;
	private bool playCameraBool;
	private Vector3 forceBeforePauze;
	private Vector3 forceAngularBefore;
	private bool playMode;
	private bool buildMode = true;

	private void Start(){
		SubscribeMe ();
		cb = CameraBuild.cb;
		theStarterChildPos = theStarterChild.transform.position;
		rbBall = theBall.GetComponent<Rigidbody> ();
		collBall = theBall.GetComponent<Collider> ();
		trBall = theBall.transform;
		rbBall.useGravity = false;
		collBall.enabled = false;
	}

	/// <summary>
	/// The ball is pushed along the starter's up axis with a force of 10000. playEvent fires at
	/// most once per run: only when it has subscribers and play mode is not yet set. Only in that
	/// case is play mode set and the camera switched.
	/// </summary>
	public void PlayIt(){
		trBall.position = theStarterChildPos;
		trBall.up = theStarter.transform.up;
		rbBall.useGravity = true;
		collBall.enabled = true;
		rbBall.AddForce (trBall.up * 10 * 1000);
		if(playEvent != null && !playMode){
			playEvent ();
			playMode = true;
			buildMode = false;
			SetPlayCamera ();
		}
	}


	public void TryAgain(){
		EndCredits.ec.AddaTry ();
		if(tryAgainEvent != null){
			tryAgainEvent ();
		}
		PutPlayerBack ();
		SetToBuildCam ();
		playMode = false;
		buildMode = true;
	}

	private void PutPlayerBack(){
		StopBall ();
		trBall.position = theStarterChildPos;
		trBall.up = theStarter.transform.up;
	}

	/// <summary>
	/// Zeroing both velocities keeps the ball from drifting once gravity is off.
	/// </summary>
	public void StopBall(){
		rbBall.useGravity = false;
		collBall.enabled = false;
		rbBall.velocity = Vector3.zero;
		rbBall.angularVelocity = Vector3.zero;
	}

	public void SetToBuildCam(){
		playCameraBool = false;
		playCamera.enabled = false;
		buildcamera.enabled = true;
		cb.SetMyPosAfterPlayCam ();
	}
	public void SetToPlayCam(){
		playCameraBool = true;
		playCamera.enabled = true;
		buildcamera.enabled = false;
	}

	/// <summary>
	/// Toggles on playCameraBool. The branch back to build also repositions the build camera and
	/// calls SetMode(true).
	/// </summary>
	public void SetPlayCamera(){

		if(playCameraBool == false){
			playCameraBool = true;
			playCamera.enabled = true;
			buildcamera.enabled = false;
		}
		else {
			playCameraBool = false;
			playCamera.enabled = false;
			cb.SetMyPosAfterPlayCam ();
			buildcamera.enabled = true;
			MoveIdentify.mi.SetMode (true);
		}
	}

	private void OnDestroy(){
		UnSubscribeMe ();
	}

	private void SubscribeMe(){
		PowerManager.powerPauzeEvent += SetToBuildCam;
		PowerManager.powerPauzeOverEvent += SetToPlayCam;
		BallMech.LoseGameEvent += StopBall;
		EndGame.endGameEvent += StopBall;
		EndGame.endGameEvent += UnSubscribeMe;
	}

	private void UnSubscribeMe(){
		BallMech.LoseGameEvent -= StopBall;
		PowerManager.powerPauzeEvent -= SetToBuildCam;
		PowerManager.powerPauzeOverEvent -= SetToPlayCam;
		EndGame.endGameEvent -= StopBall;
		EndGame.endGameEvent -= UnSubscribeMe;
	}
}
