/*
 * Resizes an object every frame in proportion to its distance from a camera, so it keeps a steady
 * on-screen size. Optionally it shrinks with distance, fades a sprite when close, and never drops
 * below a minimum size. Start caches the starting scale, the VR flag and the camera. LateUpdate
 * reads the system or planet view flags from Simulation_Master to choose galaxy-view constants,
 * then sets the scale, the alpha and the minimum in that order.
 */
using UnityEngine;

public class ScaleRelativeToCamera : MonoBehaviour
{
    public Camera cam;

    public float objectScale;

    public Vector3 initialScale;

    private Plane plane;

    public float dist;

    public float falloff_multiplier;

    private bool vr_mode_enabled;

    private bool in_system_view;

    public bool scale_up_for_galaxy_view;

    private Simulation_Master simulation_master_link;

    public bool fade_sprite_at_close_distance;

    public bool lock_smallest_size;

    public float smallest_size_percentage_of_initialscale;

    public SpriteRenderer which_sprite_to_fade;

    private const float SCALING_UP_VALUE_FOR_GALAXY_VIEW = 2f;

    public scaling_type_enum scaling_type;

    public enum scaling_type_enum
    {
        linear = 0,
        long_falloff = 1,
        quick_falloff = 2
    }

    void Start()
    {
        // Every later scale is a multiple of this captured scale, so changes made to localScale
        // before Start run as the base.
        initialScale = transform.localScale;

        if (Globals.simulation_master != null)
        {
            simulation_master_link = Globals.simulation_master.GetComponent<Simulation_Master>();

            vr_mode_enabled = simulation_master_link.game_settings_script_link.vr_mode_is_enabled;
        }

        if (cam == null)
        {
            cam = Camera.main;
        }
    }

    void LateUpdate()
    {
        // Without Globals.simulation_master at Start this link is never set, and the object keeps
        // its original scale.
        if (simulation_master_link == null)
        {
            return;
        }

        bool system_or_planet_view = simulation_master_link.is_system_view_active || simulation_master_link.is_planet_view_active;

        if (system_or_planet_view && !in_system_view)
        {
            in_system_view = true;
        }
        else if (!system_or_planet_view && in_system_view)
        {
            in_system_view = false;
        }

        // Galaxy constants apply only outside system or planet view, and only when this object
        // opts in.
        bool galaxy_view = !in_system_view && scale_up_for_galaxy_view;

        float size_factor = galaxy_view ? SCALING_UP_VALUE_FOR_GALAXY_VIEW : 1f;
        double long_falloff_rate = galaxy_view ? 1e-05 : 6e-05;
        double quick_falloff_rate = galaxy_view ? 0.00015 : 0.0006;

        if (scaling_type == scaling_type_enum.linear ||
            scaling_type == scaling_type_enum.long_falloff ||
            scaling_type == scaling_type_enum.quick_falloff)
        {
            plane = new Plane(cam.transform.forward, cam.transform.position);

            if (vr_mode_enabled)
            {
                // In VR the true straight-line distance is used. Otherwise the distance along the
                // camera's forward axis is used, which does not change as the object moves
                // sideways on screen.
                dist = Vector3.Distance(transform.position, cam.transform.position);
            }
            else
            {
                dist = plane.GetDistanceToPoint(transform.position);
            }

            if (scaling_type == scaling_type_enum.linear)
            {
                transform.localScale = initialScale * dist * objectScale * size_factor;
            }
            else
            {
                double falloff_rate = (scaling_type == scaling_type_enum.long_falloff) ? long_falloff_rate : quick_falloff_rate;

                // The multiplier falls linearly from 1 and is clamped to 0..1. For example,
                // long_falloff outside galaxy view at dist 5000 gives 1 - 5000*6e-05 = 0.7. From
                // dist 16667 on it is 0, so the scale becomes zero.
                falloff_multiplier = Mathf.Clamp01((float)(1d + dist * -falloff_rate));

                if (vr_mode_enabled)
                {
                    transform.localScale = initialScale * dist * objectScale * size_factor;
                }
                else
                {
                    transform.localScale = initialScale * dist * falloff_multiplier * objectScale * size_factor;
                }
            }
        }

        if (fade_sprite_at_close_distance)
        {
            float fade_distance = galaxy_view ? 500f : 100f;
            float fade_start = galaxy_view ? 75f : 10f;

            Color sprite_color = which_sprite_to_fade.color;

            // Alpha ramps linearly from fade_start to fade_distance. For example, outside galaxy
            // view at dist 55 it is (55-10)/(100-10) = 0.5.
            if (dist < fade_distance)
            {
                which_sprite_to_fade.color = new Color(sprite_color.r, sprite_color.g, sprite_color.b, (dist - fade_start) / (fade_distance - fade_start));
            }
            else if (dist >= fade_distance)
            {
                which_sprite_to_fade.color = new Color(sprite_color.r, sprite_color.g, sprite_color.b, 1f);
            }
        }

        if (lock_smallest_size)
        {
            // Only the x axis is compared, and the clamp restores the initial proportions on all
            // axes.
            if (transform.localScale.x < initialScale.x * smallest_size_percentage_of_initialscale)
            {
                transform.localScale = initialScale * smallest_size_percentage_of_initialscale;
            }
        }
    }
}
