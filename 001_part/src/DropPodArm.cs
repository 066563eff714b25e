using UnityEngine;

/// <summary>
/// Eases its local rotation toward the open or closed pose each frame.
/// </summary>
public class DropPodArm : MonoBehaviour 
{
	public bool ArmsOpen = false;
	
	private Transform dropPodArmTransform = null;
	public float OpenSpeed = 5.0f;
	private Vector3 currentRotationEulers = Vector3.zero;
	
	public Vector3 ClosedRotationEulers = Vector3.zero;
	public Vector3 OpenRotationEulers = Vector3.zero;
	
	void Start() 
	{
		dropPodArmTransform = this.gameObject.transform;
		currentRotationEulers = dropPodArmTransform.rotation.eulerAngles;
	}
	
	void Update() 
	{
		if(ArmsOpen)
		{
			// Each frame closes OpenSpeed * deltaTime of the remaining gap, about 8% at 5 and 60
			// fps.
			currentRotationEulers = Vector3.Lerp(currentRotationEulers, OpenRotationEulers, OpenSpeed * Time.deltaTime);
		}
		else
		{
			currentRotationEulers = Vector3.Lerp(currentRotationEulers, ClosedRotationEulers, OpenSpeed * Time.deltaTime);
		}
			dropPodArmTransform.localRotation = Quaternion.Euler(currentRotationEulers);
	}
	
	public void OpenArm()
	{
		ArmsOpen = true;
	}
	public void CloseArm()
	{
		ArmsOpen = false;
	}
}
