/*
 * Restores VR and display settings from the ES2 settings file whenever the object is enabled, then
 * switches VR on or off to match. Public handlers serve the UI buttons and sliders; each applies
 * one setting to VRSettings and saves it back under its own tag. When VR is switched on, the
 * mirror label text records the mirror state and the two sliders supply the render scales. Both VR
 * branches set the screen to the last entry of Screen.resolutions with the saved full-screen flag.
 */
using UnityEngine;
using UnityEngine.VR;
using TMPro;
using UnityEngine.UI;
using Valve.VR.InteractionSystem;

public class VRModeScript : MonoBehaviour {

	public TextMeshProUGUI text;
	public bool vr_mode_is_on;
	public bool full_screen;
	public GameObject vr_cam;
	public GameObject monitor_cam;
	/// <summary>
	/// Filled in OnEnable and read by VRModeToggle, so OnEnable must have run first; indexing
	/// Length - 1 needs at least one entry.
	/// </summary>
	Resolution[] resolutions;
	public TextMeshProUGUI mirror;
	public GameObject renderScale;
	public GameObject viewportScale;

	void OnEnable () {

		// Each setting is loaded only if its tag exists in the file; otherwise the value set in
		// the inspector stays.
		if(ES2.Exists("UserSettings.txt?tag=full screen")) {
			full_screen = ES2.Load<bool>("UserSettings.txt?tag=full screen");
		}
		if(ES2.Exists("UserSettings.txt?tag=vr mode")) {
			vr_mode_is_on = ES2.Load<bool>("UserSettings.txt?tag=vr mode");
		}
		if(ES2.Exists("UserSettings.txt?tag=vr mirror")) {
			VRSettings.showDeviceView = ES2.Load<bool>("UserSettings.txt?tag=vr mirror");
		}
		if(ES2.Exists("UserSettings.txt?tag=vr render scale")) {
			VRSettings.renderScale = ES2.Load<float>("UserSettings.txt?tag=vr render scale");
			// Updating the slider matters because the VR-on branch below reads the scale back from
			// the slider, not from the loaded value.
			renderScale.GetComponentInChildren<TextMeshProUGUI>().text = "Render Scale: " + VRSettings.renderScale.ToString("F2");
			renderScale.GetComponentInChildren<Slider>().value = VRSettings.renderScale;
		}
		if(ES2.Exists("UserSettings.txt?tag=vr render viewport scale")) {
			VRSettings.renderViewportScale = ES2.Load<float>("UserSettings.txt?tag=vr render viewport scale");
			viewportScale.GetComponentInChildren<TextMeshProUGUI>().text = "Viewport Scale: " + VRSettings.renderViewportScale.ToString("F2");
			viewportScale.GetComponentInChildren<Slider>().value = VRSettings.renderViewportScale;
		}

		// The label is set from the mirror state here and read back a few lines later to decide
		// showDeviceView.
		if(!VRSettings.showDeviceView) {
			mirror.text = "Enable Mirror";
		} else {
			mirror.text = "Disable Mirror";
		}
		resolutions = Screen.resolutions;
		// VR starts off, so it ends up on only when a device is present and the saved flag is
		// true.
		VRSettings.enabled = false;

		if ( VRDevice.isPresent && vr_mode_is_on == true ) {
			print("VR Enabled");
			VRSettings.enabled = true;
			if(mirror.text == "Enable Mirror") {
				VRSettings.showDeviceView = false;
			} else {
				VRSettings.showDeviceView = true;
			}

			VRSettings.renderScale = renderScale.GetComponentInChildren<Slider>().value;
			VRSettings.renderViewportScale = viewportScale.GetComponentInChildren<Slider>().value;

			vr_mode_is_on = true;
			text.text = "Disable VR";
			vr_cam.SetActive( true );
			monitor_cam.GetComponent<AudioListener>().enabled = false;
			Screen.SetResolution( resolutions[resolutions.Length - 1].width, resolutions[resolutions.Length - 1].height, full_screen  );
		} else {
			print("VR Disabled");
			VRSettings.enabled = false;
			vr_mode_is_on = false;
			text.text = "Enable VR";
			vr_cam.SetActive( false );
			monitor_cam.GetComponent<AudioListener>().enabled = true;
			Screen.SetResolution( resolutions[resolutions.Length - 1].width, resolutions[resolutions.Length - 1].height, full_screen  );
		}
	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Decides from VRSettings.enabled, not from vr_mode_is_on. A save happens only when VR
	/// actually switches on or off; with no device found, nothing is saved and the flag is cleared.
	/// </summary>
	public void VRModeToggle() {
		if ( !VRSettings.enabled ) {
			if(VRDevice.isPresent) {
				print("VR Enabled "  + VRDevice.model);
				VRSettings.enabled = true;

				if(mirror.text == "Enable Mirror") {
					VRSettings.showDeviceView = false;
				} else {
					VRSettings.showDeviceView = true;
				}
				VRSettings.renderScale = renderScale.GetComponentInChildren<Slider>().value;
				VRSettings.renderViewportScale = viewportScale.GetComponentInChildren<Slider>().value;

				vr_mode_is_on = true;
				text.text = "Disable VR";
				vr_cam.SetActive( true );
				monitor_cam.GetComponent<AudioListener>().enabled = false;
				Screen.SetResolution( resolutions[resolutions.Length - 1].width, resolutions[resolutions.Length - 1].height, full_screen  );
				ES2.Save( true, "UserSettings.txt?tag=vr mode" );
			} else {
				print("no VR device found");
				vr_mode_is_on = false;
			}
		} else {
			print("VR Disabled");
			VRSettings.enabled = false;
			vr_mode_is_on = false;
			text.text = "Enable VR";
			vr_cam.SetActive( false );
			monitor_cam.GetComponent<AudioListener>().enabled = true;
			Screen.SetResolution( resolutions[resolutions.Length - 1].width, resolutions[resolutions.Length - 1].height, full_screen  );
			ES2.Save( false, "UserSettings.txt?tag=vr mode" );
		}
	}
	/// <summary>
	/// The text parameter hides the field of the same name and is the mirror button's own label.
	/// </summary>
	public void VRMirrorToggle( TextMeshProUGUI text ) {
		if(!VRSettings.showDeviceView) {
			VRSettings.showDeviceView = true;
			text.text = "Disable Mirror";
			ES2.Save( true, "UserSettings.txt?tag=vr mirror" );
		} else {
			VRSettings.showDeviceView = false;
			text.text = "Enable Mirror";
			ES2.Save( false, "UserSettings.txt?tag=vr mirror" );
		}
	}
	/// <summary>
	/// The label shows two decimals, so a slider value of 1.5 reads "Render Scale: 1.50"; the value
	/// is applied at once and saved.
	/// </summary>
	public void VRRenderScale( GameObject obj ) {
		float temp = obj.GetComponentInChildren<Slider>().value;
		obj.GetComponentInChildren<TextMeshProUGUI>().text = "Render Scale: " + temp.ToString("F2");
		VRSettings.renderScale = temp;
		ES2.Save( temp, "UserSettings.txt?tag=vr render scale" );
	}
	public void VRRenderViewportScale( GameObject obj ) {
		float temp = obj.GetComponentInChildren<Slider>().value;
		obj.GetComponentInChildren<TextMeshProUGUI>().text = "Viewport Scale: " + temp.ToString("F2");
		VRSettings.renderViewportScale = temp;
		ES2.Save( temp, "UserSettings.txt?tag=vr render viewport scale" );
	}
}
