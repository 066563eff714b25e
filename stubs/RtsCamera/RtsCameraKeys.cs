// Stand-in for the RTS camera package's RtsCameraKeys (not available here): moves, turns, tilts and zooms the RtsCamera on its keys.
using UnityEngine;

public class RtsCameraKeys : MonoBehaviour
{
	public KeyCode MoveForwardKey = KeyCode.None;
	public KeyCode MoveBackKey = KeyCode.None;
	public KeyCode MoveLeftKey = KeyCode.None;
	public KeyCode MoveRightKey = KeyCode.None;
	public KeyCode FastMoveKeyCode1 = KeyCode.None;
	public KeyCode RotateLeftKey = KeyCode.None;
	public KeyCode RotateRightKey = KeyCode.None;
	public KeyCode TiltUpKey = KeyCode.None;
	public KeyCode TiltDownKey = KeyCode.None;
	public KeyCode ZoomInKey = KeyCode.None;
	public KeyCode ZoomOutKey = KeyCode.None;
	public KeyCode ResetKey = KeyCode.None;

	public float MoveSpeed = 10f;
	public float FastMoveSpeed = 40f;
	public float RotateSpeed = 90f;
	public float TiltSpeed = 45f;
	public float ZoomSpeed = 10f;

	private RtsCamera rts_camera;
	private Vector3 start_look_at;
	private float start_distance, start_rotation, start_tilt;

	void Start()
	{
		rts_camera = GetComponent<RtsCamera>();
		if (rts_camera == null) return;
		start_look_at = rts_camera.LookAt;
		start_distance = rts_camera.Distance;
		start_rotation = rts_camera.Rotation;
		start_tilt = rts_camera.Tilt;
	}

	void Update()
	{
		if (rts_camera == null) return;
		float dt = Time.unscaledDeltaTime;
		float speed = Held(FastMoveKeyCode1) ? FastMoveSpeed : MoveSpeed;
		Quaternion yaw = Quaternion.Euler(0f, rts_camera.Rotation, 0f);
		Vector3 move = Vector3.zero;
		if (Held(MoveForwardKey)) move += yaw * Vector3.forward;
		if (Held(MoveBackKey)) move -= yaw * Vector3.forward;
		if (Held(MoveRightKey)) move += yaw * Vector3.right;
		if (Held(MoveLeftKey)) move -= yaw * Vector3.right;
		rts_camera.LookAt += move * speed * dt;
		if (Held(RotateLeftKey)) rts_camera.Rotation -= RotateSpeed * dt;
		if (Held(RotateRightKey)) rts_camera.Rotation += RotateSpeed * dt;
		if (Held(TiltUpKey)) rts_camera.Tilt += TiltSpeed * dt;
		if (Held(TiltDownKey)) rts_camera.Tilt -= TiltSpeed * dt;
		if (Held(ZoomInKey)) rts_camera.Distance = Mathf.Clamp(rts_camera.Distance - ZoomSpeed * dt, rts_camera.MinDistance, rts_camera.MaxDistance);
		if (Held(ZoomOutKey)) rts_camera.Distance = Mathf.Clamp(rts_camera.Distance + ZoomSpeed * dt, rts_camera.MinDistance, rts_camera.MaxDistance);
		if (ResetKey != KeyCode.None && Input.GetKeyDown(ResetKey)) {
			rts_camera.LookAt = start_look_at;
			rts_camera.Distance = start_distance;
			rts_camera.Rotation = start_rotation;
			rts_camera.Tilt = start_tilt;
		}
	}

	private static bool Held(KeyCode key) { return key != KeyCode.None && Input.GetKey(key); }
}
