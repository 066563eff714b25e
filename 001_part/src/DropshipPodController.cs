using UnityEngine;

/// <summary>
/// Steps its doors once per call, so it must be called every frame.
/// </summary>
public class DropshipPodController : MonoBehaviour {

	public bool PodDeployed = false;
	
	//Drops Pod Doors
	/// <summary>
	/// Does the drop shipe have pod doors.
	/// </summary>
	public bool HasPodDoors = false;
	public int TotalPodDoors = 0;
	PodDoor[] podDoors;
	
	/// <summary>
	/// At 0.25 and 60 fps, each step covers about 0.4% of the remaining angle.
	/// </summary>
	public float DoorRotationSpeed = 0.25f;
	
	// Use this for initialization
	void Start () 
	{
		podDoors = this.gameObject.GetComponentsInChildren<PodDoor>();
		if(podDoors.Length > 0)
		{
			TotalPodDoors = podDoors.Length;
			HasPodDoors = true;
		}
	}
	
	//Update the overall state of the controller...
	/// <summary>
	/// Updates the state of the dropship pod
	/// </summary>
	/// <param name="currentDropshipPodMode">Current dropship mode.</param>
	public void UpdateDropshipPod(DropshipPodModeTypes currentDropshipPodMode)
	{
		// Modes other than the two below leave the doors where they are.
		if(HasPodDoors && podDoors != null)
		{
			if(currentDropshipPodMode == DropshipPodModeTypes.InTransferState)
			{
        		for(int i = 0; i < podDoors.Length; i++)
				{
					podDoors[i].CloseDoors(DoorRotationSpeed);
				}
			}
			else if(currentDropshipPodMode == DropshipPodModeTypes.InDepolymentState)
			{
        		for(int i = 0; i < podDoors.Length; i++)
				{
					podDoors[i].OpenDoors(DoorRotationSpeed);
				}
			}
		}
	}
}
