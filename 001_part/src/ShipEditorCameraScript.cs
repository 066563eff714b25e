/*
 * Sets up and tunes the RtsCamera used in the ship editor. Start centres the view on ship_parent,
 * limits movement to a box around it, and sets the starting distance, rotation and tilt. Update
 * rescales the mouse and keyboard speeds every frame by the current zoom distance. BackButtonPress
 * hands control back to the main menu camera.
 */
using UnityEngine;

public class ShipEditorCameraScript : MonoBehaviour
{
    public GameObject Main_Camera;

    public ShipEditorScript ship_editor_script_link;

    private bool right_mouse_moved;

    private float right_mouse_movement = 2f;

    private float MoveSpeed = 1f;
    private float PanSpeed = 2f;
    private float ZoomSpeed = 50f;

    void Start()
    {
        Vector3 ship_position = ship_editor_script_link.ship_parent.transform.position;

        RtsCamera rts_camera = GetComponent<RtsCamera>();

        rts_camera.LookAt = ship_position;

        // The bounds form a box 100 units wide and deep and 60 units tall, centred on the ship.
        rts_camera.MinBounds = new Vector3(ship_position.x - 50f, ship_position.y - 30f, ship_position.z - 50f);
        rts_camera.MaxBounds = new Vector3(ship_position.x + 50f, ship_position.y + 30f, ship_position.z + 50f);

        rts_camera.LookAt = ship_position;
        rts_camera.LookAtHeightOffset = ship_position.y;

        rts_camera.Distance = 1.15f;
        rts_camera.Rotation = -180f;
        rts_camera.Tilt = 9.5f;

        rts_camera.MinDistance = 0f;
        rts_camera.MaxDistance = 3f;
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.Mouse1))
        {
            float horizontal = Input.GetAxisRaw("Horizontal");
            float vertical = Input.GetAxisRaw("Vertical");

            // The flag is set only while the right button is held and a raw axis reading goes
            // beyond ±2. Releasing the button clears it.
            if (horizontal > right_mouse_movement || horizontal < -right_mouse_movement ||
                vertical > right_mouse_movement || vertical < -right_mouse_movement)
            {
                right_mouse_moved = true;
            }
        }
        else
        {
            right_mouse_moved = false;
        }

        float distance = GetComponent<RtsCamera>().Distance;
        float distance_offset = 6f;
        // Speed grows with zoom distance, and the offset keeps it from reaching zero up close. At
        // the starting distance of 1.15 the factor is 7.15, giving mouse pan 14.3, mouse zoom
        // 357.5 and key zoom 357.5/70 ≈ 5.1.
        float speed_factor = distance + distance_offset;

        RtsCameraMouse rts_mouse = GetComponent<RtsCameraMouse>();
        rts_mouse.MoveSpeed = MoveSpeed * speed_factor;
        rts_mouse.PanSpeed = PanSpeed * speed_factor;
        rts_mouse.ZoomSpeed = ZoomSpeed * speed_factor;

        RtsCameraKeys rts_keys = GetComponent<RtsCameraKeys>();
        rts_keys.MoveSpeed = MoveSpeed * speed_factor;
        rts_keys.FastMoveSpeed = 8f * MoveSpeed * speed_factor;
        rts_keys.ZoomSpeed = ZoomSpeed * speed_factor / 70f;
    }

    public void BackButtonPress()
    {
        Main_Camera.SetActive(true);

        // The main camera takes on this camera's pose, so the menu transition starts from the
        // current editor view.
        Main_Camera.transform.position = gameObject.transform.position;
        Main_Camera.transform.rotation = gameObject.transform.rotation;

        Main_Camera.GetComponent<Main_Menu_Camera_Script>().TransitionToMenu();

        gameObject.SetActive(false);
    }
}
