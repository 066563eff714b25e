/*
 * Mouse handler that Spaceport_Gate adds at runtime to a gate's sprite child; it reaches the gate
 * through transform.parent. A click opens the gate's panel via GateSelected, and hovering shows
 * the shared gate_hover_details panel at the sprite. Every handler except OnMouseExit returns
 * early when the pointer is over a UI element, so clicks on the overlay GUI do not reach gates
 * underneath.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Spaceport_Gate_Interaction : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnMouseUpAsButton () {

		if (EventSystem.current.IsPointerOverGameObject ()) {
			return;
		}

		// Ignored while the gate panel is open, so another gate cannot take over the panel before
		// the player answers.
		if (Globals.simulation_master.GetComponent<Simulation_Master> ().gui_script_maingame_link.Spaceport_Gate_UIPanel.activeSelf == false) {
			transform.parent.GetComponent<Spaceport_Gate> ().GateSelected ();

			Globals.simulation_master.GetComponent<Simulation_Master> ().gate_hover_details_link.gameObject.SetActive (false);

			Globals.simulation_master.GetComponent<Simulation_Master> ().gate_hover_details_link.transform.parent = null;

			Globals.simulation_master.GetComponent<SoundManagerRelayScript>().TriggerPlinkAcceptSound(transform.position);
		}
	}

	public void OnMouseEnter () {

		if (EventSystem.current.IsPointerOverGameObject ()) {
			return;
		}

		if (Globals.simulation_master.GetComponent<Simulation_Master> ().gui_script_maingame_link.Spaceport_Gate_UIPanel.activeSelf == false) {
			
			Globals.simulation_master.GetComponent<Simulation_Master> ().gate_hover_details_link.gameObject.SetActive (true);

			Globals.simulation_master.GetComponent<Simulation_Master> ().gate_hover_details_link.UpdateDetails (gameObject.transform.parent.gameObject);

			Globals.simulation_master.GetComponent<SoundManagerRelayScript>().TriggerUINavigateSound(transform.position);
		}
	}

	/// <summary>
	/// Runs every frame while the pointer is over the sprite, refreshing the details and moving the
	/// panel to the sprite. Unlike OnMouseEnter, it does not check whether the gate panel is open.
	/// </summary>
	public void OnMouseOver() {
		if (EventSystem.current.IsPointerOverGameObject ()) {
			return;
		}

		Globals.simulation_master.GetComponent<Simulation_Master> ().gate_hover_details_link.gameObject.SetActive (true);

		Globals.simulation_master.GetComponent<Simulation_Master> ().gate_hover_details_link.UpdateDetails (gameObject.transform.parent.gameObject);


		Globals.simulation_master.GetComponent<Simulation_Master> ().gate_hover_details_link.gameObject.transform.position = gameObject.transform.position;
	}

	/// <summary>
	/// Has no UI check, so the hover panel also closes when the pointer moves off onto overlay GUI.
	/// </summary>
	public void OnMouseExit() {
		Globals.simulation_master.GetComponent<Simulation_Master> ().gate_hover_details_link.gameObject.SetActive (false);

		Globals.simulation_master.GetComponent<Simulation_Master> ().gate_hover_details_link.transform.parent = null;
	}
}
