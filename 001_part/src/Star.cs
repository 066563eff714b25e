/*
 * Keeps the per-system economy figures for a star and switches its planetoids, satellites,
 * interaction handles and security ships on or off as the camera moves into or out of the system.
 * ActivateSystem turns the system on, makes this star the focus in Simulation_Master, hides nearby
 * stars and moves the camera. DeactivateSystem reverses most of this and clears the focus. Most
 * helpers loop over the star's direct children that carry a Planetoid component, so deeper
 * planetoids are not touched. CameraChangedDestroyOrBuildSecurityShips reads the view flags and
 * the focused id to decide whether this system's security ships are rebuilt or removed.
 */
using UnityEngine;

public class Star : Celestial_Object
{
	public int star_class;
	public long population_of_star_system; 
	/// <summary>
	/// Start allocates eight entries and sets each to zero, so any index from 0 to 7 is valid once
	/// Start has run.
	/// </summary>
	public float[] system_company_reputations;
	
	public bool is_scaled_down;
	public GameObject point_light_gameobject;
	public F3DSun f3d_sun;
	public GameObject star_interaction_handle;

	public float system_food_production;
	public float system_rare_raw_resources_production;
	public float system_consumer_goods_production;
	public float system_machinery_production;
	public float system_raw_resources_production;
	public float system_water_production;
	public float system_dilithium_crystals_production;
	public float system_dilithium_fuel_production;

	public float system_food_usage;
	public float system_rare_raw_resources_usage;
	public float system_consumer_goods_usage;
	public float system_machinery_usage;
	public float system_raw_resources_usage;
	public float system_water_usage;
	public float system_dilithium_crystals_usage;

	/// <summary>
	/// The price multipliers start at 1.0, meaning prices are unscaled until something else changes
	/// them.
	/// </summary>
	public float cargo_food_system_price_multiplier = 1.0f;
	public float cargo_rare_raw_resources_system_price_multiplier = 1.0f;
	public float cargo_consumer_goods_system_price_multiplier = 1.0f;
	public float cargo_machinery_system_price_multiplier = 1.0f;
	public float cargo_raw_materials_system_price_multiplier = 1.0f;
	public float cargo_water_system_price_multiplier = 1.0f;
	public float cargo_dilithium_crystals_system_price_multiplier = 1.0f;

	public Color system_original_color = new Color(1,1,1,1);

	public GameObject renderobject_parent_lod0;
	public GameObject renderobject_parent_lod1;

	/// <summary>
	/// The reputation array is filled before the company manager update is called, so that call
	/// already finds this star's array in place.
	/// </summary>
	void Start ()
	{
		system_company_reputations = new float[8];
		for(int i=0; i<8; i++)
		{
			system_company_reputations[i] = 0;
		}
		
		Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.UpdateSystemsAndGalaxyCompanyReputations();
	}

	public void ActivateSystem()
	{
		this.point_light_gameobject.SetActive(true);
		this.TurnOnRenderingForSystem();
		
		this.f3d_sun.enabled = true;
		this.f3d_sun.AutoUpdate = true;
		// The planet list is rebuilt on every activation and placed on the sun before
		// UpdatePlanets runs.
		this.f3d_sun.Planets = this.gameObject.GetComponentsInChildren<F3DPlanet>();
		this.f3d_sun.UpdatePlanets();
		
		this.ShowAllPlanetoidInteractionHandles();
		
		if(Globals.simulation_master.GetComponent<Simulation_Master>().orbit_lines_shown)
		{
			this.ActivateOrbitPaths();
		}
		
		// The focused id stored here is the value CameraChangedDestroyOrBuildSecurityShips
		// compares against this star's id.
		Globals.simulation_master.GetComponent<Simulation_Master>().currently_focused_system_star_celestial_object_id = celestial_object_id;
		Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.HideStarsNearFocusedSystem(this.transform.position, celestial_object_id);
		Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.HideAllStarInteractionHandles();
		Camera.main.GetComponent<Main_Game_Camera_Script>().StartTransitionOfCamera(this.transform.position, 400, 0.0f, 35.0f, true, false, false, false, -5);
		
		Globals.simulation_master.GetComponent<Simulation_Master>().flight_manager_link.update_flight_paths = true;
	}

