/*
 * Animates a floating text label that rises from minimum_height to maximum_height and fades out
 * over its lifetime, then destroys its own object. SetupParameters sets the heights, lifetime,
 * colour, text and camera scaling. Update then advances on unscaled time, so Time.timeScale does
 * not slow the effect.
 */
using UnityEngine;
using TMPro;

public class On_Map_Text_Notification_Script : MonoBehaviour {

    public TextMeshPro text_component;
    public ScaleRelativeToCamera scale_relative_to_camera_link;

    public float minimum_height;
    public float maximum_height;

    public float time_to_live_now;
    public float starting_ttl;
    public float percent_complete;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        time_to_live_now -= Time.unscaledDeltaTime;
        // This is the fraction of the lifetime used so far; for example, starting_ttl 2 with 0.5
        // left gives 1.5 / 2 = 0.75.
        percent_complete = (starting_ttl - time_to_live_now) / starting_ttl;

        // The rise is linear: with min 1 and max 3 at 0.75, the height is 1 + 2 * 0.75 = 2.5.
        transform.localPosition = new Vector3(0, ((maximum_height - minimum_height) * percent_complete) + minimum_height, 0);

        Color temp_face_color = text_component.faceColor;
        text_component.faceColor = new Color(temp_face_color.r, temp_face_color.g, temp_face_color.b, 1 - percent_complete);
        text_component.outlineColor = new Color(1, 1, 1, 1 - percent_complete);

        // The check comes after this frame's position and colour are set, so the last frame is
        // drawn at zero alpha or below before the object is removed.
        if (percent_complete >= 1)
        {
            Destroy(gameObject);
        }
    }

    public void SetupParameters(float min_height, float max_height, float time_to_live, bool in_system_or_planet_view, Color starting_color, string text_to_display)
    {
        minimum_height = min_height;
        transform.localPosition = new Vector3(0, minimum_height, 0);
        maximum_height = max_height;

        time_to_live_now = time_to_live;
        starting_ttl = time_to_live;

        scale_relative_to_camera_link.scaling_type = ScaleRelativeToCamera.scaling_type_enum.quick_falloff;

        if(in_system_or_planet_view)
        {
            scale_relative_to_camera_link.scale_up_for_galaxy_view = false;
        }
        else
        {
            scale_relative_to_camera_link.scale_up_for_galaxy_view = true;
        }

        text_component.text = text_to_display;
        text_component.faceColor = starting_color;
    }

}
