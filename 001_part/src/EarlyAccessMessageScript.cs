using UnityEngine;
using UnityEngine.UI;

public class EarlyAccessMessageScript : MonoBehaviour {

	/// <summary>
	/// Must be assigned, or Start throws.
	/// </summary>
	public MenuScript menu_script_link;
	// Use this for initialization
	void Start () {
		menu_script_link.rectangle_logo.SetActive (false);
		menu_script_link.Main_Menu.SetActive (false);
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void IUnderstandClicked(){
		menu_script_link.Main_Menu.SetActive (true);
		menu_script_link.rectangle_logo.SetActive (true);
		// Start runs only once, so re-enabling this notice won't hide the menu again.
		this.gameObject.SetActive (false);
	}
}
