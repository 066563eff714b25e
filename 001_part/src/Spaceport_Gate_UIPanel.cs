/*
 * Confirmation dialog shared by all gates: Spaceport_Gate.GateSelected sets gate and buy and shows
 * it, and Accept leases or cancels the lease on that gate, then hides the dialog.
 */
using UnityEngine;

public class Spaceport_Gate_UIPanel : MonoBehaviour {

	public GameObject Accept_button;
	public GameObject Cancel_Button;
	public GameObject Message_Text;
	public GameObject ok_button;

	public Spaceport_Gate gate;

	public bool buy;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnEnable () {
		// Moved to the end of its parent's children each time it opens, so it draws above its
		// sibling UI.
		gameObject.GetComponent<RectTransform> ().SetAsLastSibling ();
	}

	public void Accept () {
		if (buy == true) {
			gate.BuyGate ();
		} else {
			gate.SellGate ();
		}
		gameObject.SetActive (false);
	}

	public void Cancel () {
		gameObject.SetActive (false);
	}
}
