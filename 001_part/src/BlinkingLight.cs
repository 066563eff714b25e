/*
 * Toggles a light every 20 frames, counted in Update calls rather than seconds, so the blink speed
 * follows the frame rate.
 */
using UnityEngine;

public class BlinkingLight : MonoBehaviour
{
    public Light light_to_blink;
    bool light_on; //start with light off
    int light_countdown = 20;

    // Update is called once per frame
    void Update()
    {
        light_countdown -= 1;
        if (light_countdown <= 0) //blink
        {
            if (light_on)
            {
                light_on = false;
                light_to_blink.enabled = false;
            }
            else
            {
                light_on = true;
                light_to_blink.enabled = true;
            }
            light_countdown = 20;
        }
    }
}
