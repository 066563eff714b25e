/*
 * Holds the player's key bindings, camera speeds, brightness, tooltip and edge-scroll preferences,
 * and pushes them into the running game every frame. When a Simulation_Master exists and has no
 * input manager yet, Update registers this component on it, which lets other scripts such as
 * KeyboardInput read the toggle keys. From then on it copies the camera keys and speeds onto the
 * camera rig's components, and the brightness, tooltip and edge-scroll values onto their owners.
 * With no game running, only the main menu camera's brightness is kept current. Each setter
 * changes one binding and writes it to a user settings file; Update carries the new value into the
 * game on the next frame.
 */
using UnityEngine;
using tortero;

public class InputControllManagerScript : MonoBehaviour {

    //these are the input controller variables on the main game menu which get pushed into the main game script later for access
    public KeyCode CameraMoveForwardKey;
    public KeyCode CameraMoveBackKey;
    public KeyCode CameraMoveLeftKey;
    public KeyCode CameraMoveRightKey;
    public KeyCode CameraPanLeftKey;
    public KeyCode CameraPanRightKey;
    public KeyCode CameraTiltUpKey;
    public KeyCode CameraTiltDownKey;
    public KeyCode CameraZoomInKey;
    public KeyCode CameraZoomOutKey;
    public KeyCode FastCameraMoveKey;
    public KeyCode CameraResetKey;
    public KeyCode ToggleGamePausedKey;
    public KeyCode ToggleGameMenuKey;
    public KeyCode ToggleOrbitLinesKey;
    public KeyCode ToggleUIKey;
    /// <summary>
    /// Copied unchanged onto Main_Game_Camera_Script each frame, so they are in whatever units that
    /// script uses.
    /// </summary>
    public float CameraMoveSpeed;
    public float CameraPanSpeed;
    public float CameraZoomSpeed;
    /// <summary>
    /// Kept on a scale where 50 maps to a Beautify brightness of 1; Update divides by 50 before
    /// applying it.
    /// </summary>
    public float Brightness;
    
    /// <summary>
    /// Used only when no Simulation_Master exists, so the menu scene's camera still follows
    /// brightness changes. It is null-checked before use.
    /// </summary>
    public GameObject main_menu_camera;
    public bool CameraPositionMarker;
    public bool Tooltips;
    /// <summary>
    /// Divided by 100 before it reaches the tooltip manager, so a stored 150 becomes a delay of
    /// 1.5.
    /// </summary>
    public float TooltipsDelay;
    public bool EdgeScrolling;

    // Use this for initialization
    void Start () {
		
    }
	
