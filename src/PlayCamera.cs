/*
 * Follows the player during play. On playEvent the camera snaps to the player position minus a
 * fixed offset, and a coroutine then eases toward that point every frame. tryAgainEvent stops the
 * coroutine, and endGameEvent drops all three subscriptions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayCamera : MonoBehaviour {

	public GameObject player;
	private Transform TrPlayer;
	private Vector3 offSet;
	private Vector3 refVelocity = Vector3.zero;
	private Vector3 newPos;
	private Coroutine myCor;

	private void Start(){
		TrPlayer = player.transform;
		offSet = new Vector3 (-19.7f, -2.3f, 37f);
		// A player at the origin puts the camera at (19.7, 2.3, -37).
		transform.position = TrPlayer.position - offSet;
		newPos = TrPlayer.position - offSet;
		SubscribeMe ();
	}

	private void MovePlayCam(){
		transform.position = TrPlayer.position - offSet;
		myCor = StartCoroutine (MovePlayCamCor());
	}

	private void StopPlayCam(){
		StopCoroutine (myCor);
	}

	private IEnumerator MovePlayCamCor(){
		while(true){
			newPos = TrPlayer.position - offSet;
			// refVelocity carries over between frames, and 0.4 s is roughly how far the camera
			// lags behind.
			transform.position = Vector3.SmoothDamp (transform.position, newPos, ref refVelocity, 0.4f);
			yield return null;
		}
	}

	private void OnDestroy(){
		UnSubscribeMe ();
	}

	private void SubscribeMe(){
		PlayDemo.playEvent += MovePlayCam;
		PlayDemo.tryAgainEvent += StopPlayCam;
		EndGame.endGameEvent += UnSubscribeMe;
	}

	private void UnSubscribeMe(){
		PlayDemo.playEvent -= MovePlayCam;
		PlayDemo.tryAgainEvent -= StopPlayCam;
		EndGame.endGameEvent -= UnSubscribeMe;
	}
}
