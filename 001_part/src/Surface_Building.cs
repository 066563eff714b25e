/*
 * Shows one building model for a planet surface slot, where each building type has its own child
 * object. SetBuildingProperties stores the slot's id, type, owner, planetoid and angle, and points
 * the interaction child at this slot. It then hides the model children and activates the one that
 * matches the type, tinting that model's color bits in the owner's company color. The camera
 * methods switch the spinning blank plot of an empty slot on and off as the camera arrives at or
 * leaves the host planetoid, while a built slot keeps its model showing.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
public class Surface_Building : MonoBehaviour
{

    /// <summary>
    /// Also copied into the interaction child, which uses it to index the planetoid's
    /// surface_buildings list, so it has to match this slot's position there.
    /// </summary>
    public int surface_building_id;
    /// <summary>
    /// Chooses which child model ShowActiveBuilding turns on; empty selects the spinning blank plot
    /// instead.
    /// </summary>
    public Constants.surface_building_type surface_building_type;
    /// <summary>
    /// Used as an index into the company manager's companies list, except that -5 is handled
    /// separately and gets light grey.
    /// </summary>
    public int owning_company;
    public int planetoid_on; // celestial object id. Maybe can be removed
    public Vector3 angle_from_center_of_planet;



    /// <summary>
    /// Placeholder model for an empty slot; it carries a spinning_y_axis component that the camera
    /// methods enable and disable together with it.
    /// </summary>
    public GameObject spinning_blank_plot;
    public GameObject small_maintenance_hangar;
    public GameObject medium_maintenance_hangar;
    public GameObject large_maintenance_hangar;
    public GameObject small_office;
    public GameObject medium_office;
    public GameObject large_office;
    public GameObject small_taxi_service;

    public GameObject small_tourist_resort;

    public GameObject small_research_center;

    public GameObject small_rare_resources_mine;
    public GameObject small_dilithium_crystal_mine;
    public GameObject small_machinery_factory;
    public GameObject small_security_center;
    public GameObject medium_security_center;
    public GameObject large_security_center;
    public GameObject large_machinery_factory;
    public GameObject large_rare_resources_mine;
    public GameObject large_dilithium_crystal_mine;
    public GameObject small_dilithium_fuel_refinery;
    public GameObject large_dilithium_fuel_refinery;

    public GameObject spotlight; // This is the spotlight component which shines down on the building... It has "Light" component attached which can be accessed from the parent as spotlight.GetComponent<Light>() which allows you to access the color via spotlight.GetComponent<Light>().color etc.
    public GameObject highlighting_arrow; 
    /// <summary>
    /// Must carry a Surface_Building_Interaction, which SetBuildingProperties fills with this
    /// slot's id.
    /// </summary>
    public GameObject surface_building_interaction;

    public GameObject medium_taxi_service;
    public GameObject large_taxi_service;

    void Start()
    {
      
       
    }

    /// <summary>
    /// Hides each model child listed below. ShowActiveBuilding only ever activates children, so it
    /// leaves just one showing only if this runs first.
    /// </summary>
    public void DisableAllBuildings()
    {
        spinning_blank_plot.SetActive(false);
        small_maintenance_hangar.SetActive(false);
        medium_maintenance_hangar.SetActive(false);
        large_maintenance_hangar.SetActive(false);
        small_taxi_service.SetActive(false);
        small_office.SetActive(false);
        medium_office.SetActive(false);
        small_machinery_factory.SetActive(false);
        large_machinery_factory.SetActive(false);
        small_rare_resources_mine.SetActive(false);
        large_rare_resources_mine.SetActive(false);
        small_dilithium_crystal_mine.SetActive(false);
        large_dilithium_crystal_mine.SetActive(false);
        small_dilithium_fuel_refinery.SetActive(false);
        large_dilithium_fuel_refinery.SetActive(false);
        small_security_center.SetActive(false);
        medium_security_center.SetActive(false);
        large_security_center.SetActive(false);
        large_office.SetActive(false);
        medium_taxi_service.SetActive(false);
        large_taxi_service.SetActive(false);


    }

    public void ShowActiveBuilding(bool ok_to_show_spinning_blank_plot)
    {
        // Grey is the default, so an empty slot never looks up a company.
        Color company_color = new Color(.7f, .7f, .7f); // Light grey
        if (surface_building_type != Constants.surface_building_type.empty)
        {
        // Owner -5 skips the company lookup; any other owner value must be a valid index into
        // companies, or the lookup fails.
        if (owning_company == (-5))
        {
            company_color = new Color(.7f, .7f, .7f); // light grey
        }
        else
        {
            // The color comes through Globals.simulation_master, so that object must exist
            // whenever a non-empty slot is shown.
            company_color = Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[owning_company].company_color;
        }
        }


        // Each case switches on only its own model and never turns the others off. After a type
        // change, DisableAllBuildings therefore has to run first, as it does in
        // SetBuildingProperties.
        switch (surface_building_type)
        {
            case Constants.surface_building_type.empty:
                if (ok_to_show_spinning_blank_plot)  // set to false normally after initialization unless it's one of many spinning blank plots 
                {
                    // For an empty slot, the flag decides whether the blank plot shows;
                    // SetBuildingProperties and CameraFocusedOnHostPlanetoid both pass true.
                    spinning_blank_plot.SetActive(true);
                }
                else
                {
                    spinning_blank_plot.SetActive(false);
                }
                break;

            case Constants.surface_building_type.maintenance_shed_small:
                small_maintenance_hangar.SetActive(true);
                // Color bits are optional: when the model has none, the untyped GetComponent finds
                // nothing and Unity treats that as false, so such a model keeps its own colors.
                if (small_maintenance_hangar.GetComponent(typeof(building_color_changing_bits)))
                {
                    small_maintenance_hangar.GetComponent<building_color_changing_bits>().ColorTheBits(company_color);
                }
                break;
            case Constants.surface_building_type.maintenance_shed_medium:
                medium_maintenance_hangar.SetActive(true);
                if (medium_maintenance_hangar.GetComponent(typeof(building_color_changing_bits)))
                {
                    medium_maintenance_hangar.GetComponent<building_color_changing_bits>().ColorTheBits(company_color);
                }
                break;
            case Constants.surface_building_type.maintenance_shed_large:
                large_maintenance_hangar.SetActive(true);
                if (large_maintenance_hangar.GetComponent(typeof(building_color_changing_bits)))
                {
                    large_maintenance_hangar.GetComponent<building_color_changing_bits>().ColorTheBits(company_color);
                }
                break;
            case Constants.surface_building_type.office_small:
                small_office.SetActive(true);
                if (small_office.GetComponent(typeof(building_color_changing_bits)))
                {
                    small_office.GetComponent<building_color_changing_bits>().ColorTheBits(company_color);
                }
                break;
            case Constants.surface_building_type.office_medium:
                medium_office.SetActive(true);
                if (medium_office.GetComponent(typeof(building_color_changing_bits)))
                {
                    medium_office.GetComponent<building_color_changing_bits>().ColorTheBits(company_color);
                }
                break;
            case Constants.surface_building_type.taxi_services_small:
                small_taxi_service.SetActive(true);
                if (small_taxi_service.GetComponent(typeof(building_color_changing_bits)))
                {
                    small_taxi_service.GetComponent<building_color_changing_bits>().ColorTheBits(company_color);
                }
                break;
            case Constants.surface_building_type.heavy_machinery_factory_small:
                small_machinery_factory.SetActive(true);
                if (small_machinery_factory.GetComponent(typeof(building_color_changing_bits)))
                {
                    small_machinery_factory.GetComponent<building_color_changing_bits>().ColorTheBits(company_color);
                }
                break;
            case Constants.surface_building_type.heavy_machinery_factory_large:
                large_machinery_factory.SetActive(true);
                if (large_machinery_factory.GetComponent(typeof(building_color_changing_bits)))
                {
                    large_machinery_factory.GetComponent<building_color_changing_bits>().ColorTheBits(company_color);
                }
                break;
            case Constants.surface_building_type.rare_resources_mine_small:
                small_rare_resources_mine.SetActive(true);
                if (small_rare_resources_mine.GetComponent(typeof(building_color_changing_bits)))
                {
                    small_rare_resources_mine.GetComponent<building_color_changing_bits>().ColorTheBits(company_color);
                }
                break;
            case Constants.surface_building_type.rare_resources_mine_large:
                large_rare_resources_mine.SetActive(true);
                if (large_rare_resources_mine.GetComponent(typeof(building_color_changing_bits)))
                {
                    large_rare_resources_mine.GetComponent<building_color_changing_bits>().ColorTheBits(company_color);
                }
                break;
            case Constants.surface_building_type.dilithium_crystal_mine_small:
                small_dilithium_crystal_mine.SetActive(true);
                if (small_dilithium_crystal_mine.GetComponent(typeof(building_color_changing_bits)))
                {
                    small_dilithium_crystal_mine.GetComponent<building_color_changing_bits>().ColorTheBits(company_color);
                }
                break;
            case Constants.surface_building_type.dilithium_crystal_mine_large:
                large_dilithium_crystal_mine.SetActive(true);
                if (large_dilithium_crystal_mine.GetComponent(typeof(building_color_changing_bits)))
                {
                    large_dilithium_crystal_mine.GetComponent<building_color_changing_bits>().ColorTheBits(company_color);
                }
                break;
            case Constants.surface_building_type.small_dilithium_fuel_refinery:
                small_dilithium_fuel_refinery.SetActive(true);
                if (small_dilithium_fuel_refinery.GetComponent(typeof(building_color_changing_bits)))
                {
                    small_dilithium_fuel_refinery.GetComponent<building_color_changing_bits>().ColorTheBits(company_color);
                }
                break;
            case Constants.surface_building_type.large_dilithium_fuel_refinery:
                large_dilithium_fuel_refinery.SetActive(true);
                if (large_dilithium_fuel_refinery.GetComponent(typeof(building_color_changing_bits)))
                {
                    large_dilithium_fuel_refinery.GetComponent<building_color_changing_bits>().ColorTheBits(company_color);
                }
                break;
            case Constants.surface_building_type.security_small:
                small_security_center.SetActive(true);
                if (small_security_center.GetComponent(typeof(building_color_changing_bits)))
                {
                    small_security_center.GetComponent<building_color_changing_bits>().ColorTheBits(company_color);
                }
                break;
            case Constants.surface_building_type.security_medium:
                medium_security_center.SetActive(true);
                if (medium_security_center.GetComponent(typeof(building_color_changing_bits)))
                {
                    medium_security_center.GetComponent<building_color_changing_bits>().ColorTheBits(company_color);
                }
                break;
            case Constants.surface_building_type.security_large:
                large_security_center.SetActive(true);
                if (large_security_center.GetComponent(typeof(building_color_changing_bits)))
                {
                    large_security_center.GetComponent<building_color_changing_bits>().ColorTheBits(company_color);
                }
                break;
            case Constants.surface_building_type.office_large:
                large_office.SetActive(true);
                if (large_office.GetComponent(typeof(building_color_changing_bits)))
                {
                    large_office.GetComponent<building_color_changing_bits>().ColorTheBits(company_color);
                }
                break;
            case Constants.surface_building_type.taxi_services_medium:
                medium_taxi_service.SetActive(true);
                if (medium_taxi_service.GetComponent(typeof(building_color_changing_bits)))
                {
                    medium_taxi_service.GetComponent<building_color_changing_bits>().ColorTheBits(company_color);
                }
                break;
            case Constants.surface_building_type.taxi_services_large:
                large_taxi_service.SetActive(true);
                if (large_taxi_service.GetComponent(typeof(building_color_changing_bits)))
                {
                    large_taxi_service.GetComponent<building_color_changing_bits>().ColorTheBits(company_color);
                }
                break;
            // A type with no case here changes nothing and leaves every child as it was before the
            // call.
            default:
                break;


        }
    
    }


    /// <summary>
    /// Order matters here. The fields are set first because ShowActiveBuilding reads
    /// surface_building_type and owning_company; then the interaction index is linked, and finally
    /// the models are cleared and the matching one is shown.
    /// </summary>
    public void SetBuildingProperties(int which_surface_building_id, Constants.surface_building_type which_surface_building_type, int which_owning_company, int which_planetoid_on, Vector3 what_angle_from_center_of_planet)
    {


        surface_building_id = which_surface_building_id;
        surface_building_type = which_surface_building_type;
        owning_company = which_owning_company;
        planetoid_on = which_planetoid_on;
        angle_from_center_of_planet = what_angle_from_center_of_planet;

        surface_building_interaction.GetComponent<Surface_Building_Interaction>().which_surface_building_index_is_this = this.surface_building_id; // we use surface_building_id as which index for surface_building_interaction's identification

        // Disable all objects first.
        DisableAllBuildings();

        // Passing true makes an empty slot show its blank plot right away.
        ShowActiveBuilding(true);
        
    }



    public void CameraFocusedOnHostPlanetoid() // If this spinning_y_axis isn't disabled then lag will become an issue when planets are not viewed.
    {
            // Re-applies the model and company color from the current fields without hiding any
            // other child first.
            ShowActiveBuilding(true);

        if (surface_building_type == Constants.surface_building_type.empty)
        {
            spinning_blank_plot.SetActive(true);
            // For an empty slot, the spin script is turned back on together with the plot.
            spinning_blank_plot.GetComponent<spinning_y_axis>().enabled = true;
        }

    }

    public void CameraLeftHostPlanetoid()
    {
        // Only empty slots react here; a built slot keeps its model active while the camera is
        // away.
        if (surface_building_type == Constants.surface_building_type.empty)
        {
            spinning_blank_plot.SetActive(false);
            // The spin script is turned off together with the plot, mirroring
            // CameraFocusedOnHostPlanetoid, which turns both back on.
            spinning_blank_plot.GetComponent<spinning_y_axis>().enabled = false;
        }
    }


}
