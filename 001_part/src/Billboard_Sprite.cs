using UnityEngine;

public class Billboard_Sprite : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // LateUpdate is called once per frame after Update
    void LateUpdate()
    {
        // Turning toward the camera position in LateUpdate uses the camera's placement after
        // Update has moved it this frame.
        transform.LookAt(Globals.main_camera_transform.position);
    }
}
