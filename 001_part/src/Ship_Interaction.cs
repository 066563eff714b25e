using UnityEngine;

/// <summary>
/// Relays mouse events on a ship's collider to the ship management window and the hover details
/// panel. The Starship found in a parent supplies the id and the panel's subject. Any hover or
/// click while the pointer is over a UGUI element returns early, except exit, which always hides
/// the panel so it cannot stay open. Start only caches the GUI link when Globals.simulation_master
/// exists, yet every handler reads simulation_master directly. OnMouseOver refreshes the panel each
/// frame so it keeps following the moving ship.
/// </summary>
public class Ship_Interaction : MonoBehaviour 
{
	// Declare link to main_game_gui_script.
	private GUI_Script_Main_Game main_game_gui_script;
	
	// Use this for initialization
	void Start () 
	{
		// Define link to main_game_gui_script.
		if (Globals.simulation_master != null) {main_game_gui_script = Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link;}
	}
	
	// Ship was clicked.
	public void OnMouseUpAsButton()
	{
		// End function if the function was triggered through the UGUI layer.
		if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject ()) {return;}
		
		// Open ship UI.
		main_game_gui_script.OpenNewShipManagementWindow (this.gameObject.GetComponentInParent<Starship> ().spaceship_id);
		
		// Trigger UI navigation sound.
		Globals.simulation_master.GetComponent<SoundManagerRelayScript>().TriggerUINavigateSound (this.transform.position);
	}
	
	// Mouse has entered the ship's collider.
	public void OnMouseEnter()
	{
		// End function if the function was triggered through the UGUI layer.
		if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject ()) {return;}
		
		// Enable the star details panel
		Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.star_hover_details_link.gameObject.SetActive(true);
		// Define star details
		Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.star_hover_details_link.UpdateDetails (this.gameObject.GetComponentInParent<Starship>().gameObject);
		
		// Trigger UI navigation sound.
		Globals.simulation_master.GetComponent<SoundManagerRelayScript>().TriggerUINavigateSound (this.transform.position);
	}
	
	// Mouse has been hovering over the ship's collider every frame.
	public void OnMouseOver()
	{
		// End function if the function was triggered through the UGUI layer.
		if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject ()) {return;}
		
		// Define star details
		Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.star_hover_details_link.UpdateDetails (this.gameObject.GetComponentInParent<Starship>().gameObject);
	}
	
	// Mouse has exited the ship's collider.
	public void OnMouseExit()
	{
		// Disable the star details panel
		Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.star_hover_details_link.gameObject.SetActive(false);
	}
	
}
