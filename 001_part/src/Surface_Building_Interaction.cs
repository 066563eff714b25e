using UnityEngine;
using UnityEngine.EventSystems;

using DG.Tweening;
using TMPro;

/// <summary>
/// Mouse handling on a building's collider: it shows hover details, sets the spotlight colour and
/// selects the building when clicked.
/// </summary>
public class Surface_Building_Interaction : MonoBehaviour
{

    public int which_surface_building_index_is_this; // if BuildingLandingPad Mesh is access by a parent's planet_prefab_link... i.e   planet_prefab_link.surface_buildings[which_surface_building_index_is_this].owning_company = -1; then it'll be ahomeless planetoid.
                                                     // This component is hooked onto the OnMouseDown and OnMouseUp triggers of a building's small collision sphere.   
                                                     // When the variable gets populated and then passed up to the parent planet object it generates the click or hover events for the planet, (as opposed to generating them in the call-back from the spheres.

    void Start()
    {


    }

    public void OnMouseUpAsButton()
    {
        // Clicks over UI elements are ignored, so a click on a panel does not reach the building
        // behind it.
        if (EventSystem.current.IsPointerOverGameObject() == true)
        {
            return;
        }

        Debug.Log("On mouse up as button surface buidling");

        // Only the local company's own buildings, or those owned by -5, can be selected; any other
        // click still plays the sound and hides the details panel.
        if (Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[Globals.simulation_master.GetComponent<Simulation_Master>().currently_focused_planetoid_celestial_object_id].GetComponent<Planetoid>().surface_buildings[which_surface_building_index_is_this].owning_company == Globals.local_computer_company_id || Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[Globals.simulation_master.GetComponent<Simulation_Master>().currently_focused_planetoid_celestial_object_id].GetComponent<Planetoid>().surface_buildings[which_surface_building_index_is_this].owning_company == -5)
        {
            Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[Globals.simulation_master.GetComponent<Simulation_Master>().currently_focused_planetoid_celestial_object_id].GetComponent<Planetoid>().SelectSurfaceBulding(which_surface_building_index_is_this);
        }

        Globals.simulation_master.GetComponent<SoundManagerRelayScript>().TriggerPlinkAcceptSound(transform.position); // don't scope in globals

        Globals.simulation_master.GetComponent<Simulation_Master>().gate_hover_details_link.gameObject.SetActive(false);
        Globals.simulation_master.GetComponent<Simulation_Master>().gate_hover_details_link.transform.parent = null;
    }

    public void OnMouseEnter()
    {
        if (EventSystem.current.IsPointerOverGameObject() == true)
        {
            return;
        }

        // Hovering turns the spotlight gold; OnMouseExit sets it back to white unless this
        // building is the one selected.
        transform.parent.gameObject.GetComponent<Surface_Building>().spotlight.GetComponent<Light>().color = new Color(0.63f, 0.68f, 0.37f);// Starfleet Gold

        Globals.simulation_master.GetComponent<Simulation_Master>().gate_hover_details_link.gameObject.SetActive(true);
        Globals.simulation_master.GetComponent<Simulation_Master>().gate_hover_details_link.UpdateDetails(gameObject.transform.parent.gameObject);

        Globals.simulation_master.GetComponent<SoundManagerRelayScript>().TriggerUINavigateSound(transform.position);
    }

    /// <summary>
    /// Refreshes the panel and moves it to the building every frame, so it stays visible while the
    /// cursor rests on the building.
    /// </summary>
    public void OnMouseOver() // This fixes the Planet detail box disappearing from Within RotationStub.cs
    {
        if (EventSystem.current.IsPointerOverGameObject() == true)
        {
            return;
        }

        Globals.simulation_master.GetComponent<Simulation_Master>().gate_hover_details_link.gameObject.SetActive(true);
        Globals.simulation_master.GetComponent<Simulation_Master>().gate_hover_details_link.UpdateDetails(gameObject.transform.parent.gameObject);
        Globals.simulation_master.GetComponent<Simulation_Master>().gate_hover_details_link.gameObject.transform.position = gameObject.transform.position;
    }

    public void OnMouseExit()
    {
        // The selected building keeps its highlight after the cursor leaves.
        if (Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.planet_ui_panel_link.surface_building_selected != which_surface_building_index_is_this)
        {
            transform.parent.gameObject.GetComponent<Surface_Building>().spotlight.GetComponent<Light>().color = new Color(1, 1, 1);
        }
        Globals.simulation_master.GetComponent<Simulation_Master>().gate_hover_details_link.gameObject.SetActive(false);
        Globals.simulation_master.GetComponent<Simulation_Master>().gate_hover_details_link.transform.parent = null;

    }
}
