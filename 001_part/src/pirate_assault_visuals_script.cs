/*
 * Shows one to four pirate ship models for an assault: InitializePirateAssaultVisuals sets the
 * group's camera-relative base scale, hides every ship, then activates the first ships according
 * to the assault strength.
 */
using UnityEngine;

public class pirate_assault_visuals_script : MonoBehaviour {

    public int pirate_assault_strength;

    public individual_pirate_ship[] individual_pirate_ships = new individual_pirate_ship[4];

    public GameObject spaceship_explosion_prefab;  

    public AudioSource ship_explosion_audiosource;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void InitializePirateAssaultVisuals(int assault_strength) {

        pirate_assault_strength = assault_strength;

        this.GetComponent<ScaleRelativeToCamera> ().initialScale = new Vector3(0.2f, 0.2f, 0.2f);

        for (int ii = 0; ii < individual_pirate_ships.Length; ii++) {
            individual_pirate_ships [ii].gameObject.SetActive (false);
        }

        int num_ship_to_show = 0;

        // Strength above 75 shows 4, above 50 shows 3, above 25 shows 2, and 0 to 25 shows 1; for
        // example, 60 shows 3, and a negative strength shows none.
        if (pirate_assault_strength > 75) {
            num_ship_to_show = 4;
        } else if (pirate_assault_strength > 50) {
            num_ship_to_show = 3;
        } else if (pirate_assault_strength > 25) {
            num_ship_to_show = 2;
        } else if (pirate_assault_strength >= 0) {
            num_ship_to_show = 1;
        }

        for (int ii = 0; ii < num_ship_to_show; ii++) {
            individual_pirate_ships [ii].gameObject.SetActive (true);
        }
    }
}
