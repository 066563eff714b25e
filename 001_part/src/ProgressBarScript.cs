using UnityEngine;

public class ProgressBarScript : MonoBehaviour {

	public Animator anim;
	public float percentage;
	public float anim_length = 1.683f;

	// Use this for initialization
	void Start () {
		// Overwrites any Inspector-assigned Animator; null if this object lacks one.
		anim = GetComponent<Animator> ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
