/*
 * Drives one row of cargo slots in the ship order panel: its five images and its label all show
 * the sprite and text for the installed cargo slot type.
 */
using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VRTK;

using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json.Converters;

using Michsky.UI.ModernUIPack;
using RTG;

using DG.Tweening;
using Newtonsoft.Json.Linq;

public class ship_cargo_slot_assignments_row_script : MonoBehaviour {

    public OrderShipPanelScript order_ship_panel_link;

    public int which_row_is_this;

    public Image cargo_image_1;
    public Image cargo_image_2;
    public Image cargo_image_3;
    public Image cargo_image_4;
    public Image cargo_image_5;
    public TextMeshProUGUI cargo_slot_row_text;

    // 0 = empty, 1 = cryogenic, 2=climiate controlled storage, 3=ammo storage, 4=explosive, 5=flamible, 6=radiological
    public int which_cargo_slot_type_installed;

    /// <summary>
    /// Both arrays are indexed by which_cargo_slot_type_installed, so they need an entry for each
    /// of the seven types 0 to 6; any other value throws IndexOutOfRangeException.
    /// </summary>
    public Sprite[] cargo_slot_type_sprites = new Sprite[7];
    public string[] cargo_slot_type_text = new string[7];

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void PopulateInitialCargoRowInfo(int which_row, OrderShipPanelScript ship_panel_script, int which_cargo_slot_type) {

        order_ship_panel_link = ship_panel_script;

        which_row_is_this = which_row;

        // Routed through ChangeCargoTypeInstalled, so the initial type updates the images and the
        // label the same way a later change does.
        this.ChangeCargoTypeInstalled(which_cargo_slot_type);
    }

    public void ChangeCargoTypeInstalled(int which_cargo_type_to_install) {

        which_cargo_slot_type_installed = which_cargo_type_to_install;

        cargo_image_1.sprite = cargo_slot_type_sprites[which_cargo_slot_type_installed];
        cargo_image_2.sprite = cargo_slot_type_sprites[which_cargo_slot_type_installed];
        cargo_image_3.sprite = cargo_slot_type_sprites[which_cargo_slot_type_installed];
        cargo_image_4.sprite = cargo_slot_type_sprites[which_cargo_slot_type_installed];
        cargo_image_5.sprite = cargo_slot_type_sprites[which_cargo_slot_type_installed];

        cargo_slot_row_text.text = cargo_slot_type_text[which_cargo_slot_type_installed];
    }
}
