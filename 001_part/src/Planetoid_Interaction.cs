using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Click and hover handler on a planetoid's interaction handle. The parent must carry a Planetoid
/// component.
/// </summary>
public class Planetoid_Interaction : MonoBehaviour {
		
	// Use this for initialization
	void Start() {
	
	}
	
	// Update is called once per frame
	void Update() {
	
	}
		
	/// <summary>
	/// In route-stop mode a click adds a stop instead of selecting. The click sound plays whether
	/// or not the add succeeds.
	/// </summary>
	public void OnMouseUpAsButton() { //if clicked

        //if we are hovering over a UI element, dont select the object behind
        if (EventSystem.current.IsPointerOverGameObject()) {
            return;
        }

        //check to see if we're in adding route stop mode
        if (Globals.simulation_master.GetComponent<Simulation_Master>().adding_route_stop_mode_active) {
            //attempt to add the stop, if its successful, we close the extra route window bit
            if (Globals.simulation_master.GetComponent<Simulation_Master>().flight_manager_link.AttemptToAddStopToRoute(transform.parent.GetComponent<Planetoid>().celestial_object_id, Globals.local_computer_company_id,
                Globals.simulation_master.GetComponent<Simulation_Master>().flight_manager_link.route_window_script_link.which_route_selected)) {
                
                //change back to normal
                Globals.simulation_master.GetComponent<Simulation_Master>().flight_manager_link.route_window_script_link.SetCursorToAddRouteStopCursor(false);
            }
            // The cursor is only reset on success, so a failed add leaves route-stop mode active.
            Globals.simulation_master.GetComponent<SoundManagerRelayScript>().TriggerButtonClick(gameObject);
        } else {
            // The sprite colour is restored after selecting, because rendering is turned off after
            // the transition and OnMouseExit would not restore it.
            transform.parent.GetComponent<Planetoid>().PlanetoidSelected();

            //we perform this here, because one we turn off rendering after transitioning, we wont be back here in normal mode
            GetComponent<SpriteRenderer>().color = transform.parent.GetComponent<Planetoid>().planetoid_original_color;

            //turn off the info box so it doesnt appear in the background
            Globals.simulation_master.GetComponent<Simulation_Master>().star_hover_details_link.gameObject.SetActive(false);
            Globals.simulation_master.GetComponent<SoundManagerRelayScript>().TriggerUIInvestigateSound(transform.position);
        }
    }
			
	public void OnMouseEnter() { //if mouse cursor enters

        //if we are hovering over a UI element, dont select the object behind
        if (EventSystem.current.IsPointerOverGameObject()) {
            return;
        }
        // Hover brightens to opaque white. planetoid_original_color keeps the value that
        // OnMouseExit and selection restore.
        GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
        //turn on local hover details
        gameObject.GetComponentInParent<Simulation_Master>().star_hover_details_link.gameObject.SetActive(true);
        //update the details in hover info
        gameObject.GetComponentInParent<Simulation_Master>().star_hover_details_link.UpdateDetails(gameObject.transform.parent.gameObject);

        Globals.simulation_master.GetComponent<SoundManagerRelayScript>().TriggerUINavigateSound(transform.position);
    }
		
	public void OnMouseOver() {
		
		//update the position of the hover details

        //if we are hovering over a UI element, dont select the object behind
        if (EventSystem.current.IsPointerOverGameObject()) {
            return;
        }
        // The hover box follows the planetoid each frame, since the planetoid may move while
        // hovered.
        gameObject.GetComponentInParent<Simulation_Master>().star_hover_details_link.gameObject.transform.position
			= gameObject.transform.parent.gameObject.transform.position;
	}
		
	public void OnMouseExit() { //if mouse cursor leaves
		// There is no UI-pointer check here, unlike the other handlers, so leaving always restores
		// colour and hides the box.
		GetComponent<SpriteRenderer>().color = transform.parent.GetComponent<Planetoid>().planetoid_original_color;
        gameObject.GetComponentInParent<Simulation_Master>().star_hover_details_link.gameObject.SetActive(false);
	}
}
