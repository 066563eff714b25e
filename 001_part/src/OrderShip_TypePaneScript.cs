/*
 * A selectable ship-type entry in the ship ordering panel. At Start it finds the scene object
 * named Order_Ship_Panel, and SwitchShipType hands this entry's stored type number to that panel
 * so it can show that type's details.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class OrderShip_TypePaneScript : MonoBehaviour
{
    public OrderShipPanelScript order_ship_panel_link;
    public int which_ship_type_is_this;

    public TextMeshProUGUI ship_type_name_text;
    public TextMeshProUGUI ship_price_text;
    public TextMeshProUGUI introduction_date_text;
    public Image ship_type_preview_image;

    void Start()
    {
        order_ship_panel_link = GameObject.Find("Order_Ship_Panel").GetComponent<OrderShipPanelScript>();
    }

    void Update()
    {

    }

    public void SwitchShipType()
    {
        order_ship_panel_link.ShipTypeSelectedPopulateInfo(which_ship_type_is_this);
    }
}
