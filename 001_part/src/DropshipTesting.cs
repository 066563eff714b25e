using UnityEngine;

/// <summary>
/// Keyboard and timer demo that drives one ship through SendMessage.
/// </summary>
public class DropshipTesting : MonoBehaviour 
{
	
	public DropshipElementController DropshipToControl = null;
	public KeyCode OpenDropshipArm1Key = KeyCode.Alpha3;
	public KeyCode OpenDropshipArm2Key = KeyCode.Alpha4;
	public KeyCode OpenDropshipArmsKey = KeyCode.Alpha5;
	public KeyCode CloseDropshipArmsKey = KeyCode.Alpha6;
	public KeyCode OpenDropPodsKey = KeyCode.Space;
	public KeyCode DamageDropshipKey = KeyCode.D;
	
	public Camera CameraToZoom = null;
	public float ZoomSpeed = 2.0f;
	
	//Demo Settup
	public float DemoTimeElapsed = 0.0f;
	
	//Drop Pod Testing
	public bool OpenDroppodsOverTime = false;
	public float DropPodOpenTime = 20.0f;
	public DropshipPodController[] DropPodsToOpen = null;

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		DemoTimeElapsed += Time.deltaTime;
		
		//Trival Things
		if(CameraToZoom != null && CameraToZoom.fieldOfView > 30 )
		{
			// Stops once fieldOfView is at or below 30, possibly a single step under it.
			CameraToZoom.fieldOfView -= ZoomSpeed * Time.deltaTime;
		}
		
		//Junk
		if(OpenDroppodsOverTime && (DemoTimeElapsed > DropPodOpenTime))
		{
			// After DropPodOpenTime seconds, listed pods keep stepping toward open every frame.
			if(DropPodsToOpen != null && DropPodsToOpen.Length > 0)
			{
				for(int i = 0; i < DropPodsToOpen.Length; i++)
				{
					if(DropPodsToOpen[i] != null)
					{
						DropPodsToOpen[i].UpdateDropshipPod(DropshipPodModeTypes.InDepolymentState);
					}
				}
			}
		}
		
		//Main Prefabs
		if(DropshipToControl != null)
		{
			// GetKeyUp fires once on release, so holding a key acts only once.
			if(Input.GetKeyUp(DamageDropshipKey))
			{
				//pass up to 25 random damage to each ship element
				DropshipToControl.SendMessage("DamageDropship", 25.0f, SendMessageOptions.DontRequireReceiver);
			}
			
			if(Input.GetKeyUp(OpenDropshipArm1Key))
			{
				// Method names are strings, and DontRequireReceiver hides a missing or misspelled
				// receiver.
				DropshipToControl.SendMessage("OpenDropPodArm", 0, SendMessageOptions.DontRequireReceiver);
			}

			if(Input.GetKeyUp(OpenDropshipArm2Key))
			{
				DropshipToControl.SendMessage("OpenDropPodArm", 1, SendMessageOptions.DontRequireReceiver);
			}
			
			if(Input.GetKeyUp(OpenDropshipArmsKey))
			{
				DropshipToControl.SendMessage("OpenDropPodArms", SendMessageOptions.DontRequireReceiver);
			}
			
			if(Input.GetKeyUp(CloseDropshipArmsKey))
			{
				DropshipToControl.SendMessage("CloseDropPodArms", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
