/*
 * Fills a floating info panel for the gate or surface building the pointer is over. UpdateDetails
 * attaches the panel to the hovered object and writes the title, owner and detail text using
 * TextMeshPro rich-text colour tags. It also shows a sprite and sets the ScaleRelativeToCamera
 * base scale from the host planet's spawned radius. Ship and company names are looked up by index
 * in the starship and company managers. Building text comes from GetBuildingDescription, which
 * formats fixed effect figures and, for mines, the planet's resource availability.
 */
using UnityEngine;
using TMPro;


public class GateHoverDetailsScript : MonoBehaviour
{

	public TextMeshPro title;
	public TextMeshPro info;
	public GameObject Background;
	public Company_Manager company_manager_link;
	public Spaceport_Manager spaceport_manager_link;
	public Starship_Manager starship_manager;

	public int shown_gate_id;

	public SpriteRenderer image;
	/// <summary>
	/// Both arrays are indexed by the building type's integer value, so each needs an entry for
	/// every type that can be hovered.
	/// </summary>
	public Sprite[] BuildingSprites;
	public string[] BuildingNames;

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{

	}

	/// <summary>
	/// Parents the panel to obj first so it moves with the object; an object with neither component
	/// still gets the new parent but keeps the old text and image.
	/// </summary>
	public void UpdateDetails(GameObject obj)
	{
		this.gameObject.transform.parent = obj.transform;

		if (obj.GetComponent<Spaceport_Gate>() != null)
		{
			
			// The panel is placed at the gate's interaction child rather than at the gate root.
			this.gameObject.transform.position = obj.GetComponentInChildren<Spaceport_Gate_Interaction>().gameObject.transform.position;

			this.title.text = obj.name;
			string company_owner_name = string.Empty;
			string docked_ship_name = string.Empty;

			// Constants.NONE marks an unowned gate; any other value is used as an index into
			// the company list.
			if (obj.GetComponent<Spaceport_Gate>().owning_company != Constants.NONE)
			{
				company_owner_name = company_manager_link.companies[obj.GetComponent<Spaceport_Gate>().owning_company].company_name;
			}
			else
			{
				company_owner_name = "<b>NO OWNER</b>";
			}

			// Constants.NONE means no ship is docked; the ship line then stays blank and the
			// picture is hidden.
			if (obj.GetComponent<Spaceport_Gate>().occupied_by_starship != Constants.NONE)
			{
				docked_ship_name = starship_manager.starships[obj.GetComponent<Spaceport_Gate>().occupied_by_starship].spaceship_name;

				image.gameObject.SetActive(true);
				// The picture comes from the starship type table, found through the docked ship's
				// spaceship_type.
				image.sprite = starship_manager.starship_types[starship_manager.starships[obj.GetComponent<Spaceport_Gate>().occupied_by_starship].spaceship_type].starship_ui_picture;
			}
			else
			{
				image.gameObject.SetActive(false);
			}
			this.info.text = "Owner: " + company_owner_name + "\nShip Docked: " + docked_ship_name;

			// The background is reset to unit scale at the panel origin on every update.
			this.Background.transform.localScale = new Vector3(1, 1, 1);
			this.Background.transform.localPosition = new Vector3(0, 0, 0);

			this.gameObject.GetComponent<ScaleRelativeToCamera>().objectScale = 1;
			// The base scale is the inverse of half the host planet's radius: a spawned_radius of
			// 4 gives 1 / (4 / 2) = 0.5.
			float planet_sized_multiplier = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[obj.GetComponent<Spaceport_Gate>().spaceport_link.planetoid_id_of_host].GetComponent<Planetoid>().spawned_radius;
			planet_sized_multiplier = 1 / (planet_sized_multiplier / 2);
			this.gameObject.GetComponent<ScaleRelativeToCamera>().initialScale = new Vector3(planet_sized_multiplier, planet_sized_multiplier, planet_sized_multiplier);
		}
		else if (obj.GetComponent<Surface_Building>() != null)
		{
			
			this.title.text = BuildingNames[(int)obj.GetComponent<Surface_Building>().surface_building_type];
			string company_owner_name = string.Empty;
			string company_owner_color = string.Empty;
			
			if (obj.GetComponent<Surface_Building>().owning_company != Constants.NONE)
			{
				// Owner name and colour come through the simulation master's company manager, and
				// the colour is turned into six hex digits for the color tag.
				company_owner_name = string.Empty + Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[obj.GetComponent<Surface_Building>().owning_company].company_name;
				company_owner_color = ColorUtility.ToHtmlStringRGB(Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[obj.GetComponent<Surface_Building>().owning_company].company_color);
			}
			else
			{
				// Buildings without an owner are shown in white.
				company_owner_name = "Local Government";
				company_owner_color = "ffffffff";
			}

			// The building-specific effect text is added after a blank line.
			string text = GetBuildingDescription(obj, (int)obj.GetComponent<Surface_Building>().surface_building_type);

			this.info.text = "Owner: " + "<color=#" + company_owner_color + ">" + company_owner_name + "</color>\n\n" + text; 
			
			image.sprite = BuildingSprites[(int)obj.GetComponent<Surface_Building>().surface_building_type];
			image.gameObject.SetActive(true);

			this.Background.transform.localScale = new Vector3(1, 1, 1);
			this.Background.transform.localPosition = new Vector3(0, 0, 0);

			this.gameObject.GetComponent<ScaleRelativeToCamera>().objectScale = 1;
			// Buildings use a much smaller base scale: radius 4 gives 1 / (4 * 10) = 0.025, a
			// twentieth of the gate value for the same planet.
			float planet_sized_multiplier = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[obj.GetComponent<Surface_Building>().planetoid_on].GetComponent<Planetoid>().spawned_radius;
			planet_sized_multiplier = 1 / (planet_sized_multiplier * 10);
			this.gameObject.GetComponent<ScaleRelativeToCamera>().initialScale = new Vector3(planet_sized_multiplier, planet_sized_multiplier, planet_sized_multiplier);
		}
	}