    // Update is called once per frame
    void Update () {
        // This branch runs whenever the master's input_control_manager_script is null, which
        // normally means only the first frame after a game's Simulation_Master appears. If that
        // field is ever null again, registration simply repeats.
        if (Globals.simulation_master != null && Globals.simulation_master.GetComponent<Simulation_Master>().input_control_manager_script == null) {
	    // Until this assignment runs, KeyboardInput's lookups of ToggleGameMenuKey and the other
	    // toggle keys through Globals.simulation_master find a null field.
	    Globals.simulation_master.GetComponent<Simulation_Master>().input_control_manager_script = this;

	    // The pan keys feed the rig's rotate keys, and only the first fast-move key slot is set.
	    Globals.simulation_master.GetComponent<Simulation_Master>().monitor_camera_rig.GetComponent<RtsCameraKeys>().FastMoveKeyCode1 = FastCameraMoveKey;
	    Globals.simulation_master.GetComponent<Simulation_Master>().monitor_camera_rig.GetComponent<RtsCameraKeys>().ResetKey = CameraResetKey;
	    Globals.simulation_master.GetComponent<Simulation_Master>().monitor_camera_rig.GetComponent<RtsCameraKeys>().RotateLeftKey = CameraPanLeftKey;
	    Globals.simulation_master.GetComponent<Simulation_Master>().monitor_camera_rig.GetComponent<RtsCameraKeys>().RotateRightKey = CameraPanRightKey;
	    Globals.simulation_master.GetComponent<Simulation_Master>().monitor_camera_rig.GetComponent<RtsCameraKeys>().ZoomInKey = CameraZoomInKey;
	    Globals.simulation_master.GetComponent<Simulation_Master>().monitor_camera_rig.GetComponent<RtsCameraKeys>().ZoomOutKey = CameraZoomOutKey;
	    Globals.simulation_master.GetComponent<Simulation_Master>().monitor_camera_rig.GetComponent<RtsCameraKeys>().TiltUpKey = CameraTiltUpKey;
	    Globals.simulation_master.GetComponent<Simulation_Master>().monitor_camera_rig.GetComponent<RtsCameraKeys>().TiltDownKey = CameraTiltDownKey;
	    Globals.simulation_master.GetComponent<Simulation_Master>().monitor_camera_rig.GetComponent<RtsCameraKeys>().MoveForwardKey = CameraMoveForwardKey;
	    Globals.simulation_master.GetComponent<Simulation_Master>().monitor_camera_rig.GetComponent<RtsCameraKeys>().MoveBackKey = CameraMoveBackKey;
	    Globals.simulation_master.GetComponent<Simulation_Master>().monitor_camera_rig.GetComponent<RtsCameraKeys>().MoveLeftKey = CameraMoveLeftKey;
	    Globals.simulation_master.GetComponent<Simulation_Master>().monitor_camera_rig.GetComponent<RtsCameraKeys>().MoveRightKey = CameraMoveRightKey;

	    Globals.simulation_master.GetComponent<Simulation_Master>().monitor_camera_rig.GetComponent<Main_Game_Camera_Script>().CameraMoveSpeed = CameraMoveSpeed;
	    Globals.simulation_master.GetComponent<Simulation_Master>().monitor_camera_rig.GetComponent<Main_Game_Camera_Script>().CameraPanSpeed = CameraPanSpeed;
	    Globals.simulation_master.GetComponent<Simulation_Master>().monitor_camera_rig.GetComponent<Main_Game_Camera_Script>().CameraZoomSpeed = CameraZoomSpeed;
	
	    // The world camera rig and the UI camera get the same Beautify brightness; a stored value
	    // of 75 becomes 1.5 on each.
	    Globals.simulation_master.GetComponent<Simulation_Master>().monitor_camera_rig.GetComponent<BeautifyEffect.Beautify>().brightness = Brightness / 50;
	    Globals.simulation_master.GetComponent<Simulation_Master>().monitor_ui_camera.GetComponent<BeautifyEffect.Beautify>().brightness = Brightness / 50;
	
	    Globals.simulation_master.GetComponent<Simulation_Master>().monitor_camera_rig.GetComponent<Main_Game_Camera_Script>().show_camera_focused_location = CameraPositionMarker;
	    // Tooltips and their delay go to the ModelShark tooltip manager, with the delay scaled by
	    // 1/100.
	    Globals.simulation_master.GetComponent<Simulation_Master>().tooltip_manager.GetComponent<ModelShark.TooltipManager>().tooltipsEnabled = Tooltips;
	    Globals.simulation_master.GetComponent<Simulation_Master>().tooltip_manager.GetComponent<ModelShark.TooltipManager>().tooltipDelay = TooltipsDelay / 100;
	    Globals.simulation_master.GetComponent<Simulation_Master>().monitor_camera_rig.GetComponent<RtsCameraMouse>().AllowScreenEdgeMove = EdgeScrolling;

	} else if (Globals.simulation_master != null) {
	    // Every later frame copies the same values again. A change made through the setters, or by
	    // other code assigning these public fields, therefore reaches the game within one frame
	    // without a separate apply step.
	    Globals.simulation_master.GetComponent<Simulation_Master>().monitor_camera_rig.GetComponent<RtsCameraKeys>().FastMoveKeyCode1 = FastCameraMoveKey;
	    Globals.simulation_master.GetComponent<Simulation_Master>().monitor_camera_rig.GetComponent<RtsCameraKeys>().ResetKey = CameraResetKey;
	    Globals.simulation_master.GetComponent<Simulation_Master>().monitor_camera_rig.GetComponent<RtsCameraKeys>().RotateLeftKey = CameraPanLeftKey;
	    Globals.simulation_master.GetComponent<Simulation_Master>().monitor_camera_rig.GetComponent<RtsCameraKeys>().RotateRightKey = CameraPanRightKey;
	    Globals.simulation_master.GetComponent<Simulation_Master>().monitor_camera_rig.GetComponent<RtsCameraKeys>().ZoomInKey = CameraZoomInKey;
	    Globals.simulation_master.GetComponent<Simulation_Master>().monitor_camera_rig.GetComponent<RtsCameraKeys>().ZoomOutKey = CameraZoomOutKey;
	    Globals.simulation_master.GetComponent<Simulation_Master>().monitor_camera_rig.GetComponent<RtsCameraKeys>().TiltUpKey = CameraTiltUpKey;
	    Globals.simulation_master.GetComponent<Simulation_Master>().monitor_camera_rig.GetComponent<RtsCameraKeys>().TiltDownKey = CameraTiltDownKey;
	    Globals.simulation_master.GetComponent<Simulation_Master>().monitor_camera_rig.GetComponent<RtsCameraKeys>().MoveForwardKey = CameraMoveForwardKey;
	    Globals.simulation_master.GetComponent<Simulation_Master>().monitor_camera_rig.GetComponent<RtsCameraKeys>().MoveBackKey = CameraMoveBackKey;
	    Globals.simulation_master.GetComponent<Simulation_Master>().monitor_camera_rig.GetComponent<RtsCameraKeys>().MoveLeftKey = CameraMoveLeftKey;
	    Globals.simulation_master.GetComponent<Simulation_Master>().monitor_camera_rig.GetComponent<RtsCameraKeys>().MoveRightKey = CameraMoveRightKey;

	    Globals.simulation_master.GetComponent<Simulation_Master>().monitor_camera_rig.GetComponent<Main_Game_Camera_Script>().CameraMoveSpeed = CameraMoveSpeed;
	    Globals.simulation_master.GetComponent<Simulation_Master>().monitor_camera_rig.GetComponent<Main_Game_Camera_Script>().CameraPanSpeed = CameraPanSpeed;
	    Globals.simulation_master.GetComponent<Simulation_Master>().monitor_camera_rig.GetComponent<Main_Game_Camera_Script>().CameraZoomSpeed = CameraZoomSpeed;
	
	    Globals.simulation_master.GetComponent<Simulation_Master>().monitor_camera_rig.GetComponent<BeautifyEffect.Beautify>().brightness = Brightness / 50;
	    Globals.simulation_master.GetComponent<Simulation_Master>().monitor_ui_camera.GetComponent<BeautifyEffect.Beautify>().brightness = Brightness / 50;
	
	    Globals.simulation_master.GetComponent<Simulation_Master>().monitor_camera_rig.GetComponent<Main_Game_Camera_Script>().show_camera_focused_location = CameraPositionMarker;
	    Globals.simulation_master.GetComponent<Simulation_Master>().tooltip_manager.GetComponent<ModelShark.TooltipManager>().tooltipsEnabled = Tooltips;
	    Globals.simulation_master.GetComponent<Simulation_Master>().tooltip_manager.GetComponent<ModelShark.TooltipManager>().tooltipDelay = TooltipsDelay / 100;
	    Globals.simulation_master.GetComponent<Simulation_Master>().monitor_camera_rig.GetComponent<RtsCameraMouse>().AllowScreenEdgeMove = EdgeScrolling;

	} else if (main_menu_camera != null) {
	    // Only brightness is applied here; this path touches no key bindings, speeds or tooltip
	    // settings.
	    main_menu_camera.GetComponent<BeautifyEffect.Beautify>().brightness = Brightness / 50;
	}
    }

