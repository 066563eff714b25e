using UnityEngine;

/// <summary>
/// Finds all ship parts under it at Start and drives engines, pods and landing gear from the mode
/// fields each frame.
/// </summary>
public class DropshipElementController : MonoBehaviour 
{
	public DropshipModeTypes CurrentMode;
	public DropshipPodModeTypes CurrentPodMode;
	
	public int TotalDropshipElements = 0;
	private DropshipElement[] DropshipElementList = null;

	//Randomly add damage to the ship
	private System.Random randomMachine = null;

	//Rotary Engine Controller
	/// <summary>
	/// The total rotary engines.
	/// </summary>
	public int TotalRotaryEngines = 0;
	private RotaryEngineController[] rotaryEngines;

	//Drops Pod Controller
	/// <summary>
	/// The total dropship pods.
	/// </summary>
	public int TotalDropshipPods = 0;
	private DropshipPodController[] podControllers;
	public int TotalDropshipArms = 0;
	private DropPodArmController[] podArmControllers;
	public float HullStrength = 100.0f;
	public bool DropshipArmsOpen = false;
	
	//Landing Gear controllers
	/// <summary>
	/// The total dropship landing gear.
	/// </summary>
	public int TotalDropshipLandingGear = 0;
	private LandingGearController[] landGearControllers;
	public bool LandingGearUp = true;
	/// <summary>
	/// Starts opposite to LandingGearUp's default so the first Update pushes the gear state to
	/// every gear controller.
	/// </summary>
	private bool activeLandingGearState = false;

	void Start () 
	{
		randomMachine = new System.Random();

		DropshipElementList = this.gameObject.GetComponentsInChildren<DropshipElement>();
		if(DropshipElementList != null && DropshipElementList.Length > 0)
		{
			TotalDropshipElements = DropshipElementList.Length;
			HullStrength = GetDropshipHullStrength();
		}

		// Children are gathered once, so parts added later are not driven.
		rotaryEngines = this.gameObject.GetComponentsInChildren<RotaryEngineController>();
		if(rotaryEngines.Length > 0)
		{
			TotalRotaryEngines = rotaryEngines.Length;
		}

		podControllers = this.gameObject.GetComponentsInChildren<DropshipPodController>();
		if(podControllers.Length > 0)
		{
			TotalDropshipPods = podControllers.Length;
		}

		podArmControllers = this.gameObject.GetComponentsInChildren<DropPodArmController>();
		if(podArmControllers.Length > 0)
		{
			TotalDropshipArms = podArmControllers.Length;
		}
		
		landGearControllers = this.gameObject.GetComponentsInChildren<LandingGearController>();
		if(landGearControllers.Length > 0)
		{
			TotalDropshipLandingGear = landGearControllers.Length;
		}
	}
	
	void Update() 
	{
		//Rotary update
		if(TotalRotaryEngines > 0)
		{
			for(int re = 0; re < rotaryEngines.Length; re++)
			{
				rotaryEngines[re].UpdateEngineParts(CurrentMode);
			}
		}
		
		//Pod update
		if(TotalDropshipPods > 0)
		{
			for(int p = 0; p < podControllers.Length; p++)
			{
				if(podControllers[p] != null)
				{
					// A pod with no parent counts as dropped. Its slot is nulled and it is never
					// updated again.
					if(podControllers[p].transform.parent != null)
					{
						podControllers[p].UpdateDropshipPod(CurrentPodMode);
					}
					else
					{
						podControllers[p] = null;
					}
				}
			}
		}
		
		//Update the landing gear controllers
		if(activeLandingGearState != LandingGearUp)
		{
			//Update the gear
			if(landGearControllers.Length > 0)
			{
				for(int gc = 0; gc < landGearControllers.Length; gc++)
				{
					landGearControllers[gc].LandingGearUp = LandingGearUp;
				}
			}
			
			//Prevent constant calling...
			activeLandingGearState = LandingGearUp;
		}
	}
		
	//Open Droppod Arms
	void OpenDropPodArms()
	{
		if(podArmControllers.Length > 0)
		{
			for(int i = 0; i < podArmControllers.Length; i++)
			{
				podArmControllers[i].OpenDroppodArms();
			}
		}
		//Flag this for the father controllers...
		DropshipArmsOpen = true;
	}
	//Open an individual Dropship Arm
	void OpenDropPodArm(int armToOpen)
	{
		// armToOpen is only checked against the upper bound, so a negative index throws. The flag
		// is set even when no arm opened.
		if(podArmControllers.Length > armToOpen)
		{
			podArmControllers[armToOpen].OpenDroppodArms();
		}
		
		//Flag this for the father controllers...
		DropshipArmsOpen = true;
	}
	//Close Dropship Arms
	void CloseDropPodArms()
	{
		if(podArmControllers.Length > 0)
		{
			for(int i = 0; i < podArmControllers.Length; i++)
			{
				podArmControllers[i].CloseDroppodArms();
			}
		}
				
		//Flag this for the father controllers...
		DropshipArmsOpen = false;
	}
	
	//A version of the damage dropship that doesn't check amounts
	void DamageDropship(float damageAmount)
	{
		// Reached by name through SendMessage, so renaming this method breaks those callers
		// without an error.
		HullStrength = DamageDropshipElements(damageAmount);
	}
	//added function call for script
	public void DamageDropshipComponent(float damageAmount)
	{
		DamageDropship(damageAmount);
	}
	
	//Damages the Dropship
	float DamageDropshipElements(float damageAmount)
	{
		// Returns the sum of part strengths, e.g. four parts at 100 give 400, not a 0–100 value.
		float hullStrengthSoFar = 0;

		if(DropshipElementList != null && DropshipElementList.Length > 0)
		{
			for(int i = 0; i < DropshipElementList.Length; i++)
			{
				//Random Damge...
				float damageRandom = randomMachine.Next(0, (int)damageAmount);
				// Next's upper bound is exclusive and the amount is truncated to int. So 25 gives
				// 0 to 24 per part, and a negative amount throws.
				DropshipElementList[i].UpdateDamage(damageRandom);

				hullStrengthSoFar += DropshipElementList[i].HullStrength;
			}
		}
		
		return hullStrengthSoFar;
	}
	
	//GetHull Strength
	float GetDropshipHullStrength()
	{
		float hullStrengthSoFar = 0;
		
		if(DropshipElementList != null && DropshipElementList.Length > 0)
		{
			for(int i = 0; i < DropshipElementList.Length; i++)
			{
				hullStrengthSoFar += DropshipElementList[i].HullStrength;
			}
		}
		
		return hullStrengthSoFar;
	}
}
