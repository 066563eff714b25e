using UnityEngine;

/// <summary>
/// Eases each gear part toward its up or down pose every frame.
/// </summary>
public class LandingGearController : MonoBehaviour 
{
	//Rotating Landing Gear Objects...
	public int TotalLandingGearParts;
	public Transform[] LandingGearParts;
	Vector3[] LGPartsCurrentEulers;
	public Vector3[] LGPartsDownEulers;
	public Vector3[] LGPartsUpEulers;
	
	public bool LandingGearUp = true;
	public float RaiseLowerSpeed = 1.5f;

	// Use this for initialization
	void Start () 
	{
		// LGPartsUpEulers and LGPartsDownEulers must have at least as many entries as
		// LandingGearParts, or indexing throws.
		if(LandingGearParts.Length > 0)
		{
			TotalLandingGearParts = LandingGearParts.Length;
			LGPartsCurrentEulers = new Vector3[LandingGearParts.Length];
			for(int i = 0; i < LandingGearParts.Length; i++)
			{
				// Parts start snapped to the up pose, whatever LandingGearUp is.
				LGPartsCurrentEulers[i] = LGPartsUpEulers[i];
				LandingGearParts[i].localRotation = Quaternion.Euler(LGPartsCurrentEulers[i]);
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(LandingGearUp)
		{
			for(int i = 0; i < LandingGearParts.Length; i++)
			{
				LGPartsCurrentEulers[i] = Vector3.Lerp(LGPartsCurrentEulers[i], LGPartsUpEulers[i], RaiseLowerSpeed * Time.deltaTime);
				LandingGearParts[i].localRotation = Quaternion.Euler(LGPartsCurrentEulers[i]);
			}
		}
		else
		{
			for(int i = 0; i < LandingGearParts.Length; i++)
			{
				LGPartsCurrentEulers[i] = Vector3.Lerp(LGPartsCurrentEulers[i], LGPartsDownEulers[i], RaiseLowerSpeed * Time.deltaTime);
				LandingGearParts[i].localRotation = Quaternion.Euler(LGPartsCurrentEulers[i]);
			}
		}
	}
}
