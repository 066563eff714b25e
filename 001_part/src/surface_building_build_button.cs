using UnityEngine;
using UnityEngine.UI;
using TMPro;
using ModelShark;

/// <summary>
/// One of the planet panel's build buttons. PlanetUIPanelScript sets its type, label, picture and
/// tooltip; a click asks Simulation_Master to make the change for the local company on the focused
/// planetoid's selected surface building slot.
/// </summary>
public class surface_building_build_button : MonoBehaviour {

	public Constants.surface_building_build_button_type surface_building_button_type;
	public TextMeshProUGUI button_text;
	public Image building_image;
	public TooltipTrigger tooltip_trigger;

	/// <summary>
	/// The cost and the new building type of each button come from the AI's own table
	/// (AI.AISurfaceBuilding), played as a one-action turn for the local company.
	/// </summary>
	public void BuildButtonPress() {
		Simulation_Master simulation_master_link = Globals.simulation_master.GetComponent<Simulation_Master>();
		int which_planet_selected = simulation_master_link.currently_focused_planetoid_celestial_object_id;
		int which_surface_building_selected = simulation_master_link.gui_script_maingame_link.planet_ui_panel_link.surface_building_selected;

		if (which_planet_selected == -5 || which_surface_building_selected == -5 || surface_building_button_type == Constants.surface_building_build_button_type.none) {
			return;
		}

		AI building_table = GetComponent<AI>();
		if (building_table == null) {
			building_table = gameObject.AddComponent<AI>();
		}
		building_table.company_id = Globals.local_computer_company_id;
		building_table.actions.Add(new AI.AI_Action(AI.AI_Action_Type.surface_building, new int[] { which_planet_selected, which_surface_building_selected, (int)surface_building_button_type }));
		building_table.AITakeTrun();
		Globals.simulation_master.GetComponent<SoundManagerRelayScript>().TriggerButtonClick(gameObject);
	}
}
