using UnityEngine;
using UnityEngine.UI;

using TMPro;
using UnityEngine.EventSystems;

public class ChatBoxScript : MonoBehaviour {
    // Use this for initialization
    void Start ()
    {
    }
    
    // Update is called once per frame
    void Update () {
        
    }

    /// <summary>
    /// Empties the TMP_InputField on this same GameObject; throws if that component is missing.
    /// </summary>
    public void ClearText()
    {
        this.gameObject.GetComponent<TMP_InputField>().text = string.Empty;
    }
}