	public void ReturnToSystemViewFromPlanetView()
	{
		ShowAllPlanetoidInteractionHandles();
		TurnOffSurfaceBuildingsApplicableWhenLeavingPlanetView();
	}
	
	public void DeactivateSystem(bool unhide_all_stars)
	{
		this.point_light_gameobject.SetActive(false);
		this.TurnOffRenderingForSystem();
		
		this.f3d_sun.enabled = false;
		
		this.HideAllPlanetoidInteractionHandles();
		// The focus is cleared by writing -5 in place of this star's id. Other stars are unhidden
		// only when the caller asks for it.
		Globals.simulation_master.GetComponent<Simulation_Master>().currently_focused_system_star_celestial_object_id = -5;
		if(unhide_all_stars)
			Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.UnhideAllStars();
	}
	
	/// <summary>
	/// For each direct-child planetoid, this copies its rotation_speed back into the F3DPlanet
	/// RotationRate. Each of its surface buildings is told the camera left, and its spotlight,
	/// highlighting arrow and interaction objects are deactivated.
	/// </summary>
	public void TurnOffSurfaceBuildingsApplicableWhenLeavingPlanetView()
	{
		foreach (Transform child in transform)
		{
			if (child.gameObject.GetComponent<Planetoid>())
			{
				child.gameObject.GetComponent<F3DPlanet>().RotationRate = child.gameObject.GetComponent<Planetoid>().rotation_speed;

				for(int j=0; j<child.gameObject.GetComponent<Planetoid>().surface_buildings.Count; j++)
				{
					child.gameObject.GetComponent<Planetoid>().surface_buildings[j].CameraLeftHostPlanetoid();
					child.gameObject.GetComponent<Planetoid>().surface_buildings[j].spotlight.SetActive(false);
					child.gameObject.GetComponent<Planetoid>().surface_buildings[j].highlighting_arrow.SetActive(false);
					child.gameObject.GetComponent<Planetoid>().surface_buildings[j].surface_building_interaction.SetActive(false);
				}
			}
		}
	}
	
	/// <summary>
	/// This is the counterpart of TurnOnRenderingForSystem. Each planetoid's rendering is turned
	/// off and its orbiting satellites are removed through the celestial object manager.
	/// </summary>
	public void TurnOffRenderingForSystem()
	{
		foreach (Transform child in transform)
		{
			if (child.gameObject.GetComponent<Planetoid>())
			{
				child.gameObject.GetComponent<Planetoid>().TurnOffRendering();
				Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.RemoveAllSatellitesFromPlanetoid(child.gameObject.GetComponent<Planetoid>());
			}
		}
	}

	public void DeactivateOrbitPaths()
	{
		foreach (Transform child in transform)
		{
			if (child.gameObject.GetComponent<Planetoid>())
			{
				child.gameObject.GetComponent<Planetoid>().TurnOffOrbitLines(); 
			}
		}
	}

	public void ActivateOrbitPaths()
	{
		foreach (Transform child in transform)
		{
			if (child.gameObject.GetComponent<Planetoid>())
			{
				child.gameObject.GetComponent<Planetoid>().TurnOnOrbitLines(); 
			}
		}
	}

	public void TurnOnRenderingForSystem()
	{
		foreach (Transform child in transform)
		{
			if (child.gameObject.GetComponent<Planetoid>())
			{
				child.gameObject.GetComponent<Planetoid>().TurnOnRendering();
				Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.SpawnOrbitingSatellites(child.gameObject.GetComponent<Planetoid>());
			}
		}
	}
	
