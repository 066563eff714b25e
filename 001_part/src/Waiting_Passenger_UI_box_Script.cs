/*
 * Shows one waiting passenger as a UI box. When the pointer enters the box, the planet panel
 * highlights every waiting box with the same destination and passenger type, and a tooltip appears
 * near the box. When the pointer leaves, the highlights and the tooltip are cleared.
 */
using UnityEngine;
using UnityEngine.UI;

public class Waiting_Passenger_UI_box_Script : MonoBehaviour {

	public Passenger_Manager.class_passenger passenger_link;
	public Passenger_Manager passenger_manager_link;

	public PlanetUIPanelScript planet_ui_script_link;

	public Image ten_by_ten_box;
	public Sprite colonist_sprite;
	public Sprite business_sprite;
	public Sprite tourist_sprite;
	public Image main_passenger_image;

	// Use this for initialization
	void Start () {
		passenger_manager_link = Globals.simulation_master.GetComponent<Simulation_Master>().passenger_manager_link;
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnMouseEnter () {

		planet_ui_script_link.HighlightAllPassengersWaitingBoxesOfType( passenger_link.final_destination_planetoid_id, passenger_link.which_passenger_type  );
		// The tooltip sits 90 right and 55 up from the box's local position; passenger_link must
		// be set before hovering.
		planet_ui_script_link.ShowWaitingPassengerTooltip( passenger_link.home_planetoid_id, passenger_link.final_destination_planetoid_id, passenger_link.waiting_start_day, passenger_link.which_passenger_type , transform.localPosition + new Vector3(90, 55, 0) );
	}
	
	public void OnMouseExit () {
		planet_ui_script_link.ClearAllPassengerWaitingBoxes();
		planet_ui_script_link.HideWaitingPassengerTooltip();
	}
}
