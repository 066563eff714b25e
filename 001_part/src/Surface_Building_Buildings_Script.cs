using UnityEngine;

/// <summary>
/// Marks the model of a surface building, so scripts can find it under the building's slot.
/// </summary>
public class Surface_Building_Buildings_Script : MonoBehaviour {
}
