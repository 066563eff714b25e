using UnityEngine;

/// <summary>
/// Eases the engine between normal and landing poses and tilts optional cat parts, one step per
/// UpdateEngineParts call.
/// </summary>
public class RotaryEngineController : MonoBehaviour 
{
	private Transform engineTransform = null;
	
	/// <summary>
	/// Does the engine have rotation.
	/// </summary>
	public bool HasRotation = false;
	
	/// <summary>
	/// Is the cat engine.
	/// </summary>
	public bool IsCatEngine = false;
	public Transform[] CatEngineParts;
	Vector3[] catEngineRotEulers = null;
	
	/// <summary>
	/// The rotation speed.
	/// </summary>
	public float RotationSpeed = 0.25f;
	
	private Vector3 currentRotationEulers = Vector3.zero;
	
	//Other 'turned off' state y rotation
	public Vector3 NormalRotationEulers = Vector3.zero;
	public Vector3 AlternateRotationEulers = Vector3.zero;
	
	//X rotation in degrees
	public float CatEngineXAngleMax = -15.0f;
	public float CatEngineChangeSpeed = 0.25f;
	
	// Use this for initialization
	void Start () 
	{
		engineTransform = this.gameObject.transform;
		// Angles are lerped per component, so they are kept in -180..180 to make 350 toward 10
		// turn 20 degrees.
		currentRotationEulers = SignedEulers(engineTransform.localRotation.eulerAngles);
		
		//Cats are bad... they are always tricky...
		if(IsCatEngine && CatEngineParts.Length > 0)
		{
			catEngineRotEulers = new Vector3[CatEngineParts.Length];
			for(int i = 0; i < CatEngineParts.Length; i++)
			{
				// Stored values come back in 0–360, so they are mapped to -180..180 and a part at -15 starts from -15.
				catEngineRotEulers[i] = SignedEulers(CatEngineParts[i].localRotation.eulerAngles);
			}
		}
	}
	
	private static Vector3 SignedEulers(Vector3 eulers)
	{
		return new Vector3(Mathf.DeltaAngle(0f, eulers.x), Mathf.DeltaAngle(0f, eulers.y), Mathf.DeltaAngle(0f, eulers.z));
	}
	
	public void UpdateEngineParts(DropshipModeTypes currentDropshipMode)
	{
		//All of the mode - not very clean...
		if(currentDropshipMode == DropshipModeTypes.NormalMode)
		{
			// With HasRotation false, the engine transform itself is never moved.
			if(HasRotation && engineTransform != null)
			{
				currentRotationEulers = Vector3.Lerp(currentRotationEulers, NormalRotationEulers, RotationSpeed * Time.deltaTime);
				engineTransform.localRotation = Quaternion.Euler(currentRotationEulers);
			}

			//CAT STUFF
			if(IsCatEngine && catEngineRotEulers != null && CatEngineParts.Length > 0)
			{
				for(int i = 0; i < catEngineRotEulers.Length; i++)
				{
					// Normal mode returns each cat part toward zero on all three axes.
					catEngineRotEulers[i] = Vector3.Lerp(catEngineRotEulers[i], Vector3.zero, CatEngineChangeSpeed * Time.deltaTime);
				}
				
				for(int i = 0; i < CatEngineParts.Length; i++)
				{
					CatEngineParts[i].localRotation = Quaternion.Euler(catEngineRotEulers[i]);
				}
			}
		}
		else if(currentDropshipMode == DropshipModeTypes.LandingMode)
		{
			if(HasRotation && engineTransform != null)
			{
				currentRotationEulers = Vector3.Lerp(currentRotationEulers, AlternateRotationEulers, RotationSpeed * Time.deltaTime);
				engineTransform.localRotation = Quaternion.Euler(currentRotationEulers);
			}
			
			//CAT STUFF
			if(IsCatEngine && catEngineRotEulers != null && CatEngineParts.Length > 0)
			{
				for(int i = 0; i < catEngineRotEulers.Length; i++)
				{
					// Landing mode tilts cat parts to CatEngineXAngleMax on X and zeroes Y and Z.
					catEngineRotEulers[i] = Vector3.Lerp(catEngineRotEulers[i], new Vector3(CatEngineXAngleMax, 0, 0), CatEngineChangeSpeed * Time.deltaTime);
				}

				for(int i = 0; i < CatEngineParts.Length; i++)
				{
					CatEngineParts[i].localRotation = Quaternion.Euler(catEngineRotEulers[i]);
				}

			} //is cat engine
		} //landing mode
	}
}
