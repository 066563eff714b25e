using UnityEngine;
using UnityEngine.SceneManagement;

public class Camera_Positions_Script : MonoBehaviour
{
    //these were hand picked in the editor
    public Vector3 original_galaxy_lookat;
    public float original_galaxy_distance;
    public float original_galaxy_rotation;
    public float original_galaxy_tilt;

    //these are the current ones
    public Vector3 current_lookat;
    public float current_distance;
    public float current_rotation;
    public float current_tilt;

    /// <summary>
    /// -5 means no planetoid is being followed.
    /// </summary>
    public int current_planetoid_to_follow = -5; //following nothing to start

    //these are for the current follow objective IF it is not a gate or spaceport
    public Vector3 focused_star_system_lookat;
    public float focused_star_system_distance;
    public float focused_star_system_rotation;
    public float focused_star_system_tilt;

    public GameObject left_hand_vr_controller;
    public GameObject right_hand_vr_controller;
    public GameObject ui_gameobject_link;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ArrangeUIForVR()
    {
        // The UI is parented to the left controller so that it moves with that hand. The small
        // scale shrinks the canvas to a size that fits next to the hand.
        ui_gameobject_link.transform.parent = left_hand_vr_controller.transform;
        ui_gameobject_link.transform.localScale = new Vector3(0.002f, 0.002f, 0.002f);
        ui_gameobject_link.transform.localPosition = new Vector3(0f, -1.3f, 1.46f);
        ui_gameobject_link.transform.localEulerAngles = new Vector3(31f, 0f, 0f);
    }
}
