using UnityEngine;

/// <summary>
/// Button helper that shows a target window and raises it above its siblings.
/// </summary>
public class Open_Window_Button : MonoBehaviour {

    public GameObject which_window_to_open;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void OpenWindow()
    {
        //Open Window & bring to front
        which_window_to_open.SetActive(true);
        // Last sibling draws on top of the other windows under the same parent.
        which_window_to_open.transform.SetAsLastSibling();
    }

    /// <summary>
    /// Opens and raises the window if hidden, otherwise hides it.
    /// </summary>
    public void ToggleWindow()
    {
        if (which_window_to_open.activeSelf == false)
        {
            //Open Window & bring to front
            which_window_to_open.SetActive(true);
            which_window_to_open.transform.SetAsLastSibling();
        }
        else
        {
            which_window_to_open.SetActive(false);
        }
    }

    //Also pauses the game
    public void OpenMenuWindow()
    {
        //Pause the game
        Globals.simulation_master.GetComponent<Simulation_Master>().UpdateGameSpeed(0);

        //Open Window & bring to front
        which_window_to_open.SetActive(true);
        which_window_to_open.transform.SetAsLastSibling();
    }
}