    /// <summary>
    /// Each setter replaces one binding and saves it through ES2 under its own tag in
    /// UserSettings.txt. The tag in the path selects one entry within that file, so saving one key
    /// leaves the other saved keys as they were.
    /// </summary>
    public void SetCameraMoveForwardKey (KeyCode keycode) {
	CameraMoveForwardKey = keycode;
	ES2.Save(CameraMoveForwardKey, "UserSettings.txt?tag=camera move forward key");
    }

    public void SetCameraMoveBackKey (KeyCode keycode) {
	CameraMoveBackKey = keycode;
	ES2.Save(CameraMoveBackKey, "UserSettings.txt?tag=camera move back key");
    }

    public void SetCameraMoveLeftKey (KeyCode keycode) {
	CameraMoveLeftKey = keycode;
	ES2.Save(CameraMoveLeftKey, "UserSettings.txt?tag=camera move left key");
    }

    public void SetCameraMoveRightKey (KeyCode keycode) {
	CameraMoveRightKey = keycode;
	ES2.Save(CameraMoveRightKey, "UserSettings.txt?tag=camera move right key");
    }	
	
    public void SetCameraPanLeftKey (KeyCode keycode) {
	CameraPanLeftKey = keycode;
	ES2.Save(CameraPanLeftKey, "UserSettings.txt?tag=camera pan left key");
    }

