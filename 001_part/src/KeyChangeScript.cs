/*
 * Captures the next key pressed for a rebinding button. While listen is set, the first key event,
 * or any other GUI event with Shift held (reported as LeftShift), appends the key name to the
 * label, passes the key to myDelegate and stops listening.
 */
using UnityEngine.UI;
using UnityEngine;
using TMPro;

public class KeyChangeScript : MonoBehaviour {

    public delegate void MyDelegate(KeyCode key);
    public MyDelegate myDelegate;

    public bool listen;

    // Use this for initialization
    void Start () {
		
    }
	
    // Update is called once per frame
    void Update () {

    }

    void OnGUI()
    {
	if (listen) {
	    Event e = Event.current;
	    if(e.isKey)
	    {
		Debug.Log("Detected key code: " + e.keyCode);
		gameObject.GetComponent<TextMeshProUGUI>().text = gameObject.GetComponent<TextMeshProUGUI>().text + e.keyCode;
		myDelegate(e.keyCode);
		listen = false;
	    } else if (e.shift) {
		KeyCode keyCode = KeyCode.LeftShift;
                Debug.Log("Detected key code: " + keyCode);
                gameObject.GetComponent<TextMeshProUGUI>().text = gameObject.GetComponent<TextMeshProUGUI>().text + keyCode;
                myDelegate(keyCode);
                listen = false;
	    }
	}
    }
}
