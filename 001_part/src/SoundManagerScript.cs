/*
 * Plays the background music and positions the UI sound effects. Each frame, Update registers this
 * instance with the relay on the simulation master and fills in any missing camera references. It
 * then decides between VR and monitor mode, moves and toggles the music speakers to match, and
 * starts the next of six tracks once the active speaker (or both VR speakers) has stopped. The
 * Trigger methods move one shared effect speaker and play a clip with PlayOneShot, so overlapping
 * effects share one AudioSource placed wherever the last call put it. The volume setters turn a 0
 * to 100 value into decibels for named mixer parameters.
 */
using UnityEngine;
using UnityEngine.Audio;

public class SoundManagerScript : MonoBehaviour {

	public AudioMixer masterMixer;

	/// <summary>
	/// Single music source for monitor mode. In VR mode its AudioSource is disabled and it only
	/// follows the VR camera's position.
	/// </summary>
	public GameObject music_speak;
	/// <summary>
	/// The left and right VR speakers are switched on and off together and always get the same
	/// clip, started in the same frame.
	/// </summary>
	public GameObject left_music_speaker;
	public GameObject right_music_speaker;

	/// <summary>
	/// Shared source for every one-shot effect; each Trigger call moves it before playing.
	/// </summary>
	public GameObject ui_sound_effect_speaker;

	/// <summary>
	/// When left unassigned in the scene, this and monitor_cam are filled from Simulation_Master in
	/// Update.
	/// </summary>
	public GameObject vr_cam;
	public GameObject monitor_cam;
	/// <summary>
	/// When unassigned, VR state is read from the game settings instead.
	/// </summary>
	public VRModeScript vr_mode_script_link;

	public NewsPanelScript news_panel_script_link;

	/// <summary>
	/// Tracks play in order 1 to 6 and then wrap back to 1. Any other clip, including none, starts
	/// again at 1.
	/// </summary>
	public AudioClip music_track_1;
	public AudioClip music_track_2;
	public AudioClip music_track_3;
	public AudioClip music_track_4;
	public AudioClip music_track_5;
	public AudioClip music_track_6;

	public AudioClip button_hover;
	public AudioClip button_click;
	public AudioClip button_error;
	public AudioClip cash_spend;
	public AudioClip cash_receive;
	public AudioClip news_alert;
	public AudioClip ui_navigate;
	public AudioClip ui_investigate;
	public AudioClip ui_decline;
	public AudioClip ui_plink_accept;
	public AudioClip awaiting_response_sound;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// Runs every frame, so the relay is pointed at this instance again and the 2D blend is
		// reapplied each time.
		if (Globals.simulation_master != null) {

			Globals.simulation_master.GetComponent<SoundManagerRelayScript>().sound_manager_script_link = this;
			ui_sound_effect_speaker.GetComponent<AudioSource> ().spatialBlend = 0; // no 3D positioning, because GUI is a 2d screenspace overlay

			if (vr_cam == null)
				vr_cam = Globals.simulation_master.GetComponent<Simulation_Master>().vr_camera_rig;
			if (monitor_cam == null)
				monitor_cam = Globals.simulation_master.GetComponent<Simulation_Master>().monitor_camera_rig;
		}

		// VR state comes from vr_mode_script_link when it is set, otherwise from the game settings
		// on the simulation master. If neither is available, it stays false and the monitor path
		// is taken.
		bool using_vr = false;
		if (vr_mode_script_link == null) {
			if (Globals.simulation_master != null) {
				using_vr = Globals.simulation_master.GetComponent<Simulation_Master> ().game_settings_script_link.vr_mode_is_enabled;
			}
		} else {
			using_vr = vr_mode_script_link.vr_mode_is_on;
		}

		if (using_vr) {
			// In VR only the position is copied, not the rotation. Disabling the music speaker's
			// AudioSource stops it, and the two VR speakers carry the music instead.
			music_speak.transform.position = vr_cam.transform.position;
			left_music_speaker.SetActive(true);
			right_music_speaker.SetActive(true);
			music_speak.GetComponent<AudioSource> ().enabled = false;
		} else {
			// vr is disables
			if (monitor_cam != null) {
				// update position to be at current monitors player camera (or local netspectate camera)
				music_speak.transform.position = monitor_cam.transform.position;
				// The rotation is copied too in monitor mode. If monitor_cam is still null, this
				// block does nothing and the speakers keep their last state.
				music_speak.transform.rotation = monitor_cam.transform.rotation;
				left_music_speaker.SetActive(false);
				right_music_speaker.SetActive(false);
				music_speak.GetComponent<AudioSource> ().enabled = true;
			}
		}

