using UnityEngine;

/// <summary>
/// Only tags a body with data; empty Start and Update add no behaviour.
/// </summary>
public class Celestial_Object : MonoBehaviour {
	/// <summary>
	/// Numeric id other systems use to look this body up.
	/// </summary>
	public int celestial_object_id;
	public Constants.Celestial_Object_Type celestial_object_type;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