	/// <summary>
	/// Returns the effect text for a building type; type 0 and any type without a case return an
	/// empty string. The p2 percent format multiplies by 100, so 0.0004 prints as 0.04 with a
	/// percent sign.
	/// </summary>
	string GetBuildingDescription(GameObject obj, int which_surface_building_type)
	{
		string text = string.Empty;
		switch (which_surface_building_type)
		{
			case 0:
				{
					text = string.Empty;
					break;
				}

			case 1:
				{
					text = "<color=green>+" + 0.0004f.ToString("p2") + " /week </color> planetary company reputation, does not stack with other offices";
					break;
				}

			case 2:
				{
					text = "<color=green>+" + 0.00083f.ToString("p2") + " /week </color> planetary company reputation, does not stack with other offices";
					break;
				}

			case 3:
				{
					text = "<color=green>+" + 0.0015f.ToString("p2") + " /week </color> planetary company reputation, does not stack with other offices";
					break;
				}

			case 4:
				{
					// The two printed percentages form the range shown, so 0.001 and 0.004 appear
					// as 0.10 % and 0.40 %.
					text = "Repairs <color=green>1</color> Docked ship fully and reverses deterioration by <color=green>" + 0.001f.ToString("p2") + "</color> - <color=green>" + 0.004f.ToString("p2") + "</color>";
					break;
				}

			case 5:
				{
					text = "Repairs <color=green>1</color> Docked ship fully and reverses deterioration by <color=green>" + 0.0015f.ToString("p2") + "</color> - <color=green>" + 0.006f.ToString("p2") + "</color>\n" +
						   "Repairs <color=green>1</color> in-transit ship within this system at a time";
					break;
				}

			case 6:
				{
					text = "Repairs <color=green>1</color> Docked ship fully and reverses deterioration by <color=green>" + 0.0025f.ToString("p2") + "</color> - <color=green>" + 0.008f.ToString("p2") + "</color>\n" +
						   "Repairs <color=green>1</color> in-transit ship within this system, or in interstellar space, at a time";
					break;
				}

			case 7:
				{
					// These figures are the share of base loading time that remains, so 0.85
					// prints as 85.00 %.
					text = "<color=green>" + 0.85f.ToString("p2") + "</color> of base Loading/Unloading time for all of your ships docked at this planet, stacks with your other taxi services here";
					break;
				}

			case 8:
				{
					text = "<color=green>" + 0.78f.ToString("p2") + "</color> of base Loading/Unloading time for all of your ships docked at this planet, stacks with your other taxi services here";
					break;
				}

			case 9:
				{
					text = "<color=green>" + 0.7f.ToString("p2") + "</color> of base Loading/Unloading time for all of your ships docked at this planet, stacks with your other taxi services here";
					break;
				}

			case 13:
				{
					// The protection size is shown as a plain number, so 1.1428572 appears as
					// 1.14 followed by the AU text.
					text = "<color=green>" + 1.1428572f.ToString("n2") + "</color> AU protection size around planet" +
						   "\nIncreases system security level by <color=green>" + 0.02f.ToString("p2") + "</color>";
					break;
				}

			case 14:
				{
					// n2 rounds to two decimals, so 2.5714285 prints as 2.57, while 0.05 in p2
					// prints as 5.00 %.
					text = "<color=green>" + 2.5714285f.ToString("n2") + "</color> AU protection size around planet" +
						   "\nIncreases system security level by <color=green>" + 0.05f.ToString("p2") + "</color>";
					break;
				}

			case 15:
				{
					text = "<color=green>" + 5.142857f.ToString("n2") + "</color> AU protection size around planet" +
						   "\nIncreases system security level by <color=green>" + 0.1f.ToString("p2") + "</color>";
					break;
				}

			case 16:
				{
					// Output is the base constant times the planet's rare_resources_availability,
					// shown to one decimal; a base of 10 with availability 0.35 would print 3.5.
					// The planet is found through the object's parent Planetoid, so the building
					// must sit directly under its planet.
					text = "Up to <color=green>" + (Constants.SMALL_RARE_RESOURCE_MINE_BASE_OUTPUT * Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[obj.transform.parent.GetComponent<Planetoid>().celestial_object_id].GetComponent<Planetoid>().rare_resources_availability).ToString("n1") + " /week </color> of rare resources created on this planet, dependant upon planetoid development";
					break;
				}

			case 17:
				{
					text = "Up to <color=green>" + (Constants.LARGE_RARE_RESOURCE_MINE_BASE_OUTPUT * Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[obj.transform.parent.GetComponent<Planetoid>().celestial_object_id].GetComponent<Planetoid>().rare_resources_availability).ToString("n1") + " /week </color> of rare resources created on this planet, dependant upon planetoid development";
					break;
				}

			case 18:
				{
					// Crystal mines multiply by dilithium_crystal_availability instead of the
					// rare-resource figure.
					text = "Up to <color=green>" + (Constants.SMALL_DILITHIUM_CRYSTAL_MINE_BASE_OUTPUT * Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[obj.transform.parent.GetComponent<Planetoid>().celestial_object_id].GetComponent<Planetoid>().dilithium_crystal_availability).ToString("n1") + " /week </color> of dilithium crystals created on this planet, dependant upon planetoid development";
					break;
				}

			case 19:
				{
					text = "Up to <color=green>" + (Constants.LARGE_DILITHIUM_CRYSTAL_MINE_BASE_OUTPUT * Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[obj.transform.parent.GetComponent<Planetoid>().celestial_object_id].GetComponent<Planetoid>().dilithium_crystal_availability).ToString("n1") + " /week </color> of dilithium crystals created on this planet, dependant upon planetoid development";
					break;
				}

			case 20:
				{
					// Factories print only the base constant, without any planet factor.
					text = "Up to <color=green>" + Constants.SMALL_MACHINERY_FACTORY_BASE_OUTPUT.ToString("n1") + " /week </color> of machinery created on this planet, dependant upon planetoid development and availability of Rare Resources" +
							"\nEach unit of machinery costs <color=red>1 Rare Resource</color> to create";
					break;
				}

			case 21:
				{
					text = "Up to <color=green>" + Constants.LARGE_MACHINERY_FACTORY_BASE_OUTPUT.ToString("n1") + " /week </color> of machinery created on this planet, dependant upon planetoid development and availability of Rare Resources" +
							"\nEach unit of machinery costs <color=red>1 Rare Resource</color> to create";
					break;
				}

			case 25:
				{
					text = "Up to <color=green>" + Constants.SMALL_DILITHIUM_REFINERY_BASE_OUTPUT.ToString("n1") + " /week </color> of dilithium fuel created on this planet, dependant upon planetoid development and availability of Rare Resources" +
							"\nEach unit of dilithium fuel costs <color=red>1 Dilithium Crystal</color> and <color=red>" + 8f.ToString("n0") + " water</color> to create";
					break;
				}

			case 26:
				{
					text = "Up to <color=green>" + Constants.LARGE_DILITHIUM_REFINERY_BASE_OUTPUT.ToString("n1") + " /week </color> of dilithium fuel created on this planet, dependant upon planetoid development and availability of Rare Resources" +
							"\nEach unit of dilithium fuel costs <color=red>1 Dilithium Crystal</color> and <color=red>" + 8f.ToString("n0") + " water</color> to create";
					break;
				}
		}

		return text;
	}
}
