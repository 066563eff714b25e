/*
 * Holds one player's networked state as a Unity component: its id, state, name, company, the two
 * most recent head and hand poses, and the interpolated pose the manager renders. Start tints the
 * hat with the company colour and fills the name plate. Update does work only on the local player:
 * every frame it reparents the object under the VR or monitor camera rig and repoints head and
 * hands at that rig. SendUpdatedPosition serialises the local head pose, and the hand poses when
 * vr is set, into a fixed-layout buffer. It keeps a copy in the new_sent fields and passes the
 * bytes to SendP2PPacket. Foreign instances are filled by SteamEntityManager from incoming
 * movement packets.
 */
using System.IO;
using UnityEngine;

public class SteamEntity : MonoBehaviour
{
    //IDS
    public int server_entity_id;
    /// <summary>
    /// Crosses the wire as an int: written with Write((int)...) here and read back with ReadInt32
    /// by the manager.
    /// </summary>
    public Constants.EntityState entity_state;
    public string entity_name;

    //Position Logic
    public int current_system_id;
    /// <summary>
    /// Latest pose for this entity. For foreign entities it holds the values from the most recent
    /// movement packet. For the local player it holds what SendUpdatedPosition last wrote, with
    /// rotations as Transform.eulerAngles in degrees.
    /// </summary>
    public float new_sent_head_position_x;
    public float new_sent_head_position_y;
    public float new_sent_head_position_z;
    public float new_sent_head_rotation_x;
    public float new_sent_head_rotation_y;
    public float new_sent_head_rotation_z;

    public float new_sent_left_hand_position_x;
    public float new_sent_left_hand_position_y;
    public float new_sent_left_hand_position_z;
    public float new_sent_left_hand_rotation_x;
    public float new_sent_left_hand_rotation_y;
    public float new_sent_left_hand_rotation_z;

    public float new_sent_right_hand_position_x;
    public float new_sent_right_hand_position_y;
    public float new_sent_right_hand_position_z;
    public float new_sent_right_hand_rotation_x;
    public float new_sent_right_hand_rotation_y;
    public float new_sent_right_hand_rotation_z;

    /// <summary>
    /// Previous pose, copied from the new_sent values just before a packet overwrites them; the
    /// old/new pair is the start and end of each interpolation step.
    /// </summary>
    public float old_sent_head_position_x;
    public float old_sent_head_position_y;
    public float old_sent_head_position_z;
    public float old_sent_head_rotation_x;
    public float old_sent_head_rotation_y;
    public float old_sent_head_rotation_z;

    public float old_sent_left_hand_position_x;
    public float old_sent_left_hand_position_y;
    public float old_sent_left_hand_position_z;
    public float old_sent_left_hand_rotation_x;
    public float old_sent_left_hand_rotation_y;
    public float old_sent_left_hand_rotation_z;

    public float old_sent_right_hand_position_x;
    public float old_sent_right_hand_position_y;
    public float old_sent_right_hand_position_z;
    public float old_sent_right_hand_rotation_x;
    public float old_sent_right_hand_rotation_y;
    public float old_sent_right_hand_rotation_z;

    //ACTUALS
    public float actual_head_position_x;
    public float actual_head_position_y;
    public float actual_head_position_z;
    public float actual_head_rotation_x;
    public float actual_head_rotation_y;
    public float actual_head_rotation_z;

    public float actual_left_hand_position_x;
    public float actual_left_hand_position_y;
    public float actual_left_hand_position_z;
    public float actual_left_hand_rotation_x;
    public float actual_left_hand_rotation_y;
    public float actual_left_hand_rotation_z;

    public float actual_right_hand_position_x;
    public float actual_right_hand_position_y;
    public float actual_right_hand_position_z;
    public float actual_right_hand_rotation_x;
    public float actual_right_hand_rotation_y;
    public float actual_right_hand_rotation_z;

    /// <summary>
    /// Values of Globals.client_game_timer when the previous and latest packets arrived. Their
    /// difference is the interpolation span, and equal values, as right after creation, make the
    /// manager snap straight to the new pose.
    /// </summary>
    public int old_sent_time;
    public int new_sent_time;
    /// <summary>
    /// Copy of Globals.local_movement_packet_counter taken when this entity's last movement packet
    /// was handled; that counter only advances when the server echoes the local player.
    /// </summary>
    public int local_movement_update_counter_of_last_packet;

    //FLAGS
    public bool vr;

