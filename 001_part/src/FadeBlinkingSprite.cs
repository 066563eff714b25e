/*
 * Makes a sprite blink by moving a fade level from 0 to 1 and back each frame. It uses unscaled
 * time, so the blink keeps going when the time scale is zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeBlinkingSprite : MonoBehaviour
{
    public SpriteRenderer sprite_to_fade_blink;
    private float fade_percentage = 1;
    private bool going_up;
    public bool red_and_black;
    public float speed_of_blink;
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (going_up)
        {
            fade_percentage += speed_of_blink * Time.unscaledDeltaTime;

			// Clamping at each end stops a long frame from overshooting before the direction
			// flips.
			if (fade_percentage >= 1)
			{
                fade_percentage = 1;
                going_up = false;
			}
        }
        else
        {
            fade_percentage -= speed_of_blink * Time.unscaledDeltaTime;
  
            if(fade_percentage <= 0)
            {
                fade_percentage = 0;
                going_up = true;
            }
        }

        if(red_and_black)
        {
            // Red goes from black to full red, and alpha goes from 0.5 to 1. At level 0 the sprite
            // is half-transparent black.
            sprite_to_fade_blink.color = new Color(fade_percentage, 0f, 0f, 0.5f + (fade_percentage * 0.5f));
        }
        else
        {
            // Only alpha changes here, and the sprite keeps its current RGB.
            sprite_to_fade_blink.color = new Color(sprite_to_fade_blink.color.r, sprite_to_fade_blink.color.g, sprite_to_fade_blink.color.b, fade_percentage);
        }
	}
}
