using UnityEngine;
using Valve.VR.InteractionSystem;

/// <summary>
/// Holds a link to the VR mode script.
/// </summary>
public class VRModeEventScript : MonoBehaviour {

	public VRModeScript vr_mode_scipt_link;

	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
	}
}