    //REFERENCES
    public GameObject body;
    /// <summary>
    /// For the local player these are repointed every frame by Update. SendUpdatedPosition reads
    /// head's transform, and the hands only when vr is true, so in monitor mode leftHand and
    /// rightHand keep whatever was assigned before.
    /// </summary>
    public GameObject head;
    public GameObject leftHand;
    public GameObject rightHand;

    //COMPANY
    public int company_id;

    //NAMEPLATE
    public GameObject name_plate;

    /// <summary>
    /// Runs once before the first frame update, after the manager has assigned entity_name and
    /// company_id right after Instantiate, so both values are already in place here.
    /// </summary>
    void Start()
    {

        // If company_id is outside the company list (negative, too large, or the list is null) the
        // hat keeps its prefab colours and only the name plate is set.
        var companies = Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies;
        if (IsIndexInRange(companies, company_id))
        {
            // Renderer.materials returns an array of material instances. Slots 0, 2, 3 and 4 get
            // the company colour, slot 1 is left as is, and the array is assigned back. The mesh
            // needs at least five materials or the indexing throws.
            Material[] hat_material_array = head.GetComponentInChildren<MeshRenderer>().materials;
            hat_material_array[0].color = companies[company_id].company_color;
            hat_material_array[2].color = companies[company_id].company_color;
            hat_material_array[3].color = companies[company_id].company_color;
            hat_material_array[4].color = companies[company_id].company_color;
            head.GetComponentInChildren<MeshRenderer>().materials = hat_material_array;
        }

        name_plate.GetComponent<TMPro.TextMeshPro>().text = entity_name;

    }

    /// <summary>
    /// True only for a non-null collection and 0 &lt;= index &lt; Count; with three companies, ids
    /// 0 to 2 pass while -1 and 3 fail.
    /// </summary>
    private static bool IsIndexInRange(System.Collections.ICollection collection, int index)
    {
        return collection != null && index >= 0 && index < collection.Count;
    }

    /// <summary>
    /// Only the object that is Globals.local_player is affected, and it is handled every frame, so
    /// toggling vr_mode_is_enabled at runtime moves the player between rigs on the next frame.
    /// </summary>
    void Update()
    {
        if (Globals.local_player == gameObject){
            if (Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link.vr_mode_is_enabled) {         
                // Parenting under the rig and zeroing local position, rotation and scale makes the
                // entity sit exactly on the VR rig and follow it.
                gameObject.transform.parent = Globals.simulation_master.GetComponent<Simulation_Master>().vr_camera_rig.transform;
                gameObject.transform.localPosition = Vector3.zero;
                gameObject.transform.localEulerAngles = Vector3.zero;
                gameObject.transform.localScale = Vector3.one;

                // In VR the rig's own head and hand objects replace the prefab ones, so the
                // outgoing packet carries the rig's poses.
                head = Globals.simulation_master.GetComponent<Simulation_Master>().vr_camera_rig.GetComponent<VRCameraScript>().Head;
                leftHand = Globals.simulation_master.GetComponent<Simulation_Master>().vr_camera_rig.GetComponent<VRCameraScript>().Left_Hand;
                rightHand = Globals.simulation_master.GetComponent<Simulation_Master>().vr_camera_rig.GetComponent<VRCameraScript>().Right_Hand;
                vr = true;
            }
            else {
                gameObject.transform.parent = Globals.simulation_master.GetComponent<Simulation_Master>().monitor_camera_rig.transform;
                gameObject.transform.localPosition = Vector3.zero;
                gameObject.transform.localEulerAngles = Vector3.zero;
                gameObject.transform.localScale = Vector3.one;

                // Without VR the monitor rig itself stands in for the head and the hands are not
                // touched; setting vr to false keeps SendUpdatedPosition from reading them.
                head = Globals.simulation_master.GetComponent<Simulation_Master>().monitor_camera_rig;
                vr = false;
            }
        }
    }

