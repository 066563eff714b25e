using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Click and hover handler on a star's interaction handle. The parent must carry a Star component.
/// </summary>
public class Star_Interaction : MonoBehaviour {

	public void OnMouseUpAsButton() { //if clicked

		//if we are hovering over a UI element, dont select the object behind
		if (EventSystem.current.IsPointerOverGameObject()) {
			return;
		}
		GetComponent<SpriteRenderer>().color = transform.parent.GetComponent<Star>().system_original_color;
		//turn off the info box so it doesnt appear in the background
		Globals.simulation_master.GetComponent<Simulation_Master>().star_hover_details_link.gameObject.SetActive(false);
		transform.parent.GetComponent<Star>().ActivateSystem();
		Globals.simulation_master.GetComponent<SoundManagerRelayScript>().TriggerUIInvestigateSound(transform.position);
	}

	public void OnMouseEnter() { //if mouse cursor enters

		if (EventSystem.current.IsPointerOverGameObject()) {
			return;
		}
		GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
		//turn on hover details and fill them in for this star
		Globals.simulation_master.GetComponent<Simulation_Master>().star_hover_details_link.gameObject.SetActive(true);
		Globals.simulation_master.GetComponent<Simulation_Master>().star_hover_details_link.UpdateDetails(transform.parent.gameObject);

		Globals.simulation_master.GetComponent<SoundManagerRelayScript>().TriggerUINavigateSound(transform.position);
	}

	public void OnMouseOver() {

		if (EventSystem.current.IsPointerOverGameObject()) {
			return;
		}
		Globals.simulation_master.GetComponent<Simulation_Master>().star_hover_details_link.gameObject.transform.position = transform.parent.position;
	}

	public void OnMouseExit() { //if mouse cursor leaves
		GetComponent<SpriteRenderer>().color = transform.parent.GetComponent<Star>().system_original_color;
		Globals.simulation_master.GetComponent<Simulation_Master>().star_hover_details_link.gameObject.SetActive(false);
	}
}