		// VR is disabled - use normal music speaker. ELSE, use the two VR music speakers
		if (!using_vr) {
			// A stopped source counts as the end of a track. For example, if the clip is
			// music_track_3 and not playing, track 4 is loaded and started. A pause or stop made
			// elsewhere also advances the track on the next frame.
			if (music_speak.GetComponent<AudioSource> ().isPlaying == false) {
				if (music_speak.GetComponent<AudioSource> ().clip == music_track_1) {
					music_speak.GetComponent<AudioSource> ().clip = music_track_2;
					music_speak.GetComponent<AudioSource> ().Play ();
				} else if (music_speak.GetComponent<AudioSource> ().clip == music_track_2) {
					music_speak.GetComponent<AudioSource> ().clip = music_track_3;
					music_speak.GetComponent<AudioSource> ().Play ();
				} else if (music_speak.GetComponent<AudioSource> ().clip == music_track_3) {
					music_speak.GetComponent<AudioSource> ().clip = music_track_4;
					music_speak.GetComponent<AudioSource> ().Play ();
				} else if (music_speak.GetComponent<AudioSource> ().clip == music_track_4) {
					music_speak.GetComponent<AudioSource> ().clip = music_track_5;
					music_speak.GetComponent<AudioSource> ().Play ();
				} else if (music_speak.GetComponent<AudioSource> ().clip == music_track_5) {
					music_speak.GetComponent<AudioSource> ().clip = music_track_6;
					music_speak.GetComponent<AudioSource> ().Play ();
				} else {
					music_speak.GetComponent<AudioSource> ().clip = music_track_1;
					music_speak.GetComponent<AudioSource> ().Play ();
				}
			}
		} else {
			// Advances only when both VR speakers have stopped. The left speaker's clip alone
			// decides the next track, and both speakers are set to it so they stay in step.
			if (left_music_speaker.GetComponent<AudioSource> ().isPlaying == false && right_music_speaker.GetComponent<AudioSource> ().isPlaying == false) {
				if (left_music_speaker.GetComponent<AudioSource> ().clip == music_track_1) {
					left_music_speaker.GetComponent<AudioSource> ().clip = music_track_2;
					left_music_speaker.GetComponent<AudioSource> ().Play ();
					right_music_speaker.GetComponent<AudioSource> ().clip = music_track_2;
					right_music_speaker.GetComponent<AudioSource> ().Play ();
				} else if (left_music_speaker.GetComponent<AudioSource> ().clip == music_track_2) {
					left_music_speaker.GetComponent<AudioSource> ().clip = music_track_3;
					left_music_speaker.GetComponent<AudioSource> ().Play ();
					right_music_speaker.GetComponent<AudioSource> ().clip = music_track_3;
					right_music_speaker.GetComponent<AudioSource> ().Play ();
				} else if (left_music_speaker.GetComponent<AudioSource> ().clip == music_track_3) {
					left_music_speaker.GetComponent<AudioSource> ().clip = music_track_4;
					left_music_speaker.GetComponent<AudioSource> ().Play ();
					right_music_speaker.GetComponent<AudioSource> ().clip = music_track_4;
					right_music_speaker.GetComponent<AudioSource> ().Play ();
				} else if (left_music_speaker.GetComponent<AudioSource> ().clip == music_track_4) {
					left_music_speaker.GetComponent<AudioSource> ().clip = music_track_5;
					left_music_speaker.GetComponent<AudioSource> ().Play ();
					right_music_speaker.GetComponent<AudioSource> ().clip = music_track_5;
					right_music_speaker.GetComponent<AudioSource> ().Play ();
				} else if (left_music_speaker.GetComponent<AudioSource> ().clip == music_track_5) {
					left_music_speaker.GetComponent<AudioSource> ().clip = music_track_6;
					left_music_speaker.GetComponent<AudioSource> ().Play ();
					right_music_speaker.GetComponent<AudioSource> ().clip = music_track_6;
					right_music_speaker.GetComponent<AudioSource> ().Play ();
				} else {
					left_music_speaker.GetComponent<AudioSource> ().clip = music_track_1;
					left_music_speaker.GetComponent<AudioSource> ().Play ();
					right_music_speaker.GetComponent<AudioSource> ().clip = music_track_1;
					right_music_speaker.GetComponent<AudioSource> ().Play ();
				}
			}
		}
		
	}

	/// <summary>
	/// Matches the signature of AudioSettings.OnAudioConfigurationChanged. On a device change, the
	/// current configuration is reapplied with Reset. Play is then called on each music speaker
	/// that is active or enabled, which starts its current clip again from the beginning.
	/// </summary>
	public void OnAudioConfigurationChanged(bool deviceWasChanged)
	{
		if (deviceWasChanged) {
			var config = AudioSettings.GetConfiguration();
			
			AudioSettings.Reset(config);
		}

		if (left_music_speaker.activeSelf == true)
			left_music_speaker.GetComponent<AudioSource>().Play();

		if (right_music_speaker.activeSelf == true)
			right_music_speaker.GetComponent<AudioSource>().Play();

		if (music_speak.GetComponent<AudioSource> ().enabled == true)
			music_speak.GetComponent<AudioSource>().Play();
	}

	/// <summary>
	/// Maps a value from 0 to 100 to decibels relative to 100. For example, 100 gives 0 dB, 50
	/// gives 20 × log10(0.5) ≈ -6.02 dB, and 10 gives -20 dB. Zero would make Log10 return negative
	/// infinity, so it is set to -144 dB. Values above 100 give positive gain, and negative values
	/// give NaN.
	/// </summary>
	private float  LinearToDecibel(float linear)
	{
          
		float dB;

		if (linear != 0)
			dB = 20f * Mathf.Log10(linear/100.0f);
		else
			dB = -144f;
        return dB;
    }

	public void SetMusicVolume ( float level ) {
		// The mixer must expose a parameter with exactly this name; SetFloat returns false
		// otherwise, and that result is not checked.
		masterMixer.SetFloat ("Music_Volume", LinearToDecibel(level));
	}

	public void SetEffectsVolume ( float level ) {
		masterMixer.SetFloat ("Effect_Volume", LinearToDecibel(level));
	}

	public void SetVOIPVolume ( float level ) {

		masterMixer.SetFloat ("VO-IP_Volume", LinearToDecibel(level));
	}

	/// <summary>
	/// Moves the shared speaker to the button before playing. Update forces spatialBlend to 0, so
	/// once it has run, the position does not change how the sound is heard.
	/// </summary>
	public void TriggerButtonHover(GameObject button) {
		ui_sound_effect_speaker.transform.position = button.transform.position;
		ui_sound_effect_speaker.GetComponent<AudioSource> ().PlayOneShot (button_hover);
	}

	public void TriggerButtonClick(GameObject button) {
		ui_sound_effect_speaker.transform.position = button.transform.position;
		ui_sound_effect_speaker.GetComponent<AudioSource> ().PlayOneShot (button_click);
	}

	public void TriggerCashSpendSound(Vector3 position_of_spend) {
		ui_sound_effect_speaker.transform.position = position_of_spend;
		ui_sound_effect_speaker.GetComponent<AudioSource> ().PlayOneShot (cash_spend);
	}

	public void TriggerCashReceiveSound(Vector3 position_of_receive)
	{
		ui_sound_effect_speaker.transform.position = position_of_receive;
		ui_sound_effect_speaker.GetComponent<AudioSource> ().PlayOneShot (cash_receive);
	}

	public void TriggerUINavigateSound(Vector3 position_of_receive)
	{
		ui_sound_effect_speaker.transform.position = position_of_receive;
		ui_sound_effect_speaker.GetComponent<AudioSource> ().PlayOneShot (ui_navigate);
	}

	public void TriggerUIInvestigateSound(Vector3 position_of_receive)
	{
		ui_sound_effect_speaker.transform.position = position_of_receive;
		ui_sound_effect_speaker.GetComponent<AudioSource> ().PlayOneShot (ui_investigate);
	}

	public void TriggerUIDeclineSound(Vector3 position_of_receive)
	{
		ui_sound_effect_speaker.transform.position = position_of_receive;
		ui_sound_effect_speaker.GetComponent<AudioSource> ().PlayOneShot (ui_decline);
	}

	public void TriggerPlinkAcceptSound(Vector3 position_of_receive)
	{
		ui_sound_effect_speaker.transform.position = position_of_receive;
		ui_sound_effect_speaker.GetComponent<AudioSource> ().PlayOneShot (ui_plink_accept);
	}

	public void TriggerAwaitingResponseSound(Vector3 position_of_receive)
	{
		ui_sound_effect_speaker.transform.position = position_of_receive;
		ui_sound_effect_speaker.GetComponent<AudioSource> ().PlayOneShot (awaiting_response_sound);
	}

	/// <summary>
	/// Finds the news panel the first time it is needed, which requires Globals.simulation_master
	/// to be set. The index must lie within news_story_audio_clips or the array access throws.
	/// </summary>
	public void TriggerNewsAlertSound(int which_headline_audio_clip, GameObject obj)
	{
		if (news_panel_script_link == null)
		{
			news_panel_script_link = Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.news_panel.GetComponent<NewsPanelScript>();
		}

		ui_sound_effect_speaker.transform.position = obj.transform.position;

		ui_sound_effect_speaker.GetComponent<AudioSource> ().PlayOneShot (news_panel_script_link.news_story_audio_clips [which_headline_audio_clip]);
	}
}
