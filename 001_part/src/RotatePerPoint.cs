using UnityEngine;

public class RotatePerPoint : MonoBehaviour {

	// Define points to rotate to in 3 axis
	public float 
		point_x,
		point_y,
		point_z;

	// Update is called once per frame
	void Update () {

		// Rotate to point in degrees
		transform.eulerAngles = new Vector3(point_x,point_y,point_z);
	
	}

	// Function to adjust point in X axis
	public void AdjustPoint_x(float newPoint_x)
	{
		// These setters are for UI events; the change shows on the next Update.
		point_x= newPoint_x;
	}

	// Function to adjust point in Y axis
	public void AdjustPoint_y(float newPoint_y)
	{
		point_y= newPoint_y;
	}

	// Function to adjust point in Z axis
	public void AdjustPoint_z(float newPoint_z)
	{
		point_z= newPoint_z;
	}
}
