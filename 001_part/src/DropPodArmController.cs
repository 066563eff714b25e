using UnityEngine;

public class DropPodArmController : MonoBehaviour {

	public int TotalDroppodArms = 0;
	
	private DropPodArm[] dropPodArms = null;

	public Transform AttachedDroppod = null;
	
	void Start () 
	{
		// Never null; an empty array when there are no arms.
		dropPodArms = this.gameObject.GetComponentsInChildren<DropPodArm>();
		if(dropPodArms.Length > 0)
		{
			TotalDroppodArms = dropPodArms.Length;
		}
	}
	
	//Open Droppod Arms
	public void OpenDroppodArms()
	{
		if(dropPodArms.Length > 0)
		{
			for(int i = 0; i < dropPodArms.Length; i++)
			{
				dropPodArms[i].OpenArm();
			}
		}
		//Change the attached Droppod so it uses Physics / gravity
		if(AttachedDroppod != null)
		{
			//Unparent the Droppod
			AttachedDroppod.parent = null ;
			
			//Good timer to activate the Droppods hinge so it falls with the arm...
			AttachedDroppod.gameObject.AddComponent<Rigidbody>();
			// The pod is unparented and given a Rigidbody so gravity takes over. Clearing the
			// reference afterwards makes a second open call leave it alone.
			Rigidbody droppodRigidBody = AttachedDroppod.gameObject.GetComponent<Rigidbody>();
			droppodRigidBody.drag = 2.0f;
			droppodRigidBody.collisionDetectionMode = CollisionDetectionMode.Discrete;
			droppodRigidBody.mass = 4.0f;
			
			//Clear the reference.
			AttachedDroppod = null;
		}
	}
	
	//Close Droppod Arms
	public void CloseDroppodArms()
	{
		if(dropPodArms.Length > 0)
		{
			for(int i = 0; i < dropPodArms.Length; i++)
			{
				dropPodArms[i].CloseArm();
			}
		}
	}
	
}
