using UnityEngine;

public class RotateObjects : MonoBehaviour {

	// Define rotation values in 3 axis
		public float speedX;
		public float speedY;
		public float speedZ;
		
		/// <summary>
		/// Speeds are in degrees per second around the object's own axes.
		/// </summary>
		void Update () {

			// Rotate the game object that this script is attached to by speed times the time between frames, in 3 axes
				transform.Rotate(speedX * Time.deltaTime, speedY * Time.deltaTime, speedZ * Time.deltaTime);
		}
	
}
