using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pulses the alpha of the Image on this object while do_blink is set, and leaves it opaque when
/// it is not.
/// </summary>
public class blinking_image : MonoBehaviour {

	public bool do_blink;
	public float speed_of_blink = 2f;
	private float fade_percentage = 1;
	private bool going_up;
	private Image image_link;

	// Use this for initialization
	void Start () {
		image_link = GetComponent<Image>();
	}

	// Update is called once per frame
	void Update () {
		if (image_link == null) {
			image_link = GetComponent<Image>();
			if (image_link == null) {
				return;
			}
		}
		if (do_blink) {
			if (going_up) {
				fade_percentage += speed_of_blink * Time.unscaledDeltaTime;
				if (fade_percentage >= 1) {
					fade_percentage = 1;
					going_up = false;
				}
			} else {
				fade_percentage -= speed_of_blink * Time.unscaledDeltaTime;
				if (fade_percentage <= 0.25f) {
					fade_percentage = 0.25f;
					going_up = true;
				}
			}
		} else {
			fade_percentage = 1;
			going_up = false;
		}
		if (image_link.color.a != fade_percentage) {
			image_link.color = new Color(image_link.color.r, image_link.color.g, image_link.color.b, fade_percentage);
		}
	}
}
