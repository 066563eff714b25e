// Stand-in for the RTS camera package's RtsCamera (asset-store camera rig, not available here): places its transform from look-at point, distance, rotation and tilt.
using UnityEngine;

public class RtsCamera : MonoBehaviour
{
	public Vector3 LookAt;
	public float LookAtHeightOffset;
	public float Distance = 20f;
	public float MinDistance = 1f;
	public float MaxDistance = 100f;
	public float Rotation;
	public float Tilt = 45f;
	public Vector3 MinBounds;
	public Vector3 MaxBounds;
	public bool Smoothing = true;
	public float MoveDampening = 5f;

	void LateUpdate()
	{
		Distance = Mathf.Clamp(Distance, MinDistance, MaxDistance);
		if (MinBounds != MaxBounds) {
			LookAt = new Vector3(
				Mathf.Clamp(LookAt.x, MinBounds.x, MaxBounds.x),
				Mathf.Clamp(LookAt.y, MinBounds.y, MaxBounds.y),
				Mathf.Clamp(LookAt.z, MinBounds.z, MaxBounds.z));
		}
		// The look-at height is the offset (there is no terrain under it).
		Vector3 target = new Vector3(LookAt.x, LookAtHeightOffset, LookAt.z);
		Quaternion rotation = Quaternion.Euler(Tilt, Rotation, 0f);
		transform.rotation = rotation;
		transform.position = target - rotation * Vector3.forward * Distance;
	}
}
