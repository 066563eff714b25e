/*
 * Each frame, when update_position_each_frame is set, assigns the parent body's transform as the
 * Vectrosity line's drawTransform, so the line is drawn relative to that body.
 */
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json.Converters;
using Vectrosity;

public class orbit_line_script : MonoBehaviour {

    public VectorLine vector_line_link;
    public Transform parent_celestial_object_transform;
    public bool update_position_each_frame;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (update_position_each_frame) {
            vector_line_link.drawTransform = parent_celestial_object_transform;
        }
	}

    void LateUpdate(){

    }
}
