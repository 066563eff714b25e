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
	/// Demolishing leaves an empty slot; a sale hands the building to the local authorities and
	/// passes the negative sell amount, so the company receives it.
	/// </summary>
	public void BuildButtonPress() {
		Simulation_Master simulation_master_link = Globals.simulation_master.GetComponent<Simulation_Master>();
		int which_planet_selected = simulation_master_link.currently_focused_planetoid_celestial_object_id;
		int which_surface_building_selected = simulation_master_link.gui_script_maingame_link.planet_ui_panel_link.surface_building_selected;

		if (which_planet_selected == -5 || which_surface_building_selected == -5) {
			return;
		}

		float cost_of_change = 0f;
		Constants.surface_building_type new_building_type = Constants.surface_building_type.empty;

		switch (surface_building_button_type) {
			case Constants.surface_building_build_button_type.none:
				return;
			case Constants.surface_building_build_button_type.demolish:
				cost_of_change = Constants.SB_DEMOLISH_COST;
				new_building_type = Constants.surface_building_type.empty;
				break;
			case Constants.surface_building_build_button_type.sell_existing_building_to_planetary_authority:
				cost_of_change = (-1) * simulation_master_link.celestial_object_link.FindSellAmountOfCurrentBuildingInSurfaceBuilding(which_planet_selected, which_surface_building_selected);
				new_building_type = Constants.surface_building_type.not_a_building_sell_to_local_authorities;
				break;
			//offices
			case Constants.surface_building_build_button_type.build_small_office:
				cost_of_change = Constants.SB_SMALL_OFFICE_COST;
				new_building_type = Constants.surface_building_type.office_small;
				break;
			case Constants.surface_building_build_button_type.upgrade_to_medium_office:
				cost_of_change = Constants.SB_MEDIUM_OFFICE_UPGRADE_COST;
				new_building_type = Constants.surface_building_type.office_medium;
				break;
			case Constants.surface_building_build_button_type.upgrade_to_large_office:
				cost_of_change = Constants.SB_LARGE_OFFICE_UPGRADE_COST;
				new_building_type = Constants.surface_building_type.office_large;
				break;
			//maintenance
			case Constants.surface_building_build_button_type.build_small_maintenance_hangar:
				cost_of_change = Constants.SB_SMALL_MAINTENANCE_HANGAR_COST;
				new_building_type = Constants.surface_building_type.maintenance_shed_small;
				break;
			case Constants.surface_building_build_button_type.upgrade_to_medium_maintenance_hangar:
				cost_of_change = Constants.SB_MEDIUM_MAINTENANCE_HANGAR_UPGRADE_COST;
				new_building_type = Constants.surface_building_type.maintenance_shed_medium;
				break;
			case Constants.surface_building_build_button_type.upgrade_to_large_maintenance_hangar:
				cost_of_change = Constants.SB_LARGE_MAINTENANCE_HANGAR_UPGRADE_COST;
				new_building_type = Constants.surface_building_type.maintenance_shed_large;
				break;
			//taxi
			case Constants.surface_building_build_button_type.build_small_taxi_service:
				cost_of_change = Constants.SB_SMALL_TAXI_COST;
				new_building_type = Constants.surface_building_type.taxi_services_small;
				break;
			case Constants.surface_building_build_button_type.upgrade_to_medium_taxi_service:
				cost_of_change = Constants.SB_MEDIUM_TAXI_UPGRADE_COST;
				new_building_type = Constants.surface_building_type.taxi_services_medium;
				break;
			case Constants.surface_building_build_button_type.upgrade_to_large_taxi_service:
				cost_of_change = Constants.SB_LARGE_TAXI_UPGRADE_COST;
				new_building_type = Constants.surface_building_type.taxi_services_large;
				break;
			//research
			case Constants.surface_building_build_button_type.build_small_research_station:
				cost_of_change = Constants.SB_SMALL_RESEARCH_STATION_HANGAR_COST;
				new_building_type = Constants.surface_building_type.research_station_small;
				break;
			case Constants.surface_building_build_button_type.upgrade_to_medium_research_station:
				cost_of_change = Constants.SB_MEDIUM_RESEARCH_STATION_UPGRADE_COST;
				new_building_type = Constants.surface_building_type.research_station_medium;
				break;
			case Constants.surface_building_build_button_type.upgrade_to_large_research_station:
				cost_of_change = Constants.SB_LARGE_RESEARCH_STATION_UPGRADE_COST;
				new_building_type = Constants.surface_building_type.research_station_large;
				break;
			//security
			case Constants.surface_building_build_button_type.build_small_security_center:
				cost_of_change = Constants.SB_SMALL_SECURITY_CENTER_COST;
				new_building_type = Constants.surface_building_type.security_small;
				break;
			case Constants.surface_building_build_button_type.upgrade_to_medium_security_center:
				cost_of_change = Constants.SB_MEDIUM_SECURITY_CENTER_UPGRADE_COST;
				new_building_type = Constants.surface_building_type.security_medium;
				break;
			case Constants.surface_building_build_button_type.upgrade_to_large_security_center:
				cost_of_change = Constants.SB_LARGE_SECURITY_CENTER_UPGRADE_COST;
				new_building_type = Constants.surface_building_type.security_large;
				break;
			//rare resources
			case Constants.surface_building_build_button_type.build_rare_resources_mine:
				cost_of_change = Constants.SB_SMALL_RARE_RESOURCES_MINE_COST;
				new_building_type = Constants.surface_building_type.rare_resources_mine_small;
				break;
			case Constants.surface_building_build_button_type.upgrade_to_large_rare_resources_mine:
				cost_of_change = Constants.SB_LARGE_RARE_RESOURCES_MINE_UPGRADE_COST;
				new_building_type = Constants.surface_building_type.rare_resources_mine_large;
				break;
			//dilithium crystals
			case Constants.surface_building_build_button_type.build_small_dilithium_crystal_mine:
				cost_of_change = Constants.SB_SMALL_DILITHIUM_CRYSTAL_MINE_COST;
				new_building_type = Constants.surface_building_type.dilithium_crystal_mine_small;
				break;
			case Constants.surface_building_build_button_type.upgrade_to_large_dilithium_crystal_mine:
				cost_of_change = Constants.SB_LARGE_DILITHIUM_CRYSTAL_MINE_UPGRADE_COST;
				new_building_type = Constants.surface_building_type.dilithium_crystal_mine_large;
				break;
			//factory
			case Constants.surface_building_build_button_type.build_machinery_factory:
				cost_of_change = Constants.SB_SMALL_MACHINERY_FACTORY_COST;
				new_building_type = Constants.surface_building_type.heavy_machinery_factory_small;
				break;
			case Constants.surface_building_build_button_type.upgrade_to_large_machinery_factory:
				cost_of_change = Constants.SB_LARGE_MACHINERY_FACTORY_UPGRADE_COST;
				new_building_type = Constants.surface_building_type.heavy_machinery_factory_large;
				break;
			//tourism
			case Constants.surface_building_build_button_type.build_small_tourism_center:
				cost_of_change = Constants.SB_SMALL_TOURIST_RESORT_COST;
				new_building_type = Constants.surface_building_type.tourism_center_small;
				break;
			case Constants.surface_building_build_button_type.upgrade_to_medium_tourism_center:
				cost_of_change = Constants.SB_MEDIUM_TOURIST_RESORT_UPGRADE_COST;
				new_building_type = Constants.surface_building_type.tourism_center_medium;
				break;
			case Constants.surface_building_build_button_type.upgrade_to_large_tourism_center:
				cost_of_change = Constants.SB_LARGE_TOURIST_RESORT_UPGRADE_COST;
				new_building_type = Constants.surface_building_type.tourism_center_large;
				break;
			//refinery
			case Constants.surface_building_build_button_type.build_small_dilithium_refinary:
				cost_of_change = Constants.SB_SMALL_DILITHIUM_FUEL_REFINERY_COST;
				new_building_type = Constants.surface_building_type.small_dilithium_fuel_refinery;
				break;
			case Constants.surface_building_build_button_type.upgrade_to_large_dilithium_refinery:
				cost_of_change = Constants.SB_LARGE_DILITHIUM_FUEL_REFINERY_UPGRADE_COST;
				new_building_type = Constants.surface_building_type.large_dilithium_fuel_refinery;
				break;
		}

		simulation_master_link.AttemptSurfaceBuildingChange(Globals.local_computer_company_id, which_planet_selected, which_surface_building_selected, cost_of_change, new_building_type);
		Globals.simulation_master.GetComponent<SoundManagerRelayScript>().TriggerButtonClick(gameObject);
	}
}
