// Stand-in for the RTS camera package's RtsCameraMouse (not available here): its settings are kept; there is no mouse to drag the camera here.
using UnityEngine;

public class RtsCameraMouse : MonoBehaviour
{
	public bool AllowScreenEdgeMove;
	public float MoveSpeed;
	public float PanSpeed;
	public float RotateSpeed;
	public float TiltSpeed;
	public float ZoomSpeed;
}
