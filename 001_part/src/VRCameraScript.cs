using UnityEngine;

/// <summary>
/// Holds references to the VR rig's head and hand objects.
/// </summary>
public class VRCameraScript : MonoBehaviour {

	public GameObject Head;
	public GameObject Left_Hand;
	public GameObject Right_Hand;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
