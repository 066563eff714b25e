using UnityEngine;

public class Exit_Window_Button_Script : MonoBehaviour {
    public GameObject gameobject_to_close;
	// Use this for initialization
	void Start ()
    {
		
	} 
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    /// <summary>
    /// Only deactivates the target, so it keeps its state and can be shown again.
    /// </summary>
    public void CloseWindow()
    {
        gameobject_to_close.SetActive(false);
    }
}
