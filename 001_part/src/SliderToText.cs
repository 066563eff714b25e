using UnityEngine;
using UnityEngine.UI;

public class SliderToText : MonoBehaviour {

	// For inspector, a GameOBject to tell text
	public Text sliderText;

	// String to change value to and assign into end text
	string sliderTextString = "0";
	
	// Updates the text with the given value
	public void textUpdate (float textUpdateNumber) 
	{

		// Assigns value into local string
		sliderTextString = textUpdateNumber.ToString ();

		// Assigns the text
		sliderText.text = sliderTextString;
	}
}
