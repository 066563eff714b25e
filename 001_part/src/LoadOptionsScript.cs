/*
 * Loads the player's saved settings once, in Start, from tags in the Easy Save 2 file
 * UserSettings.txt. Each setting is pushed into the live systems (input control manager, sound
 * manager, voice script, game settings, Unity's Screen, QualitySettings and AudioListener) and
 * mirrored in the options-menu widgets. Each tag that is absent gets a fixed default through the
 * same steps. Whether Globals.simulation_master is set chooses the path: when set, links come from
 * the global objects and screen resolution only updates the dropdown; when null, new-game, lobby,
 * autosave and resolution settings are loaded and the resolution is applied. Many steps hand a
 * widget to the MenuScript on the same GameObject, so that component must be present.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DigitalRuby.PyroParticles;

public class LoadOptionsScript : MonoBehaviour
{
    /// <summary>
    /// The five manager links can be set in the Inspector, but Start overwrites them from the
    /// Globals objects whenever Globals.simulation_master is set. The blocks below use them
    /// directly, so whichever source fills them must do so before Start runs.
    /// </summary>
    public Game_Settings_Script game_settings_script_link;
    public SteamVoiceScript voice_script_link;
    public SoundManagerScript sound_manager_script_link;
    public InputControllManagerScript input_control_manager_script;
    public Localization_Manager_Script localization_manager_script;

    /// <summary>
    /// Each slider or toggle field here is a GameObject whose children hold a Slider and a
    /// TextMeshProUGUI label. Start finds both with GetComponentInChildren, so the first
    /// TextMeshProUGUI under the object is the one that gets the label text.
    /// </summary>
    public GameObject OptionsDustSlider;
    public GameObject OptionsCameraMoveSpeedSlider;
    public GameObject OptionsCameraPanSpeedSlider;
    public GameObject OptionsCameraZoomSpeedSlider;
    public GameObject OptionsBrightnessSlider;
    public GameObject OptionsCameraPositionMarker;
    public GameObject OptionsTooltips;
    public GameObject OptionsEdgeScrolling;
    public GameObject OptionsTooltipsDelaySlider;
    public GameObject OptionsMasterVolumeSlider;
    public GameObject OptionsMusicVolumeSlider;
    public GameObject OptionsVOIPVolumeSlider;
    public GameObject OptionsEffectsVolumeSlider;
    public GameObject OptionsPushToTalk;
    public GameObject OptionsPushToTalkKey;
    public GameObject OptionsFullScreen;
    public GameObject OptionsGraphicsSlider;
    public GameObject OptionsTextureSlider;
    public GameObject OptionsLightingSlider;
    public GameObject OptionsShadowsSlider;
    public GameObject OptionsParticalsSlider;
    public GameObject OptionsVSyncSlider;
    public GameObject OptionsQualitySlider;
    public GameObject GalaxySizeSlider;
    public GameObject StarsSlider;
    public GameObject CashSlider;
    public GameObject LoanSlider;
    public GameObject random_system_toggle;
    /// <summary>
    /// These text elements are written directly, with no child lookup. They are filled only on the
    /// path where Globals.simulation_master is null.
    /// </summary>
    public TextMeshProUGUI PlayerDifficulty;
    public TextMeshProUGUI AIDifficulty;
    public TextMeshProUGUI GameMode;
    public TextMeshProUGUI LobbyName;
    public TextMeshProUGUI Password;
    /// <summary>
    /// The key-binding fields are GameObjects whose child TextMeshProUGUI shows the bound KeyCode.
    /// Start writes the key into the input control manager and then rebuilds this label from it.
    /// </summary>
    public GameObject OptionsCameraMoveForwardKey;
    public GameObject OptionsCameraMoveBackKey;
    public GameObject OptionsCameraMoveLeftKey;
    public GameObject OptionsCameraMoveRightKey;
    public GameObject OptionsCameraPanLeftKey;
    public GameObject OptionsCameraPanRightKey;
    public GameObject OptionsCameraTiltUpKey;
    public GameObject OptionsCameraTiltDownKey;
    public GameObject OptionsCameraZoomInKey;
    public GameObject OptionsCameraZoomOutKey;
    public GameObject OptionsFastCameraMoveKey;
    public GameObject OptionsCameraResetKey;
    public GameObject OptionsToggleGamePausedKey;
    public GameObject OptionsToggleGameMenuKey;
    public GameObject OptionsToggleOrbitsKey;
    public GameObject OptionsToggleUIKey;
    /// <summary>
    /// Audio quality slider; Start does not write to it.
    /// </summary>
    public GameObject OptionsAudioQuailtySlider;
    public GameObject OptionsAutoSaveSlider;
    /// <summary>
    /// The dropdowns are filled by MenuScript's Get methods (OptionsLanguageGet,
    /// OptionsScreenResolutionGet) before Start assigns a saved index to value.
    /// </summary>
    public TMP_Dropdown OptionsSpeakConfig;
    public TMP_Dropdown OptionsScreenResolution;
    public TMP_Dropdown OptionsLanguage;
    /// <summary>
    /// Shows the lobby mode as a complete text line. It is written only when
    /// Globals.simulation_master is null.
    /// </summary>
    public TextMeshProUGUI LobbyModeText;
    /// <summary>
    /// Eight speaker modes in a fixed order, so an index selects a mode: 0 is Raw, 2 is Stereo, 5
    /// is Mode5point1, 7 is Prologic.
    /// </summary>
    AudioSpeakerMode[] speakerModes = new AudioSpeakerMode[]
    {
        AudioSpeakerMode.Raw,
        AudioSpeakerMode.Mono,
        AudioSpeakerMode.Stereo,
        AudioSpeakerMode.Quad,
        AudioSpeakerMode.Surround,
        AudioSpeakerMode.Mode5point1,
        AudioSpeakerMode.Mode7point1,
        AudioSpeakerMode.Prologic
    };


    // Start is called before the first frame update
    void Start()
    {
        // Start runs once and loads settings in a set order: language, then the labelled sliders
        // and toggles, audio, full screen, graphics, quality, new-game settings, key bindings, and
        // finally resolution, autosave and lobby mode. When Globals.simulation_master is set, the
        // links are pulled from the global objects. When it is null, they keep whatever the
        // Inspector assigned.
        if(Globals.simulation_master != null)
        {
            // Game settings must be fetched first, because the input control manager on the next
            // lines is taken from that same GameObject.
            game_settings_script_link = Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link;
            sound_manager_script_link = Globals.simulation_master.GetComponent<SoundManagerRelayScript>().sound_manager_script_link;
            input_control_manager_script = game_settings_script_link.GetComponent<InputControllManagerScript>();
            // The voice script lives on the networking manager rather than on the simulation
            // master, so it comes from Globals.networking_manager_ego.
            voice_script_link = Globals.networking_manager_ego.GetComponent<SteamVoiceScript>();
            localization_manager_script = Globals.localization_manager.GetComponent<Localization_Manager_Script>();
            // MenuScript gets the same localization and input manager instances as this script, so
            // its handlers and these loaders act on one shared state.
            gameObject.GetComponent<MenuScript>().localization_manager_script = Globals.localization_manager.GetComponent<Localization_Manager_Script>();
            gameObject.GetComponent<MenuScript>().input_control_manager_script = input_control_manager_script;
        }

        


        //Language
        if (ES2.Exists("UserSettings.txt?tag=language"))
        {
            // The saved language is an int index into the dropdown. It is assigned only after
            // OptionsLanguageGet has received the dropdown, then handed to OptionsLanguageSet.
            int Test = ES2.Load<int>("UserSettings.txt?tag=language");
            // The language block runs before every GetTranslation call below, so every label built
            // later in Start comes after OptionsLanguageSet has run.
            gameObject.GetComponent<MenuScript>().OptionsLanguageGet(OptionsLanguage);
            OptionsLanguage.value = Test;
            gameObject.GetComponent<MenuScript>().OptionsLanguageSet(OptionsLanguage.value);
            // The caption shows the localization manager's language value converted with ToString,
            // read after OptionsLanguageSet. It does not use the text of the selected dropdown
            // option.
            OptionsLanguage.captionText.text = Globals.localization_manager.GetComponent<Localization_Manager_Script>().language.ToString();
        }
        else
        {

            // With no saved language, the index comes from the localization manager's GetDefault
            // and then takes the same Get, value, Set and caption steps as the saved case.
            gameObject.GetComponent<MenuScript>().OptionsLanguageGet(OptionsLanguage);
            OptionsLanguage.value = Globals.localization_manager.GetComponent<Localization_Manager_Script>().GetDefault();
            gameObject.GetComponent<MenuScript>().OptionsLanguageSet(OptionsLanguage.value);
            OptionsLanguage.captionText.text = Globals.localization_manager.GetComponent<Localization_Manager_Script>().language.ToString();
        }

        //Dust
        if (ES2.Exists("UserSettings.txt?tag=galaxy dust"))
        {
            // The loaded int goes into game settings first; the label and slider then read it back
            // from there. The default is 100, written to the label, the slider and game settings.
            game_settings_script_link.galaxy_dust_1_to_100 = ES2.Load<int>("UserSettings.txt?tag=galaxy dust");
            OptionsDustSlider.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Galaxy Dust") + ": " + game_settings_script_link.galaxy_dust_1_to_100;
            // Unity's Slider clamps value to its min and max, and rounds it when wholeNumbers is
            // on. A saved value outside that range still reaches the settings field unchanged, but
            // the slider shows the clamped number.
            OptionsDustSlider.GetComponentInChildren<Slider>().value = game_settings_script_link.galaxy_dust_1_to_100;
        }
        else
        {
            OptionsDustSlider.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Galaxy Dust") + ": " + 100;
            OptionsDustSlider.GetComponentInChildren<Slider>().value = 100;
            game_settings_script_link.galaxy_dust_1_to_100 = 100;
        }

        //Brightness
        if (ES2.Exists("UserSettings.txt?tag=brightness"))
        {
            // Brightness is a float kept on the input control manager. For example, a saved 72.5
            // gives the label "Brightness: 72.5" and slider value 72.5. The default is 50.
            input_control_manager_script.Brightness = ES2.Load<float>("UserSettings.txt?tag=brightness");
            OptionsBrightnessSlider.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Brightness") + ": " + input_control_manager_script.Brightness;
            OptionsBrightnessSlider.GetComponentInChildren<Slider>().value = input_control_manager_script.Brightness;
        }
        else
        {
            OptionsBrightnessSlider.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Brightness") + ": " + 50;
            OptionsBrightnessSlider.GetComponentInChildren<Slider>().value = 50;
            input_control_manager_script.Brightness = 50;
        }

        //camera position marker
        if (ES2.Exists("UserSettings.txt?tag=camera position marker"))
        {
            // The label names the action a click would take, not the current state. When the
            // marker is on the text reads "Disable Camera Position Marker", when off "Enable ...".
            input_control_manager_script.CameraPositionMarker = ES2.Load<bool>("UserSettings.txt?tag=camera position marker");
            if (input_control_manager_script.CameraPositionMarker)
            {
                OptionsCameraPositionMarker.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Disable Camera Position Marker");
            }
            else
            {
                OptionsCameraPositionMarker.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Enable Camera Position Marker");
            }
        }
        else
        {
            // The default is on. Because the value was just set to true, the if below always picks
            // the "Disable" label in this branch.
            input_control_manager_script.CameraPositionMarker = true;
            if (input_control_manager_script.CameraPositionMarker)
            {
                OptionsCameraPositionMarker.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Disable Camera Position Marker");
            }
            else
            {
                OptionsCameraPositionMarker.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Enable Camera Position Marker");
            }
        }

        //tooltips
        if (ES2.Exists("UserSettings.txt?tag=tooltips"))
        {
            // Tooltips follow the same inverted-label rule: true shows "Disable Tooltips", false
            // shows "Enable Tooltips". A missing tag means enabled.
            input_control_manager_script.Tooltips = ES2.Load<bool>("UserSettings.txt?tag=tooltips");
            if (input_control_manager_script.Tooltips)
            {
                OptionsTooltips.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Disable Tooltips");
            }
            else
            {
                OptionsTooltips.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Enable Tooltips");
            }
        }
        else
        {
            input_control_manager_script.Tooltips = true;
            if (input_control_manager_script.Tooltips)
            {
                OptionsTooltips.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Disable Tooltips");
            }
            else
            {
                OptionsTooltips.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Enable Tooltips");
            }
        }

        //edge scrolling
        if (ES2.Exists("UserSettings.txt?tag=edge scrolling"))
        {
            // Edge scrolling uses the same pattern. A loaded true, and the missing-tag default
            // true, both give the "Disable Edge Scrolling" label.
            input_control_manager_script.EdgeScrolling = ES2.Load<bool>("UserSettings.txt?tag=edge scrolling");
            if (input_control_manager_script.EdgeScrolling)
            {
                OptionsEdgeScrolling.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Disable Edge Scrolling");
            }
            else
            {
                OptionsEdgeScrolling.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Enable Edge Scrolling");
            }
        }
        else
        {
            input_control_manager_script.EdgeScrolling = true;
            if (input_control_manager_script.EdgeScrolling)
            {
                OptionsEdgeScrolling.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Disable Edge Scrolling");
            }
            else
            {
                OptionsEdgeScrolling.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Enable Edge Scrolling");
            }
        }

        //tooltips delay
        if (ES2.Exists("UserSettings.txt?tag=tooltips delay"))
        {
            // The tooltip delay is loaded as a float and shown unformatted. The default is 50,
            // written to the label, the slider and the manager.
            input_control_manager_script.TooltipsDelay = ES2.Load<float>("UserSettings.txt?tag=tooltips delay");
            OptionsTooltipsDelaySlider.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Tooltips Delay") +  ": " + input_control_manager_script.TooltipsDelay;
            OptionsTooltipsDelaySlider.GetComponentInChildren<Slider>().value = input_control_manager_script.TooltipsDelay;
        }
        else
        {
            OptionsTooltipsDelaySlider.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Tooltips Delay") + ": " + 50;
            OptionsTooltipsDelaySlider.GetComponentInChildren<Slider>().value = 50;
            input_control_manager_script.TooltipsDelay = 50;
        }

        //Camera Move Speed
        if (ES2.Exists("UserSettings.txt?tag=camera move speed"))
        {
            input_control_manager_script.CameraMoveSpeed = ES2.Load<float>("UserSettings.txt?tag=camera move speed");
            // The label is built from three separate translations joined with spaces, then the
            // value. In English, a saved 45 reads "Camera Move Speed: 45".
            OptionsCameraMoveSpeedSlider.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Camera") + " " + localization_manager_script.GetTranslation("Move") + " " + localization_manager_script.GetTranslation("Speed") + ": " + input_control_manager_script.CameraMoveSpeed;
            OptionsCameraMoveSpeedSlider.GetComponentInChildren<Slider>().value = input_control_manager_script.CameraMoveSpeed;
        }
        else
        {
            // The default speed of 30 is written to the label, the slider and the manager. The pan
            // and zoom blocks below use the same 30.
            OptionsCameraMoveSpeedSlider.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Camera") + " " + localization_manager_script.GetTranslation("Move") + " " + localization_manager_script.GetTranslation("Speed") + ": " + 30;
            OptionsCameraMoveSpeedSlider.GetComponentInChildren<Slider>().value = 30;
            input_control_manager_script.CameraMoveSpeed = 30;
        }

        //Camera Pan Speed
        if (ES2.Exists("UserSettings.txt?tag=camera pan speed"))
        {
            // Pan speed uses the same float store and the same three-part label, with "Pan" in the
            // middle.
            input_control_manager_script.CameraPanSpeed = ES2.Load<float>("UserSettings.txt?tag=camera pan speed");
            OptionsCameraPanSpeedSlider.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Camera") + " " + localization_manager_script.GetTranslation("Pan") + " " + localization_manager_script.GetTranslation("Speed") + ": " + input_control_manager_script.CameraPanSpeed;
            OptionsCameraPanSpeedSlider.GetComponentInChildren<Slider>().value = input_control_manager_script.CameraPanSpeed;
        }
        else
        {
            OptionsCameraPanSpeedSlider.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Camera") + " " + localization_manager_script.GetTranslation("Pan") + " " + localization_manager_script.GetTranslation("Speed") + ": " + 30;
            OptionsCameraPanSpeedSlider.GetComponentInChildren<Slider>().value = 30;
            input_control_manager_script.CameraPanSpeed = 30;
        }

        //Camera Zoom Speed
        if (ES2.Exists("UserSettings.txt?tag=camera zoom speed"))
        {
            // Zoom speed works the same way, with "Zoom" as the middle word of the label.
            input_control_manager_script.CameraZoomSpeed = ES2.Load<float>("UserSettings.txt?tag=camera zoom speed");
            OptionsCameraZoomSpeedSlider.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Camera") + " " + localization_manager_script.GetTranslation("Zoom") + " " + localization_manager_script.GetTranslation("Speed") + ": " + input_control_manager_script.CameraZoomSpeed;
            OptionsCameraZoomSpeedSlider.GetComponentInChildren<Slider>().value = input_control_manager_script.CameraZoomSpeed;
        }
        else
        {
            OptionsCameraZoomSpeedSlider.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Camera") + " " + localization_manager_script.GetTranslation("Zoom") + " " + localization_manager_script.GetTranslation("Speed") + ": " + 30;
            OptionsCameraZoomSpeedSlider.GetComponentInChildren<Slider>().value = 30;
            input_control_manager_script.CameraZoomSpeed = 30;
        }

        //Master Volume
        if (ES2.Exists("UserSettings.txt?tag=master volume"))
        {
            // Master volume is stored as a 0 to 1 fraction and shown on a 0 to 100 scale. A saved
            // 0.75 sets AudioListener.volume to 0.75 and shows "Master Volume: 75" on a slider at
            // 75.
            float Test = ES2.Load<float>("UserSettings.txt?tag=master volume");
            OptionsMasterVolumeSlider.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Master Volume") + ": " + Test * 100;
            AudioListener.volume = Test;
            OptionsMasterVolumeSlider.GetComponentInChildren<Slider>().value = Test * 100;
        }
        else
        {
            // No saved master volume means 0.5: global volume 0.5, with 50 on the label and
            // slider. Nothing is written back to the file here.
            float TestZ = 0.5f;
            OptionsMasterVolumeSlider.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Master Volume") + ": " + TestZ * 100;
            AudioListener.volume = TestZ;
            OptionsMasterVolumeSlider.GetComponentInChildren<Slider>().value = TestZ * 100;
        }

        //Music Volume
        if (ES2.Exists("UserSettings.txt?tag=music volume"))
        {
            // Music volume, unlike master volume, is stored as an int on the slider's own scale.
            // The same number goes to the label, to SetMusicVolume and to the slider, so a saved
            // 30 is passed on as 30.
            int Test = ES2.Load<int>("UserSettings.txt?tag=music volume");
            OptionsMusicVolumeSlider.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Music Volume") + ": " + Test;
            sound_manager_script_link.SetMusicVolume(Test);
            OptionsMusicVolumeSlider.GetComponentInChildren<Slider>().value = Test;
        }
        else
        {
            int TestZ = 50;
            OptionsMusicVolumeSlider.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Music Volume") + ": " + TestZ;
            sound_manager_script_link.SetMusicVolume(TestZ);
            OptionsMusicVolumeSlider.GetComponentInChildren<Slider>().value = TestZ;
        }

        //Effects Volume
        if (ES2.Exists("UserSettings.txt?tag=effects volume"))
        {
            // Effects volume follows the music pattern: a stored int is passed unchanged to
            // SetEffectsVolume, with a default of 50.
            int Test = ES2.Load<int>("UserSettings.txt?tag=effects volume");
            OptionsEffectsVolumeSlider.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Effects Volume") + ": " + Test;
            sound_manager_script_link.SetEffectsVolume(Test);
            OptionsEffectsVolumeSlider.GetComponentInChildren<Slider>().value = Test;
        }
        else
        {
            int TestZ = 50;
            OptionsEffectsVolumeSlider.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Effects Volume") + ": " + TestZ;
            sound_manager_script_link.SetEffectsVolume(TestZ);
            OptionsEffectsVolumeSlider.GetComponentInChildren<Slider>().value = TestZ;
        }

        //VOIP Volume
        if (ES2.Exists("UserSettings.txt?tag=vo-ip volume"))
        {
            // VOIP volume uses the tag "vo-ip volume" and the same int pattern, ending in
            // SetVOIPVolume. The default is 50.
            int Test = ES2.Load<int>("UserSettings.txt?tag=vo-ip volume");
            OptionsVOIPVolumeSlider.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("VO-IP Volume") + ": " + Test;
            sound_manager_script_link.SetVOIPVolume(Test);
            OptionsVOIPVolumeSlider.GetComponentInChildren<Slider>().value = Test;
        }
        else
        {
            int TestZ = 50;
            OptionsVOIPVolumeSlider.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("VO-IP Volume") + ": " + TestZ;
            sound_manager_script_link.SetVOIPVolume(TestZ);
            OptionsVOIPVolumeSlider.GetComponentInChildren<Slider>().value = TestZ;
        }

        //Push to talk
        if (ES2.Exists("UserSettings.txt?tag=push to talk"))
        {
            // The flag picks the voice mode label: true shows "Push-To-Talk" and false shows
            // "Voice Activation". With no saved tag, push-to-talk is on.
            voice_script_link.push_to_talk = ES2.Load<bool>("UserSettings.txt?tag=push to talk");
            if (voice_script_link.push_to_talk)
            {
                OptionsPushToTalk.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Push-To-Talk");
            }
            else
            {
                OptionsPushToTalk.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Voice Activation");
            }
        }
        else
        {
            voice_script_link.push_to_talk = true;
            if (voice_script_link.push_to_talk)
            {
                OptionsPushToTalk.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Push-To-Talk");
            }
            else
            {
                OptionsPushToTalk.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Voice Activation");
            }
        }

        //Push to talk key
        if (ES2.Exists("UserSettings.txt?tag=push to talk key"))
        {
            // The key is loaded as a KeyCode, and the label shows its enum name. With the default
            // KeyCode.Space the label ends in "Key: Space".
            voice_script_link.push_to_talk_key = ES2.Load<KeyCode>("UserSettings.txt?tag=push to talk key");
            OptionsPushToTalkKey.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Push-To-Talk") + " " + localization_manager_script.GetTranslation("Key") + ": " + voice_script_link.push_to_talk_key;
        }
        else
        {
            voice_script_link.push_to_talk_key = KeyCode.Space;
            OptionsPushToTalkKey.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Push-To-Talk") + " " + localization_manager_script.GetTranslation("Key") + ": " + voice_script_link.push_to_talk_key;
        }

        //Full Screen
        if (ES2.Exists("UserSettings.txt?tag=full screen"))
        {
            // Full screen is applied to Screen immediately, before the resolution block further
            // down. That block then passes the same full-screen choice on to SetResolution.
            bool Test = ES2.Load<bool>("UserSettings.txt?tag=full screen");
            // True sets the "Full Screen" label and Screen.fullScreen; false sets "Windowed" and
            // clears it.
            if (Test)
            {
                OptionsFullScreen.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Full Screen");
                Screen.fullScreen = true;
            }
            else
            {
                OptionsFullScreen.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Windowed");
                Screen.fullScreen = false;
            }
        }
        else
        {
            // TestTY is always true, so a missing tag always leads to full screen. No windowed
            // branch runs here.
            bool TestTY = true;
            if (TestTY)
            {
                OptionsFullScreen.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Full Screen");
                Screen.fullScreen = true;
            }
        }

        //graphics
		QualitySettings.SetQualityLevel(6, false);
        // The call just above sets quality level 6 without expensive changes, before the five
        // detail sliders are loaded. The saved quality level is applied only after them. Each
        // detail slider gets its value first, and then its GameObject is passed to the matching
        // MenuScript update method. Only the GameObject is passed, not the number.
        if (ES2.Exists("UserSettings.txt?tag=graphics level"))
        {
            int Test = ES2.Load<int>("UserSettings.txt?tag=graphics level");
            OptionsGraphicsSlider.GetComponentInChildren<Slider>().value = Test;
            gameObject.GetComponent<MenuScript>().OptionsGraphicsSliderUpdate(OptionsGraphicsSlider);
        }
        else
        {
            // With no saved graphics level, 5 is used. Texture, lighting, shadows and particles
            // also default to 5.
            int TestZ= 5;
            OptionsGraphicsSlider.GetComponentInChildren<Slider>().value = TestZ;
            gameObject.GetComponent<MenuScript>().OptionsGraphicsSliderUpdate(OptionsGraphicsSlider);
        }

        //texture
        if (ES2.Exists("UserSettings.txt?tag=texture level"))
        {
            // Texture level is set on its slider and then passed to OptionsTextureSliderUpdate, in
            // the same order as the graphics block.
            int Test = ES2.Load<int>("UserSettings.txt?tag=texture level");
            OptionsTextureSlider.GetComponentInChildren<Slider>().value = Test;
            gameObject.GetComponent<MenuScript>().OptionsTextureSliderUpdate(OptionsTextureSlider);
        }
        else
        {
            int TestZ = 5;
            OptionsTextureSlider.GetComponentInChildren<Slider>().value = TestZ;
            gameObject.GetComponent<MenuScript>().OptionsTextureSliderUpdate(OptionsTextureSlider);
        }

        //lighting
        if (ES2.Exists("UserSettings.txt?tag=lighting level"))
        {
            // Lighting level follows the same load, set slider, call update order, using
            // OptionsLightingSliderUpdate.
            int Test = ES2.Load<int>("UserSettings.txt?tag=lighting level");
            OptionsLightingSlider.GetComponentInChildren<Slider>().value = Test;
            gameObject.GetComponent<MenuScript>().OptionsLightingSliderUpdate(OptionsLightingSlider);
        }
        else
        {
            int TestZ = 5;
            OptionsLightingSlider.GetComponentInChildren<Slider>().value = TestZ;
            gameObject.GetComponent<MenuScript>().OptionsLightingSliderUpdate(OptionsLightingSlider);
        }

        //shadows
        if (ES2.Exists("UserSettings.txt?tag=shadows level"))
        {
            // Shadows level is handled the same way, through OptionsShadowsSliderUpdate.
            int Test = ES2.Load<int>("UserSettings.txt?tag=shadows level");
            OptionsShadowsSlider.GetComponentInChildren<Slider>().value = Test;
            gameObject.GetComponent<MenuScript>().OptionsShadowsSliderUpdate(OptionsShadowsSlider);
        }
        else
        {
            int TestZ = 5;
            OptionsShadowsSlider.GetComponentInChildren<Slider>().value = TestZ;
            gameObject.GetComponent<MenuScript>().OptionsShadowsSliderUpdate(OptionsShadowsSlider);
        }

        //particals
        if (ES2.Exists("UserSettings.txt?tag=particals level"))
        {
            // Particle level uses the "particals level" tag and OptionsParticalsSliderUpdate,
            // spelled as they stand.
            int Test = ES2.Load<int>("UserSettings.txt?tag=particals level");
            OptionsParticalsSlider.GetComponentInChildren<Slider>().value = Test;
            gameObject.GetComponent<MenuScript>().OptionsParticalsSliderUpdate(OptionsParticalsSlider);
        }
        else
        {
            int TestZ = 5;
            OptionsParticalsSlider.GetComponentInChildren<Slider>().value = TestZ;
            gameObject.GetComponent<MenuScript>().OptionsParticalsSliderUpdate(OptionsParticalsSlider);
        }

        //v sync
        if (ES2.Exists("UserSettings.txt?tag=vsync level"))
        {
            // VSync differs from the other detail sliders only in its default, 0 instead of 5.
            int Test = ES2.Load<int>("UserSettings.txt?tag=vsync level");
            OptionsVSyncSlider.GetComponentInChildren<Slider>().value = Test;
            gameObject.GetComponent<MenuScript>().OptionsVSyncSliderUpdate(OptionsVSyncSlider);
        }
        else
        {
            int TestZ = 0;
            OptionsVSyncSlider.GetComponentInChildren<Slider>().value = TestZ;
            gameObject.GetComponent<MenuScript>().OptionsVSyncSliderUpdate(OptionsVSyncSlider);
        }

        //quality
        if (ES2.Exists("UserSettings.txt?tag=quality level"))
        {
            // The saved quality index is applied with expensive changes enabled, and its name
            // comes from QualitySettings.names. An index at or past the length of that array
            // throws on the name lookup, and Start stops before the later settings load.
            int Test = ES2.Load<int>("UserSettings.txt?tag=quality level");
            QualitySettings.SetQualityLevel(Test, true);
            OptionsQualitySlider.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Quality") + ": " + QualitySettings.names[Test];
            OptionsQualitySlider.GetComponentInChildren<Slider>().value = Test;

            // Only index 6 shows MenuScript's Custom_Graphics_Settings object. For example, a
            // saved 2 hides it and a saved 6 shows it.
            if(Test == 6)
            {
                gameObject.GetComponent<MenuScript>().Custom_Graphics_Settings.SetActive(true);
            }
            else
            {
                gameObject.GetComponent<MenuScript>().Custom_Graphics_Settings.SetActive(false);
            }
        }
        else
        {
            // The default quality is 6, so a first run shows the Custom_Graphics_Settings object.
            // TestZ is fixed at 6, so the else branch never runs here.
            int TestZ = 6;
            QualitySettings.SetQualityLevel(TestZ, true);
            OptionsQualitySlider.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Quality") + ": " + QualitySettings.names[TestZ];
            OptionsQualitySlider.GetComponentInChildren<Slider>().value = TestZ;

            if (TestZ == 6)
            {
                gameObject.GetComponent<MenuScript>().Custom_Graphics_Settings.SetActive(true);
            }
            else
            {
                gameObject.GetComponent<MenuScript>().Custom_Graphics_Settings.SetActive(false);
            }
        }

        //Galaxy Size slider
        if(Globals.simulation_master == null)
        {
            //Galaxy size
            if (ES2.Exists("UserSettings.txt?tag=galaxy size"))
            {
                // This whole new-game block runs only when Globals.simulation_master is null.
                // Galaxy size is a float that sets only the slider value. Neither branch writes
                // the slider's label here.
                float Test = ES2.Load<float>("UserSettings.txt?tag=galaxy size");
                GalaxySizeSlider.GetComponentInChildren<Slider>().value = Test;
            }
            else
            {
                // With no saved galaxy size, the slider starts at 25000.
                float TestZ = 25000;
                GalaxySizeSlider.GetComponentInChildren<Slider>().value = TestZ;
            }

            //Stars
            if (ES2.Exists("UserSettings.txt?tag=stars"))
            {
                // The star count is stored as a float and printed unformatted, so a saved 40 shows
                // "Stars: 40". The default is 35.
                float Test = ES2.Load<float>("UserSettings.txt?tag=stars");
                StarsSlider.GetComponentInChildren<Slider>().value = Test;
                StarsSlider.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Stars") + ": " + Test;
            }
            else
            {
                float TestZ = 35;
                StarsSlider.GetComponentInChildren<Slider>().value = TestZ;
                StarsSlider.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Stars") + ": " + TestZ;
            }

            //Cash
            if (ES2.Exists("UserSettings.txt?tag=cash"))
            {
                // The cash label puts a dollar sign before the raw float, so the default 300000
                // shows "Cash: $300000".
                float Test = ES2.Load<float>("UserSettings.txt?tag=cash");
                CashSlider.GetComponentInChildren<Slider>().value = Test;
                CashSlider.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Cash") + ": $" + Test;
            }
            else
            {
                float TestZ = 300000;
                CashSlider.GetComponentInChildren<Slider>().value = TestZ;
                CashSlider.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Cash") + ": $" + TestZ;
            }

            //random systems
            if (ES2.Exists("UserSettings.txt?tag=random_starting_system"))
            {
                // With no saved tag the toggle keeps its scene state. Setting isOn to a different
                // value fires the Toggle's onValueChanged event.
                bool Test = ES2.Load<bool>("UserSettings.txt?tag=random_starting_system");
                random_system_toggle.GetComponent<Toggle>().isOn = Test;
            }

            //Loan
            if (ES2.Exists("UserSettings.txt?tag=loan"))
            {
                // The loan uses the same "$" label as cash. The default is 0, passed to the slider
                // as the literal 0 and to the label as TestZ.
                float Test = ES2.Load<float>("UserSettings.txt?tag=loan");
                LoanSlider.GetComponentInChildren<Slider>().value = Test;
                LoanSlider.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Loan") + ": $" + Test;
            }
            else
            {
                float TestZ = 0;
                LoanSlider.GetComponentInChildren<Slider>().value = 0;
                LoanSlider.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Loan") + ": $" + TestZ;
            }


            //player difficulty
            if (ES2.Exists("UserSettings.txt?tag=player difficulty"))
            {
                // The difficulty is saved as an int and cast to Constants.Difficulty. An int that
                // matches none of the four cases reaches default, which leaves the label and game
                // settings untouched.
                Constants.Difficulty player_difficulty_to_load = (Constants.Difficulty)ES2.Load<int>("UserSettings.txt?tag=player difficulty");

                switch(player_difficulty_to_load)
                {
                    // Each case does two things: it writes the translated label, and it calls
                    // ChangePlayerDifficultyForCustomGame with the same enum value, so the label
                    // and the settings agree.
                    case Constants.Difficulty.difficulty_easy:
                        PlayerDifficulty.text = localization_manager_script.GetTranslation("Player Difficulty") + ": " + localization_manager_script.GetTranslation("Easy");
                        game_settings_script_link.ChangePlayerDifficultyForCustomGame(Constants.Difficulty.difficulty_easy);
                        break;
                    case Constants.Difficulty.difficulty_normal:
                        PlayerDifficulty.text = localization_manager_script.GetTranslation("Player Difficulty") + ": " + localization_manager_script.GetTranslation("Normal");
                        game_settings_script_link.ChangePlayerDifficultyForCustomGame(Constants.Difficulty.difficulty_normal);
                        break;
                    case Constants.Difficulty.difficulty_hard:
                        PlayerDifficulty.text = localization_manager_script.GetTranslation("Player Difficulty") + ": " + localization_manager_script.GetTranslation("Hard");
                        game_settings_script_link.ChangePlayerDifficultyForCustomGame(Constants.Difficulty.difficulty_hard);
                        break;
                    case Constants.Difficulty.difficulty_unfair:
                        PlayerDifficulty.text = localization_manager_script.GetTranslation("Player Difficulty") + ": " + localization_manager_script.GetTranslation("Unfair");
                        game_settings_script_link.ChangePlayerDifficultyForCustomGame(Constants.Difficulty.difficulty_unfair);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // With no saved player difficulty, Easy is used for both the label and the game
                // settings call.
                PlayerDifficulty.text = localization_manager_script.GetTranslation("Player Difficulty") + ": " + localization_manager_script.GetTranslation("Easy");
                game_settings_script_link.ChangePlayerDifficultyForCustomGame(Constants.Difficulty.difficulty_easy);
            }

            //ai difficulty
            if (ES2.Exists("UserSettings.txt?tag=ai difficulty"))
            {
                // AI difficulty repeats the player pattern, with the same int cast and a no-op
                // default for values outside the four cases. The calls go to
                // ChangeAIDifficultyForCustomGame.
                Constants.Difficulty ai_difficulty_to_load = (Constants.Difficulty)ES2.Load<int>("UserSettings.txt?tag=ai difficulty");

                switch (ai_difficulty_to_load)
                {
                    case Constants.Difficulty.difficulty_easy:
                        AIDifficulty.text = localization_manager_script.GetTranslation("AI Difficulty") + ": " + localization_manager_script.GetTranslation("Easy");
                        game_settings_script_link.ChangeAIDifficultyForCustomGame(Constants.Difficulty.difficulty_easy);
                        break;
                    case Constants.Difficulty.difficulty_normal:
                        AIDifficulty.text = localization_manager_script.GetTranslation("AI Difficulty") + ": " + localization_manager_script.GetTranslation("Normal");
                        game_settings_script_link.ChangeAIDifficultyForCustomGame(Constants.Difficulty.difficulty_normal);
                        break;
                    case Constants.Difficulty.difficulty_hard:
                        AIDifficulty.text = localization_manager_script.GetTranslation("AI Difficulty") + ": " + localization_manager_script.GetTranslation("Hard");
                        game_settings_script_link.ChangeAIDifficultyForCustomGame(Constants.Difficulty.difficulty_hard);
                        break;
                    case Constants.Difficulty.difficulty_unfair:
                        AIDifficulty.text = localization_manager_script.GetTranslation("AI Difficulty") + ": " + localization_manager_script.GetTranslation("Unfair");
                        game_settings_script_link.ChangeAIDifficultyForCustomGame(Constants.Difficulty.difficulty_unfair);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // With no saved AI difficulty, Easy is used, just as for the player.
                AIDifficulty.text = localization_manager_script.GetTranslation("AI Difficulty") + ": " + localization_manager_script.GetTranslation("Easy");
                game_settings_script_link.ChangeAIDifficultyForCustomGame(Constants.Difficulty.difficulty_easy);
            }

            //gamemode
            if (ES2.Exists("UserSettings.txt?tag=game mode"))
            {
                // The mode is a bool: false is Casual and true is Competitive. The same bool is
                // passed to SetGamemode.
                bool game_mode_to_load = ES2.Load<bool>("UserSettings.txt?tag=game mode");
                if (!game_mode_to_load)
                {
                    GameMode.text = localization_manager_script.GetTranslation("Game Mode") + ": " + localization_manager_script.GetTranslation("Casual");
                    game_settings_script_link.SetGamemode(false);
                }
                else
                {
                    GameMode.text = localization_manager_script.GetTranslation("Game Mode") + ": " + localization_manager_script.GetTranslation("Competitive");
                    game_settings_script_link.SetGamemode(true);
                }
            }
            else
            {
                // With no saved mode, Casual is used, and SetGamemode gets false.
                GameMode.text = localization_manager_script.GetTranslation("Game Mode") + ": " + localization_manager_script.GetTranslation("Casual");
                game_settings_script_link.SetGamemode(false);
            }

            //lobby name
            if (ES2.Exists("UserSettings.txt?tag=lobby name"))
            {
                // The lobby name is written only when saved. Otherwise the text element keeps its
                // scene value.
                string lobby_name_to_load = ES2.Load<string>("UserSettings.txt?tag=lobby name");
                LobbyName.text = lobby_name_to_load;
            }

            //lobby password
            if (ES2.Exists("UserSettings.txt?tag=lobby password"))
            {
                // The loaded password string goes straight into the Password text element as is.
                // With no tag, that text is left untouched.
                string password_to_load = ES2.Load<string>("UserSettings.txt?tag=lobby password");
                Password.text = password_to_load;
            }
        }
        


        //camera move forward key
        if (ES2.Exists("UserSettings.txt?tag=camera move forward key"))
        {
            // The key bindings run on both paths. Their labels are fixed English strings rather
            // than GetTranslation results, followed by the KeyCode name, for example "Move Camera
            // Forward Key: W".
            input_control_manager_script.CameraMoveForwardKey = ES2.Load<KeyCode>("UserSettings.txt?tag=camera move forward key");
            OptionsCameraMoveForwardKey.GetComponentInChildren<TextMeshProUGUI>().text = "Move Camera Forward Key: " + input_control_manager_script.CameraMoveForwardKey;
        }
        else
        {
            // The move defaults form W, A, S, D: forward W here, back S, left A and right D in the
            // next blocks.
            input_control_manager_script.CameraMoveForwardKey = KeyCode.W;
            OptionsCameraMoveForwardKey.GetComponentInChildren<TextMeshProUGUI>().text = "Move Camera Forward Key: " + input_control_manager_script.CameraMoveForwardKey;
        }

        //camera move back key
        if (ES2.Exists("UserSettings.txt?tag=camera move back key"))
        {
            input_control_manager_script.CameraMoveBackKey = ES2.Load<KeyCode>("UserSettings.txt?tag=camera move back key");
            OptionsCameraMoveBackKey.GetComponentInChildren<TextMeshProUGUI>().text = "Move Camera Back Key: " + input_control_manager_script.CameraMoveBackKey;
        }
        else
        {
            input_control_manager_script.CameraMoveBackKey = KeyCode.S;
            OptionsCameraMoveBackKey.GetComponentInChildren<TextMeshProUGUI>().text = "Move Camera Back Key: " + input_control_manager_script.CameraMoveBackKey;
        }

        //camera move left key
        if (ES2.Exists("UserSettings.txt?tag=camera move left key"))
        {
            input_control_manager_script.CameraMoveLeftKey = ES2.Load<KeyCode>("UserSettings.txt?tag=camera move left key");
            OptionsCameraMoveLeftKey.GetComponentInChildren<TextMeshProUGUI>().text = "Move Camera Left Key: " + input_control_manager_script.CameraMoveLeftKey;
        }
        else
        {
            input_control_manager_script.CameraMoveLeftKey = KeyCode.A;
            OptionsCameraMoveLeftKey.GetComponentInChildren<TextMeshProUGUI>().text = "Move Camera Left Key: " + input_control_manager_script.CameraMoveLeftKey;
        }

        //camera move right
        if (ES2.Exists("UserSettings.txt?tag=camera move right key"))
        {
            input_control_manager_script.CameraMoveRightKey = ES2.Load<KeyCode>("UserSettings.txt?tag=camera move right key");
            OptionsCameraMoveRightKey.GetComponentInChildren<TextMeshProUGUI>().text = "Move Camera Right Key: " + input_control_manager_script.CameraMoveRightKey;
        }
        else
        {
            input_control_manager_script.CameraMoveRightKey = KeyCode.D;
            OptionsCameraMoveRightKey.GetComponentInChildren<TextMeshProUGUI>().text = "Move Camera Right Key: " + input_control_manager_script.CameraMoveRightKey;
        }

        //pan camera left 
        if (ES2.Exists("UserSettings.txt?tag=camera pan left key"))
        {
            // Pan uses Q for left and E for right. Tilt below uses R for up and F for down.
            input_control_manager_script.CameraPanLeftKey = ES2.Load<KeyCode>("UserSettings.txt?tag=camera pan left key");
            OptionsCameraPanLeftKey.GetComponentInChildren<TextMeshProUGUI>().text = "Pan Camera Left Key: " + input_control_manager_script.CameraPanLeftKey;
        }
        else
        {
            input_control_manager_script.CameraPanLeftKey = KeyCode.Q;
            OptionsCameraPanLeftKey.GetComponentInChildren<TextMeshProUGUI>().text = "Pan Camera Left Key: " + input_control_manager_script.CameraPanLeftKey;
        }

        //pan camera right key
        if (ES2.Exists("UserSettings.txt?tag=camera pan right key"))
        {
            input_control_manager_script.CameraPanRightKey = ES2.Load<KeyCode>("UserSettings.txt?tag=camera pan right key");
            OptionsCameraPanRightKey.GetComponentInChildren<TextMeshProUGUI>().text = "Pan Camera Right Key: " + input_control_manager_script.CameraPanRightKey;
        }
        else
        {
            input_control_manager_script.CameraPanRightKey = KeyCode.E;
            OptionsCameraPanRightKey.GetComponentInChildren<TextMeshProUGUI>().text = "Pan Camera Right Key: " + input_control_manager_script.CameraPanRightKey;
        }

        //camera tilt up key
        if (ES2.Exists("UserSettings.txt?tag=camera tilt up key"))
        {
            input_control_manager_script.CameraTiltUpKey = ES2.Load<KeyCode>("UserSettings.txt?tag=camera tilt up key");
            OptionsCameraTiltUpKey.GetComponentInChildren<TextMeshProUGUI>().text = "Tilt Camera Up Key: " + input_control_manager_script.CameraTiltUpKey;
        }
        else
        {
            input_control_manager_script.CameraTiltUpKey = KeyCode.R;
            OptionsCameraTiltUpKey.GetComponentInChildren<TextMeshProUGUI>().text = "Tilt Camera Up Key: " + input_control_manager_script.CameraTiltUpKey;
        }

        //camera tilt down key
        if (ES2.Exists("UserSettings.txt?tag=camera tilt down key"))
        {
            input_control_manager_script.CameraTiltDownKey = ES2.Load<KeyCode>("UserSettings.txt?tag=camera tilt down key");
            OptionsCameraTiltDownKey.GetComponentInChildren<TextMeshProUGUI>().text = "Tilt Camera Down Key: " + input_control_manager_script.CameraTiltDownKey;
        }
        else
        {
            input_control_manager_script.CameraTiltDownKey = KeyCode.F;
            OptionsCameraTiltDownKey.GetComponentInChildren<TextMeshProUGUI>().text = "Tilt Camera Down Key: " + input_control_manager_script.CameraTiltDownKey;
        }

        //camera zoom in
        if (ES2.Exists("UserSettings.txt?tag=camera zoom in key"))
        {
            // Zoom in defaults to Z and zoom out to X.
            input_control_manager_script.CameraZoomInKey = ES2.Load<KeyCode>("UserSettings.txt?tag=camera zoom in key");
            OptionsCameraZoomInKey.GetComponentInChildren<TextMeshProUGUI>().text = "Zoom Camera In Key: " + input_control_manager_script.CameraZoomInKey;
        }
        else
        {
            input_control_manager_script.CameraZoomInKey = KeyCode.Z;
            OptionsCameraZoomInKey.GetComponentInChildren<TextMeshProUGUI>().text = "Zoom Camera In Key: " + input_control_manager_script.CameraZoomInKey;
        }

        //camera zoom out
        if (ES2.Exists("UserSettings.txt?tag=camera zoom out key"))
        {
            input_control_manager_script.CameraZoomOutKey = ES2.Load<KeyCode>("UserSettings.txt?tag=camera zoom out key");
            OptionsCameraZoomOutKey.GetComponentInChildren<TextMeshProUGUI>().text = "Zoom Camera Out Key: " + input_control_manager_script.CameraZoomOutKey;
        }
        else
        {
            input_control_manager_script.CameraZoomOutKey = KeyCode.X;
            OptionsCameraZoomOutKey.GetComponentInChildren<TextMeshProUGUI>().text = "Zoom Camera Out Key: " + input_control_manager_script.CameraZoomOutKey;
        }

        //fast camera move key
        if (ES2.Exists("UserSettings.txt?tag=fast camera move key"))
        {
            // Fast camera move defaults to KeyCode.LeftShift, which the label shows as
            // "LeftShift".
            input_control_manager_script.FastCameraMoveKey = ES2.Load<KeyCode>("UserSettings.txt?tag=fast camera move key");
            OptionsFastCameraMoveKey.GetComponentInChildren<TextMeshProUGUI>().text = "Fast Camera Move Key: " + input_control_manager_script.FastCameraMoveKey;
        }
        else
        {
            input_control_manager_script.FastCameraMoveKey = KeyCode.LeftShift;
            OptionsFastCameraMoveKey.GetComponentInChildren<TextMeshProUGUI>().text = "Fast Camera Move Key: " + input_control_manager_script.FastCameraMoveKey;
        }

        //camera reset key
        if (ES2.Exists("UserSettings.txt?tag=camera reset key"))
        {
            // Camera reset defaults to C.
            input_control_manager_script.CameraResetKey = ES2.Load<KeyCode>("UserSettings.txt?tag=camera reset key");
            OptionsCameraResetKey.GetComponentInChildren<TextMeshProUGUI>().text = "Camera Reset Key: " + input_control_manager_script.CameraResetKey;
        }
        else
        {
            input_control_manager_script.CameraResetKey = KeyCode.C;
            OptionsCameraResetKey.GetComponentInChildren<TextMeshProUGUI>().text = "Camera Reset Key: " + input_control_manager_script.CameraResetKey;
        }

        //toggle game paused key
        if (ES2.Exists("UserSettings.txt?tag=toggle game paused key"))
        {
            // Pause defaults to KeyCode.Space, the same default given to the push-to-talk key
            // above.
            input_control_manager_script.ToggleGamePausedKey = ES2.Load<KeyCode>("UserSettings.txt?tag=toggle game paused key");
            OptionsToggleGamePausedKey.GetComponentInChildren<TextMeshProUGUI>().text = "Toggle Game Paused Key: " + input_control_manager_script.ToggleGamePausedKey;
        }
        else
        {
            input_control_manager_script.ToggleGamePausedKey = KeyCode.Space;
            OptionsToggleGamePausedKey.GetComponentInChildren<TextMeshProUGUI>().text = "Toggle Game Paused Key: " + input_control_manager_script.ToggleGamePausedKey;
        }

        //toggle game menu key
        if (ES2.Exists("UserSettings.txt?tag=toggle game menu key"))
        {
            // The game menu toggle defaults to Escape.
            input_control_manager_script.ToggleGameMenuKey = ES2.Load<KeyCode> ("UserSettings.txt?tag=toggle game menu key");
            OptionsToggleGameMenuKey.GetComponentInChildren<TextMeshProUGUI> ().text = "Toggle Game Menu Key: " +  input_control_manager_script.ToggleGameMenuKey;
        }
        else
        {
            input_control_manager_script.ToggleGameMenuKey = KeyCode.Escape;
            OptionsToggleGameMenuKey.GetComponentInChildren<TextMeshProUGUI> ().text = "Toggle Game Menu Key: " + input_control_manager_script.ToggleGameMenuKey;
        }

        //toggle orbits key
        if (ES2.Exists("UserSettings.txt?tag=toggle orbit lines key"))
        {
            // The tag and the manager field say "orbit lines", while the label text says "orbits".
            // The default key is O.
            input_control_manager_script.ToggleOrbitLinesKey = ES2.Load<KeyCode>("UserSettings.txt?tag=toggle orbit lines key");
            OptionsToggleOrbitsKey.GetComponentInChildren<TextMeshProUGUI>().text = "Toggle orbits Key: " + input_control_manager_script.ToggleOrbitLinesKey;
        }
        else
        {
            input_control_manager_script.ToggleOrbitLinesKey = KeyCode.O;
            OptionsToggleOrbitsKey.GetComponentInChildren<TextMeshProUGUI>().text = "Toggle orbits Key: " + input_control_manager_script.ToggleOrbitLinesKey;
        }
        
        //toggle ui key
        if (ES2.Exists("UserSettings.txt?tag=toggle ui key"))
        {
            // The UI toggle defaults to I.
            input_control_manager_script.ToggleUIKey = ES2.Load<KeyCode>("UserSettings.txt?tag=toggle ui key");
            OptionsToggleUIKey.GetComponentInChildren<TextMeshProUGUI>().text = "Toggle UI Key: " + input_control_manager_script.ToggleUIKey;
        }
        else
        {
            input_control_manager_script.ToggleUIKey = KeyCode.I;
            OptionsToggleUIKey.GetComponentInChildren<TextMeshProUGUI>().text = "Toggle UI Key: " + input_control_manager_script.ToggleUIKey;
        }

        


        //companion game settings
        if (Globals.simulation_master != null)
        {
            //Language
            if (ES2.Exists("UserSettings.txt?tag=language"))
            {
                // When Globals.simulation_master is set, the saved language index is loaded a
                // second time. The dropdown is refilled and its value and caption are set, but
                // this block does not call OptionsLanguageSet itself.
                int Test = ES2.Load<int>("UserSettings.txt?tag=language");
                gameObject.GetComponent<MenuScript>().OptionsLanguageGet(OptionsLanguage);
                OptionsLanguage.value = Test;
                OptionsLanguage.captionText.text = Globals.localization_manager.GetComponent<Localization_Manager_Script>().language.ToString();
            }

            //Screen Resolution
            if (ES2.Exists("UserSettings.txt?tag=screen resolution"))
            {
                // On this path the saved resolution index only selects the dropdown entry. There
                // is no bounds check and no call to Screen.SetResolution.
                int Test = ES2.Load<int>("UserSettings.txt?tag=screen resolution");
                gameObject.GetComponent<MenuScript>().OptionsScreenResolutionGet(OptionsScreenResolution);
                OptionsScreenResolution.value = Test;
            }
        }
        else
        {
            //Screen Resolution
            if (ES2.Exists("UserSettings.txt?tag=screen resolution"))
            {
                // When Globals.simulation_master is null, the saved index is treated as a position
                // in Screen.resolutions. The dropdown is filled by OptionsScreenResolutionGet
                // before the index is checked.
                int Test = ES2.Load<int>("UserSettings.txt?tag=screen resolution");
                gameObject.GetComponent<MenuScript>().OptionsScreenResolutionGet(OptionsScreenResolution);
                // The index is used only if it exists in the current list. In that case the
                // dropdown is set and the resolution is applied with the saved full-screen
                // choice.
                if (Test < Screen.resolutions.Length)
                {
                    OptionsScreenResolution.value = Test;
                    // The full-screen tag is read again for SetResolution; a missing tag gives
                    // true, the same default as the full-screen block. For example, a saved 3 with
                    // 10 resolutions applies resolutions[3]'s width and height.
                    Screen.SetResolution(Screen.resolutions[Test].width, Screen.resolutions[Test].height, ES2.Exists("UserSettings.txt?tag=full screen") ? ES2.Load<bool>("UserSettings.txt?tag=full screen") : true);
                }
                else
                {
                    // When the saved index is too large, for example 12 with 10 resolutions, the
                    // dropdown is matched to the current resolution instead. Only width and height
                    // are compared, so when several entries share a size (say 1920x1080 at 60 and
                    // 144 Hz), the last match sets the value. With no match, the value is left as
                    // it was.
                    for (int i = 0; i < Screen.resolutions.Length; i++)
                    {
                        if (Screen.resolutions[i].height == Screen.currentResolution.height)
                        {
                            if (Screen.resolutions[i].width == Screen.currentResolution.width)
                            {
                                OptionsScreenResolution.value = i;
                            }
                        }
                    }
                }
            }
            else
            {
                // With no saved resolution, the dropdown is filled and then matched to the current
                // screen size with the same last-match loop. No resolution is applied.
                gameObject.GetComponent<MenuScript>().OptionsScreenResolutionGet(OptionsScreenResolution);
                for (int i = 0; i < Screen.resolutions.Length; i++)
                {
                    if (Screen.resolutions[i].height == Screen.currentResolution.height)
                    {
                        if (Screen.resolutions[i].width == Screen.currentResolution.width)
                        {
                            OptionsScreenResolution.value = i;
                        }
                    }
                }

            }

            //Autosave
            if (ES2.Exists("UserSettings.txt?tag=auto save"))
            {
                // Autosave loads only on this path. The slider gets the saved int, or 5, before
                // its GameObject is passed to OptionsAutoSaveSliderUpdate.
                int Test = ES2.Load<int>("UserSettings.txt?tag=auto save");
                OptionsAutoSaveSlider.GetComponentInChildren<Slider>().value = Test;
                gameObject.GetComponent<MenuScript>().OptionsAutoSaveSliderUpdate(OptionsAutoSaveSlider);
            }
            else
            {
                int TestZ = 5;
                OptionsAutoSaveSlider.GetComponentInChildren<Slider>().value = TestZ;
                gameObject.GetComponent<MenuScript>().OptionsAutoSaveSliderUpdate(OptionsAutoSaveSlider);
            }

            //lobby mode (public or private)
            if (ES2.Exists("UserSettings.txt?tag=lobby mode"))
            {
                // The lobby mode is saved as the full display string and shown verbatim. With no
                // saved tag, the text is set to "Lobby: Private".
                string lobby_mode = ES2.Load<string>("UserSettings.txt?tag=lobby mode");
                LobbyModeText.text = lobby_mode;
            }
            else
            {
                LobbyModeText.text = "Lobby: Private";
            }

        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
