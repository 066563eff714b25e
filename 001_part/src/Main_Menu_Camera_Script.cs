/*
 * Animates the main-menu camera: it snaps to a starting transform on Awake, then eases to the menu
 * position on Start. Each transition lerps position and rotation with SmoothStep over
 * transitionDuration seconds. Going to the ship editor also runs a timer of the same length, which
 * then activates ShipEditorCamera and deactivates this object.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class Main_Menu_Camera_Script : MonoBehaviour {
	
	public Transform loading_target_camera_location;
	public Transform originating_camera_location;

	public Transform shipEditor_camera_location;

	public GameObject ShipEditorCamera;
	
	public float transitionDuration = 2.5f;

	void Awake() {
		transform.position = originating_camera_location.position;
		transform.rotation = originating_camera_location.rotation;
	}
	
	void Start () {
		// Time.deltaTime is 0 while timeScale is 0, so the scale is reset here or the transition
		// timer would never advance.
		Time.timeScale = 1.0f;
		StartCoroutine(Transition(loading_target_camera_location));
	}
	
	void Update () {
		
	}
	
	IEnumerator Transition(Transform location)
	{
		float t = 0.0f;
		Vector3 startingPos = transform.position;
		Quaternion startingRot = transform.rotation;
		while (t < 1.0f) {
			// t runs from 0 to 1 over transitionDuration seconds. SmoothStep clamps it, so the
			// last frame lands exactly on the target even when t overshoots 1.
			t += Time.deltaTime * (Time.timeScale/transitionDuration);
			transform.rotation = Quaternion.Lerp(startingRot, location.rotation, Mathf.SmoothStep(0.0f, 1.0f, t));
			transform.position = Vector3.Lerp(startingPos, location.position,  Mathf.SmoothStep(0.0f, 1.0f, t));
			yield return 0;
		}
	}
	
	IEnumerator SwapCameras()
	{
		float t = 0.0f;
		while (t < 1.0f) {
			t += Time.deltaTime * (Time.timeScale/transitionDuration);
			yield return 0;
		}
		ShipEditorCamera.SetActive(true);
		// Deactivating this object also stops any coroutines still running on it.
		gameObject.SetActive(false);
	}

	public void TransitionToMenu() {
		StartCoroutine(Transition(loading_target_camera_location));
	}
	
	public void TransitionToShipEditor() {
		StartCoroutine(Transition(shipEditor_camera_location));
		StartCoroutine(SwapCameras());
	}

}
