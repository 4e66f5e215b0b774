/*
 * Plays a camera intro before gameplay. Awake disables every intro camera and enables the first,
 * and Update spins the active one for INTRO_CAM_TIME seconds before moving to the next. After the
 * fourth camera, a skip touch or a skip message, control passes to the main camera and
 * GameController.StartGame.
 */
using System;
using UnityEngine;

public class GameIntroHandler : MonoBehaviour
{

	public GameObject[] introGOList;
	public Camera mainCamera;

	bool doSpin = false;
	float timeLeft = 0f;
	int camIndex = 0;
	Camera currentCam;
	TouchToSkip tSkip; 

	public static GameIntroHandler INSTANCE = null;

	void Awake() {
		INSTANCE = this;
		gameObject.name = GetType().ToString();

		// Points the skip component at this object and at the name of the StartGame method below.
		tSkip = (TouchToSkip) gameObject.AddComponent (typeof(TouchToSkip));
		tSkip.targetListener = gameObject;
		tSkip.targetMessage = "StartGame";

		// First disable all the cameras 
		foreach (GameObject introObj in introGOList) {
			introObj.GetComponent<Camera>().enabled = false;
		}

		doSpin = true;
		timeLeft = CONST.INTRO_CAM_TIME;
		currentCam = introGOList[camIndex++].GetComponent<Camera>();
		currentCam.enabled = true;
		currentCam.fov = CONST.INTRO_CAM_FOV;
	}

	void Update() {

		if(doSpin) {
			timeLeft -= Time.deltaTime;
			if(timeLeft > 0f) {
				currentCam.transform.Rotate(Vector3.up * Time.deltaTime * CONST.INTRO_CAM_SPEED);
			} else {
				SetNextCamera();
			}
		}
	}

	void SetNextCamera() {
		// camIndex is already 1 after Awake, so cameras 0 to 3 each spin once and the fourth
		// expiry ends the intro.
		if(camIndex == 4) {
			StartGame();
		} else {
			timeLeft = CONST.INTRO_CAM_TIME;
			currentCam.enabled = false;
			currentCam = introGOList[camIndex++].GetComponent<Camera>();
			currentCam.enabled = true;
			currentCam.fov = CONST.INTRO_CAM_FOV;
		}
	}

	void StartGame() {
		this.doSpin = false;
		// Destroy Skip
		Destroy(tSkip);
		currentCam.enabled = false;
		mainCamera.enabled = true;
		GameController.INSTANCE.StartGame();
	}

	#region MM DATA RECEPTION

	void ReceiveMMData(string msg) {
		Debug.Log ("ReceiveMMData-> " + msg);

		// msg must hold a numeric type, a '|' and a numeric first ':' field, or the indexing and
		// Parse calls throw.
		string[] m = msg.Split ("|"[0]);
		string[] v = m[1].Split(":"[0]);
		
		SkatingMessage messageType = (SkatingMessage) int.Parse(m[0]);
		float skaterX = float.Parse (v[0]);
		if(messageType == SkatingMessage.SkSkipIntro) {
			this.doSpin = false;
			// Destroy Skip
			Destroy(tSkip);
			currentCam.enabled = false;
			mainCamera.enabled = true;
			GameController.INSTANCE.StartGame();
		}
	}

	#endregion
}