    public void SetCameraPanRightKey (KeyCode keycode) {
	CameraPanRightKey = keycode;
	ES2.Save(CameraPanRightKey, "UserSettings.txt?tag=camera pan right key");
    }

    public void SetCameraTiltUpKey (KeyCode keycode) {
	CameraTiltUpKey = keycode;
	ES2.Save(CameraTiltUpKey, "UserSettings.txt?tag=camera tilt up key");
    }

    public void SetCameraTiltDownKey (KeyCode keycode) {
	CameraTiltDownKey = keycode;
	ES2.Save(CameraTiltDownKey, "UserSettings.txt?tag=camera tilt down key");
    }		

    public void SetCameraZoomInKey (KeyCode keycode) {
	CameraZoomInKey = keycode;
	ES2.Save(CameraZoomInKey, "UserSettings.txt?tag=camera zoom in key");
    }

    public void SetCameraZoomOutKey (KeyCode keycode) {
	CameraZoomOutKey = keycode;
	ES2.Save(CameraZoomOutKey, "UserSettings.txt?tag=camera zoom out key");
    }

    public void SetFastCameraMoveKey (KeyCode keycode) {
	FastCameraMoveKey = keycode;
	ES2.Save(FastCameraMoveKey, "UserSettings.txt?tag=fast camera move key");
    }

    public void SetCameraResetKey (KeyCode keycode) {
	CameraResetKey = keycode;
	ES2.Save(CameraResetKey, "UserSettings.txt?tag=camera reset key");
    }

    /// <summary>
    /// The four toggle keys from here on are not copied to the camera in Update. KeyboardInput
    /// reads them from this component every frame, so a new binding applies at its next key check.
    /// </summary>
    public void SetToggleGamePausedKey (KeyCode keycode) {
	ToggleGamePausedKey = keycode;
	ES2.Save(ToggleGamePausedKey, "UserSettings.txt?tag=toggle game paused key");
    }

    public void SetToggleGameMenuKey (KeyCode keycode) {
	ToggleGameMenuKey = keycode;
	ES2.Save(ToggleGameMenuKey, "UserSettings.txt?tag=toggle game menu key");
    }

    public void SetToggleOrbitLinesKey (KeyCode keycode) {
	ToggleOrbitLinesKey = keycode;
	ES2.Save(ToggleOrbitLinesKey, "UserSettings.txt?tag=toggle orbit lines key");
    }

    public void SetToggleUIKey (KeyCode keycode) {
        ToggleUIKey = keycode;
	ES2.Save(ToggleUIKey, "UserSettings.txt?tag=toggle ui key");
    }
}
