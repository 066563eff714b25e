using UnityEngine;
using TMPro;


/// <summary>
/// A single floating info panel over the hovered star, planetoid or ship: fills in its title and
/// info text from the hovered object and keeps the last hovered object.
/// </summary>
public class StarHoverDetailsScript : MonoBehaviour
{

	public TextMeshPro title;
	public TextMeshPro info;

	public GameObject hovered_over_gameobject;

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{

	}

	/// <summary>
	/// The panel moves onto the hovered object. Objects that are neither a star, a planetoid nor a
	/// ship are only remembered and followed.
	/// </summary>
	public void UpdateDetails(GameObject obj)
	{
		hovered_over_gameobject = obj;
		this.gameObject.transform.position = obj.transform.position;

		Simulation_Master simulation_master_link = Globals.simulation_master.GetComponent<Simulation_Master>();

		if (obj.GetComponent<Star>() != null)
		{
			Star star = obj.GetComponent<Star>();
			int planetoid_count = 0;
			long system_population = 0;
			int spaceport_count = 0;
			foreach (Planetoid planetoid in obj.GetComponentsInChildren<Planetoid>(true))
			{
				planetoid_count++;
				system_population += planetoid.population;
				if (planetoid.spaceport_id != -5)
				{
					spaceport_count++;
				}
			}

			this.title.text = obj.name;
			this.info.text = "Planetoids: " + planetoid_count + "\nSpaceports: " + spaceport_count + "\nPopulation: " + system_population.ToString("n0") +
							 "\nSecurity Level: " + star.system_security_level.ToString("p0");
		}
		else if (obj.GetComponent<Planetoid>() != null)
		{
			Planetoid planetoid = obj.GetComponent<Planetoid>();

			this.title.text = obj.name;
			string text = "Population: " + planetoid.population.ToString("n0") + "\nDevelopment Level: " + planetoid.development.ToString("p2") +
						  "\nHabitibility: " + planetoid.habitibility.ToString("p2");
			if (planetoid.spaceport_id != -5)
			{
				text += "\n<color=green>Spaceport</color>";
			}
			else
			{
				text += "\n<color=red>No Spaceport</color>";
			}
			if (Globals.local_computer_company_id != -5 && planetoid.local_company_reputation != null && Globals.local_computer_company_id < planetoid.local_company_reputation.Length)
			{
				text += "\nCompany Reputation: " + planetoid.local_company_reputation[Globals.local_computer_company_id].ToString("p3");
			}
			this.info.text = text;
		}
		else if (obj.GetComponent<Starship>() != null)
		{
			Starship starship = obj.GetComponent<Starship>();
			string company_owner_name = string.Empty;
			string company_owner_color = "ffffff";
			string destination_name = "None";

			if (starship.owning_company != -5 && starship.owning_company < simulation_master_link.company_manager_link.companies.Count)
			{
				company_owner_name = simulation_master_link.company_manager_link.companies[starship.owning_company].company_name;
				company_owner_color = ColorUtility.ToHtmlStringRGB(simulation_master_link.company_manager_link.companies[starship.owning_company].company_color);
			}
			if (starship.current_destination_planetoid >= 0 && starship.current_destination_planetoid < simulation_master_link.celestial_object_link.celestial_objects.Count)
			{
				destination_name = simulation_master_link.celestial_object_link.celestial_objects[starship.current_destination_planetoid].name;
			}

			this.title.text = starship.spaceship_name;
			this.info.text = "Owner: <color=#" + company_owner_color + ">" + company_owner_name + "</color>\nStatus: " + starship.ship_status.ToString().Replace("_", " ") +
							 "\nDestination: " + destination_name + "\nDisrepair: " + starship.disrepair_percentage.ToString("p1");
		}
	}
}