	/// <summary>
	/// The spaceport is disabled only when neither planet view nor system view is active, while
	/// interaction handles are always deactivated. Only the first Spaceport found under each
	/// planetoid is affected.
	/// </summary>
	public void HideAllPlanetoidInteractionHandles()
	{
		foreach (Transform child in transform)
		{
			if (child.gameObject.GetComponent<Planetoid>())
			{
				if(Globals.simulation_master.GetComponent<Simulation_Master>().is_planet_view_active == false
				   && Globals.simulation_master.GetComponent<Simulation_Master>().is_system_view_active == false)
				{
					if(child.gameObject.GetComponentInChildren<Spaceport>() != null)
					{
						child.gameObject.GetComponentInChildren<Spaceport>().disable();
					}
				}
				foreach(Transform planetoid_child in child)
				{
					if(planetoid_child.gameObject.GetComponent<Planetoid_Interaction>())
					{
						planetoid_child.gameObject.SetActive(false);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Unlike the hide path, this enables the spaceport whatever the view flags are. It reactivates
	/// every direct child that holds a Planetoid_Interaction.
	/// </summary>
	public void ShowAllPlanetoidInteractionHandles()
	{
		foreach (Transform child in transform)
		{
			if (child.gameObject.GetComponent<Planetoid>())
			{
				if(child.gameObject.GetComponentInChildren<Spaceport>() != null)
				{
					child.gameObject.GetComponentInChildren<Spaceport>().enable();
				}
				foreach(Transform planetoid_child in child)
				{
					if(planetoid_child.gameObject.GetComponent<Planetoid_Interaction>())
					{
						planetoid_child.gameObject.SetActive(true);
					}
				}
			}
		}
	}


	public void ZoomCameraToSystem(Vector3 coordinates_of_star)
	{
	}
	

	public long adjusted_population_of_system;

	/// <summary>
	/// This scans every celestial object. Each planetoid whose parent star has this star's id loses
	/// all its security ships. The parent of each planetoid is expected to carry a Star component.
	/// </summary>
	public void DestroyAllSecurityShips()
	{
		Simulation_Master simulation_master_script = Globals.simulation_master.GetComponent<Simulation_Master>();
		for(int i=0; i<simulation_master_script.celestial_object_link.celestial_objects.Count; i++)
		{
			if(simulation_master_script.celestial_object_link.celestial_objects[i].celestial_object_type == Constants.Celestial_Object_Type.planetoid)
			{
				GameObject star_object = simulation_master_script.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>().transform.parent.gameObject;
				if(star_object.GetComponent<Star>().celestial_object_id == this.celestial_object_id)
				{
					// The loop walks backwards so that RemoveAt(j) never shifts an entry that has
					// not been visited yet. For a count of 3, it removes 2, then 1, then 0.
					for(int j=simulation_master_script.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>().planet_security_ships.Count - 1; j>=0; j--)
					{
						GameObject.Destroy(simulation_master_script.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>().planet_security_ships[j]);
						simulation_master_script.celestial_object_link.celestial_objects[i].GetComponent<Planetoid>().planet_security_ships.RemoveAt(j);
					}
				}
			}
		}
	}

	/// <summary>
	/// There are three outcomes here. With neither view active, the ships are destroyed. With a
	/// view active and this star focused, they are rebuilt through UpdateAllPlanetoidSecurityShips.
	/// With a view active and another star focused, they are destroyed. The else-if test always
	/// holds when it is reached, because the first test has already failed.
	/// </summary>
	public void CameraChangedDestroyOrBuildSecurityShips()
	{
		Simulation_Master simulation_master_script = Globals.simulation_master.GetComponent<Simulation_Master>();
		if(simulation_master_script.is_system_view_active == false
		   && simulation_master_script.is_planet_view_active == false)
		{
			this.DestroyAllSecurityShips();
		}
		else if(simulation_master_script.is_system_view_active == true
		   || simulation_master_script.is_planet_view_active == true)
		{
			if(simulation_master_script.currently_focused_system_star_celestial_object_id == this.celestial_object_id)
			{
				simulation_master_script.celestial_object_link.UpdateAllPlanetoidSecurityShips(this.celestial_object_id);
			}
			else
			{
				this.DestroyAllSecurityShips();
			}
		}
	}
	
	public float system_security_level;

	public GameObject instantiated_star_system_police_headquarters;

}