    /// <summary>
    /// Builds one outgoing movement packet from the current transforms and sends it. head must be
    /// set before calling, and in VR both hands as well.
    /// </summary>
    public void SendUpdatedPosition()
    {
        //Send In packet structure
        byte[] packetData;
        if (vr == true)
        {
            // (6+6)*4+1 gives 49 bytes for the head-only layout; adding 12*4 for the two hands
            // gives 97.
            int numBytes = ((6 + 6) * 4) + 1 + ((12 * 4));   // packetData[] = (2,1,SteamEntity.server_id,SteamEntity.entity_state, System.focus , head_pos_x, head_pos_y, head_pos_z, head_rot_x, head_rot_y, head_rot_z, 1VR, left_hand_pos_x, left_hand_pos_y, left_hand_pos_z, left_hand_rot_x, left_hand_rot_y, left_hand_rot_z, right_hand_pos_x, right_hand_pos_y, right_hand_pos_z, right_hand_rot_x, right_hand_rot_y, right_hand_rot_z)
            packetData = new byte[numBytes];
        }
        else
        {
            int numBytes = ((6 + 6) * 4) + 1;   // packetData[] = (2,1,SteamEntity.server_id,SteamEntity.entity_state, System.focus , head_pos_x, head_pos_y, head_pos_z, head_rot_x, head_rot_y, head_rot_z, 0NonVR)
            packetData = new byte[numBytes];
        }

        // Once every celestial object the server announced has been created here, this client reports ready.
        if (entity_state == Constants.EntityState.creating && Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.total_expected_objects != 0 && Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects.Count >= Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.total_expected_objects) { entity_state = Constants.EntityState.ready; }
        // MemoryStream over a preallocated array cannot grow, so every Write fills the buffer from
        // the start in the order the receiver reads it.
        using (MemoryStream stream = new MemoryStream(packetData))
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(2u); //Always 2
                writer.Write(1u); //Always 1
                writer.Write(server_entity_id);
                writer.Write((int)entity_state);
                writer.Write(Globals.simulation_master.GetComponent<Simulation_Master>().currently_focused_system_star_celestial_object_id);
                writer.Write(head.transform.position.x);
                writer.Write(head.transform.position.y);
                writer.Write(head.transform.position.z);
                writer.Write(head.transform.eulerAngles.x);
                writer.Write(head.transform.eulerAngles.y);
                writer.Write(head.transform.eulerAngles.z);
                // BinaryWriter writes the bool as one byte; the reader uses it to decide whether
                // twelve hand floats follow.
                writer.Write(vr);
                if (vr) {
                    writer.Write(leftHand.transform.position.x);
                    writer.Write(leftHand.transform.position.y);
                    writer.Write(leftHand.transform.position.z);
                    writer.Write(leftHand.transform.eulerAngles.x);
                    writer.Write(leftHand.transform.eulerAngles.y);
                    writer.Write(leftHand.transform.eulerAngles.z);

                    writer.Write(rightHand.transform.position.x);
                    writer.Write(rightHand.transform.position.y);
                    writer.Write(rightHand.transform.position.z);
                    writer.Write(rightHand.transform.eulerAngles.x);
                    writer.Write(rightHand.transform.eulerAngles.y);
                    writer.Write(rightHand.transform.eulerAngles.z);
                }
            }
        }

        //Set the data locally for entity
        new_sent_head_position_x = head.transform.position.x;
        new_sent_head_position_y = head.transform.position.y;
        new_sent_head_position_z = head.transform.position.z;
        new_sent_head_rotation_x = head.transform.eulerAngles.x;
        new_sent_head_rotation_y = head.transform.eulerAngles.y;
        new_sent_head_rotation_z = head.transform.eulerAngles.z;

        // Outside VR the hand fields keep their previous values, matching the packet, which omits
        // the hands.
        if (vr) {         
            new_sent_left_hand_position_x = leftHand.transform.position.x;
            new_sent_left_hand_position_y = leftHand.transform.position.y;
            new_sent_left_hand_position_z = leftHand.transform.position.z;
            new_sent_left_hand_rotation_x = leftHand.transform.eulerAngles.x;
            new_sent_left_hand_rotation_y = leftHand.transform.eulerAngles.y;
            new_sent_left_hand_rotation_z = leftHand.transform.eulerAngles.z;

            new_sent_right_hand_position_x = rightHand.transform.position.x;
            new_sent_right_hand_position_y = rightHand.transform.position.y;
            new_sent_right_hand_position_z = rightHand.transform.position.z;
            new_sent_right_hand_rotation_x = rightHand.transform.eulerAngles.x;
            new_sent_right_hand_rotation_y = rightHand.transform.eulerAngles.y;
            new_sent_right_hand_rotation_z = rightHand.transform.eulerAngles.z;
        }  

        // Hands the whole buffer to SendP2PPacket on the networking manager object once the local
        // copy has been stored.
        Globals.networking_manager_ego.GetComponent<SteamClientScript>().SendP2PPacket(packetData, false);
    }

}
