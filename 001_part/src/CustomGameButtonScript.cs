/*
 * Reads the custom-game settings from four sliders and a toggle and passes them to the menu script
 * when the select button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomGameButtonScript : MonoBehaviour
{
    public Slider size;
    public Slider stars;
    public Slider cash;
    public Slider loan;
    public Toggle random_starting_system_toggle;
    public MenuScript menu_script;
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void Custom_Select_Button_Press()
    {
        // Values are read at press time, so the menu gets whatever the sliders show then.
        menu_script.Custom_Select_Button_Press(size.value, stars.value, cash.value, loan.value, random_starting_system_toggle.isOn);
    }
}
