/*
 * Recolors parts of a building to a given color in one of two ways. The first tints the chosen
 * material slot of each renderer directly. The second replaces that slot with a prebuilt material
 * picked by matching the color. Three parallel arrays hold, for each part, its renderer, its
 * material slot and its set of colored materials.
 */
using UnityEngine;

public class building_color_changing_bits : MonoBehaviour {

	/// <summary>
	/// When true, colors are tinted directly; when false, prebuilt materials are swapped in.
	/// </summary>
	public bool use_bens_method;
	public MeshRenderer[] bits_to_change;
	/// <summary>
	/// Parallel to bits_to_change: entry i is the material slot changed on renderer i, so it needs
	/// at least as many entries.
	/// </summary>
	public int[] corresponding_material_index;


	/// <summary>
	/// Also parallel to bits_to_change: entry i supplies the replacement materials for renderer i.
	/// </summary>
	public class_colored_materials [] colored_materials_to_place_into_material_index;


	[System.Serializable]
	public class class_colored_materials {
		public Material red_material;
		public Material blue_material;
		public Material green_material;
		public Material yellow_material;
		public Material pink_material;
		public Material teal_material;
		public Material peach_material;
		public Material orange_material;
		public Material grey_material;
		public Material white_material;
		public Material no_owner_material;
	}


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ColorTheBits( Color which_color ) {
		if( use_bens_method == true ) {
			for(int i = 0; i < bits_to_change.Length; i++) {
				// Reading materials gives this renderer its own material instances, so the tint
				// changes only this renderer.
				bits_to_change[i].materials[ corresponding_material_index[i] ].color = which_color;
			}
		} else {
			for(int i = 0; i < bits_to_change.Length; i++) {
				Material[] temp_mats;
				// Works on the copied array and assigns it back below; changing an element of the
				// array alone would not reach the renderer.
				temp_mats = bits_to_change[i].materials;

				//for battle highlight
				if( ((int)(which_color.r*100)) == ((int)(Color.red.r*100)) && ((int)(which_color.g*100)) == ((int)(Color.red.g*100)) && ((int)(which_color.b*100)) == ((int)(Color.red.b*100)) ) {
					// The first five checks compare r, g and b after truncating to whole
					// hundredths and ignore alpha. Example: (1, 0, 0, 0.5) counts as red, but
					// (0.995, 0, 0) truncates to 99 and does not.
					temp_mats[ corresponding_material_index[i] ] = colored_materials_to_place_into_material_index[i].red_material;
				} else if( ((int)(which_color.r*100)) == ((int)(Color.blue.r*100)) && ((int)(which_color.g*100)) == ((int)(Color.blue.g*100)) && ((int)(which_color.b*100)) == ((int)(Color.blue.b*100)) ) {
					temp_mats[ corresponding_material_index[i] ] = colored_materials_to_place_into_material_index[i].blue_material;
				} else if( ((int)(which_color.r*100)) == ((int)(Color.green.r*100)) && ((int)(which_color.g*100)) == ((int)(Color.green.g*100)) && ((int)(which_color.b*100)) == ((int)(Color.green.b*100)) ) {
					temp_mats[ corresponding_material_index[i] ] = colored_materials_to_place_into_material_index[i].green_material;
				} else if( ((int)(which_color.r*100)) == ((int)(Color.yellow.r*100)) && ((int)(which_color.g*100)) == ((int)(Color.yellow.g*100)) && ((int)(which_color.b*100)) == ((int)(Color.yellow.b*100)) ) {
					temp_mats[ corresponding_material_index[i] ] = colored_materials_to_place_into_material_index[i].yellow_material;
				} else if( ((int)(which_color.r*100)) == ((int)(Color.magenta.r*100)) && ((int)(which_color.g*100)) == ((int)(Color.magenta.g*100)) && ((int)(which_color.b*100)) == ((int)(Color.magenta.b*100)) ) {
					temp_mats[ corresponding_material_index[i] ] = colored_materials_to_place_into_material_index[i].pink_material;
				} else if( which_color == Color.cyan ) {
					temp_mats[ corresponding_material_index[i] ] = colored_materials_to_place_into_material_index[i].teal_material;
				} else if( which_color == Color.grey ) {
					temp_mats[ corresponding_material_index[i] ] = colored_materials_to_place_into_material_index[i].grey_material;
				} else if( which_color == Color.white ) {
					temp_mats[ corresponding_material_index[i] ] = colored_materials_to_place_into_material_index[i].white_material;
				}

				//Additional for factions
				else if( which_color == new Color(1f,0.73f,0.62f) ) {
					temp_mats[ corresponding_material_index[i] ] = colored_materials_to_place_into_material_index[i].peach_material;
				} else if( which_color == new Color(1f,0.65f,0f) ) {
					temp_mats[ corresponding_material_index[i] ] = colored_materials_to_place_into_material_index[i].orange_material;
				} else if( which_color == new Color(0.7f,0.7f,0.7f) ) {
					temp_mats[ corresponding_material_index[i] ] = colored_materials_to_place_into_material_index[i].no_owner_material;
				} else {
					// Any color that matches none of the cases falls back to the white material.
					temp_mats[ corresponding_material_index[i] ] = colored_materials_to_place_into_material_index[i].white_material;
				}
				bits_to_change[i].materials = temp_mats; //this should produce only one instance of the new material.
			}
		}
	}
}
