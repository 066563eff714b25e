// Stand-in for the RTS camera package's RtsCameraMouse (not available here): a middle-button drag pans the RtsCamera's look-at point, a right-button drag turns and tilts it.
using UnityEngine;

public class RtsCameraMouse : MonoBehaviour
{
	public bool AllowScreenEdgeMove;
	public float MoveSpeed;
	public float PanSpeed;
	public float RotateSpeed;
	public float TiltSpeed;
	public float ZoomSpeed;

	private RtsCamera rts_camera;
	private Vector3 last_mouse_position;

	void Start()
	{
		rts_camera = GetComponent<RtsCamera>();
		last_mouse_position = Input.mousePosition;
	}

	void Update()
	{
		// The pointer's move this frame, scaled as Unity's "Mouse X"/"Mouse Y" axes are (0.1 a pixel).
		Vector3 mouse = Input.mousePosition;
		float x = (mouse.x - last_mouse_position.x) * 0.1f, y = (mouse.y - last_mouse_position.y) * 0.1f;
		last_mouse_position = mouse;
		if (rts_camera == null) return;
		float dt = Time.unscaledDeltaTime;
		if (Input.GetMouseButton(2)) {
			// The map follows the pointer: the look-at point moves against the drag.
			Quaternion yaw = Quaternion.Euler(0f, rts_camera.Rotation, 0f);
			rts_camera.LookAt -= yaw * new Vector3(x, 0f, y) * PanSpeed * dt;
		}
		if (Input.GetMouseButton(1)) {
			rts_camera.Rotation += x * RotateSpeed * dt;
			rts_camera.Tilt -= y * TiltSpeed * dt;
		}
	}
}
