using UnityEngine;

/// <summary>
/// Moves only when called, one easing step per call. At a fraction of rotationSpeed * deltaTime,
/// nothing runs in Update.
/// </summary>
public class PodDoor : MonoBehaviour 
{
	private Transform doorTransform = null;
	private Vector3 currentRotationEulers = Vector3.zero;
	
	//Door 'hinge angles'
	public Vector3 ClosedRotationEulers = Vector3.zero;
	public Vector3 OpenRotationEulers = Vector3.zero;
	
	void Start() 
	{
		doorTransform = this.gameObject.transform;
		currentRotationEulers = doorTransform.rotation.eulerAngles;
	}
	
	public void CloseDoors(float rotationSpeed)
	{
		currentRotationEulers = Vector3.Lerp(currentRotationEulers, ClosedRotationEulers, rotationSpeed * Time.deltaTime);
		doorTransform.localRotation = Quaternion.Euler(currentRotationEulers);
	}
	
	public void OpenDoors(float rotationSpeed)
	{
		currentRotationEulers = Vector3.Lerp(currentRotationEulers, OpenRotationEulers, rotationSpeed * Time.deltaTime);
		doorTransform.localRotation = Quaternion.Euler(currentRotationEulers);
	}
}
