/*
 * Plain data record pairing a Steam ID and server entity id with an entity's name, state, company
 * and system ids, a VR flag, and head, left-hand and right-hand positions and rotations stored as
 * separate x, y, z floats. It has no behaviour; other code fills the public fields, and each pose
 * value stays zero until written.
 */
using UnityEngine;

public class SteamServerEntity : MonoBehaviour
{
    public string entity_name = string.Empty;
    public Steamworks.CSteamID SteamID;
    public int server_entity_id;
    public Constants.EntityState entity_state;
    public int company_id;
    public int current_system_id;
    public float actual_head_position_x = 0;
    public float actual_head_position_y = 0;
    public float actual_head_position_z = 0;

    public float actual_head_rotation_x = 0;
    public float actual_head_rotation_y = 0;
    public float actual_head_rotation_z = 0;

    public float actual_left_hand_position_x = 0;
    public float actual_left_hand_position_y = 0;
    public float actual_left_hand_position_z = 0;

    public float actual_left_hand_rotation_x = 0;
    public float actual_left_hand_rotation_y = 0;
    public float actual_left_hand_rotation_z = 0;

    public float actual_right_hand_position_x = 0;
    public float actual_right_hand_position_y = 0;
    public float actual_right_hand_position_z = 0;

    public float actual_right_hand_rotation_x = 0;
    public float actual_right_hand_rotation_y = 0;
    public float actual_right_hand_rotation_z = 0;
    public bool vr;
}
