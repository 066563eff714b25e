/*
 * Keeps the list of player entity objects on this client and drives them from network packets.
 * NetworkInitialPlayerID sets up the local player once. NetworkMovementConfirmed then creates or
 * updates a foreign entity, or, when the id is the local player's, writes the server's view
 * straight into that entity. Foreign packets shift the latest pose into old_sent, record arrival
 * times from Globals.client_game_timer and store the new pose. Every frame, Update interpolates
 * each foreign head between those two poses, shows or hides it by focused system and applies the
 * result to its transform.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class SteamEntityManager : MonoBehaviour
{

    /// <summary>
    /// playerPrefab is spawned for the local player and foreignPlayerPrefab for every other entity.
    /// </summary>
    public GameObject playerPrefab;
    public GameObject foreignPlayerPrefab;
    /// <summary>
    /// Holds the local player and all foreign entities. This class only adds to it, and lookups by
    /// id return the first matching entry.
    /// </summary>
    public List<GameObject> entity_list = new List<GameObject>();

    void Start()
    {
    }

    void Update()
    {
        //Interpolate the positions of all the entities here
        UpdateEntities();
    }

    /// <summary>
    /// Linear scan over entity_list comparing server_entity_id, so cost grows with the number of
    /// players; if an id appeared twice the earlier entry would win.
    /// </summary>
    public int FindEntityInEntityList(int which_entity_id)
    {
        //returns the index where the entity with this id resides in the list, or -1 if the entity cannot be found
        int current_index_search = 0;
        foreach (GameObject current_entity_search in entity_list)
        {
            SteamEntity steam_entity_search = current_entity_search.GetComponent<SteamEntity>();
            if (steam_entity_search.server_entity_id == which_entity_id)
            {
                return current_index_search;
            }
            current_index_search++;
        }
        return -1;
    }

    /// <summary>
    /// Expects a known id: FindEntityInEntityList returns -1 otherwise, and List indexing with -1
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    public string GetEntityNameFromEntityID(int which_entity_id_to_search)
    {
        int location_of_the_entity = FindEntityInEntityList(which_entity_id_to_search);
        GameObject entity_needed = entity_list[location_of_the_entity];
        SteamEntity entity_needed_steam_entity = entity_needed.GetComponent<SteamEntity>();
        return entity_needed_steam_entity.entity_name;
    }

    /// <summary>
    /// The local player is skipped because its transforms come from the camera rig, not from
    /// received packets.
    /// </summary>
    void UpdateEntities()
    {
        foreach (GameObject current_entity_object in entity_list)
        {
            if (current_entity_object.GetComponent<SteamEntity>().server_entity_id != Globals.local_players_server_entity_id)
            {
                UpdateEntity(current_entity_object.GetComponent<SteamEntity>());
            }
        }
    }

    /// <summary>
    /// Only head position and rotation are interpolated and applied; hand values are stored from
    /// packets but not used here. Position is applied only in the visible branches, while rotation
    /// is applied in every case.
    /// </summary>
    private void UpdateEntity(SteamEntity entity)
    {

        // Each position axis is interpolated on its own with the same two timestamps, on the
        // non-rotation path.
        entity.actual_head_position_x = interpolation(entity.new_sent_head_position_x, entity.old_sent_head_position_x, entity.actual_head_position_x, entity.new_sent_time, entity.old_sent_time, false);
        entity.actual_head_position_y = interpolation(entity.new_sent_head_position_y, entity.old_sent_head_position_y, entity.actual_head_position_y, entity.new_sent_time, entity.old_sent_time, false);
        entity.actual_head_position_z = interpolation(entity.new_sent_head_position_z, entity.old_sent_head_position_z, entity.actual_head_position_z, entity.new_sent_time, entity.old_sent_time, false);
        // Rotation axes take the wrap-around path so a turn across 0/360 degrees goes the short
        // way.
        entity.actual_head_rotation_x = interpolation(entity.new_sent_head_rotation_x, entity.old_sent_head_rotation_x, entity.actual_head_rotation_x, entity.new_sent_time, entity.old_sent_time, true);
        entity.actual_head_rotation_y = interpolation(entity.new_sent_head_rotation_y, entity.old_sent_head_rotation_y, entity.actual_head_rotation_y, entity.new_sent_time, entity.old_sent_time, true);
        entity.actual_head_rotation_z = interpolation(entity.new_sent_head_rotation_z, entity.old_sent_head_rotation_z, entity.actual_head_rotation_z, entity.new_sent_time, entity.old_sent_time, true);


        //Control Rendering based on whether the entity is in the simulation's currently focused system
        if (entity.current_system_id == Globals.simulation_master.GetComponent<Simulation_Master>().currently_focused_system_star_celestial_object_id ){
            entity.gameObject.SetActive(true);
            entity.head.transform.position = new Vector3(entity.actual_head_position_x, entity.actual_head_position_y, entity.actual_head_position_z);
        }
        //Entity is in another system while the planet system is focused, render it at that system's object
        else if (entity.current_system_id != -5 && Globals.simulation_master.GetComponent<Simulation_Master>().currently_focused_system_star_celestial_object_id == -5 && IsIndexInRange(Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects, entity.current_system_id)){
            entity.gameObject.SetActive(true);
            // The interpolated head position is ignored here; the head is placed exactly on the
            // celestial object's transform.
            entity.head.transform.position = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[entity.current_system_id].gameObject.transform.position;
        }
        //Entity is not in the current focused system
        else if (Globals.simulation_master.GetComponent<Simulation_Master>().currently_focused_system_star_celestial_object_id != -5){
            // SetActive(false) leaves the object in entity_list, so it keeps being updated and is
            // switched back on once the focus matches again.
            entity.gameObject.SetActive(false);
        }
        // Applied in every branch, so a hidden entity's head rotation stays current while it is
        // inactive.
        entity.head.transform.eulerAngles = new Vector3(entity.actual_head_rotation_x, entity.actual_head_rotation_y, entity.actual_head_rotation_z);

    }

    /// <summary>
    /// Same bounds rule as in SteamEntity: a null collection, a negative index or an index &gt;=
    /// Count gives false.
    /// </summary>
    private static bool IsIndexInRange(ICollection collection, int index)
    {
        return collection != null && index >= 0 && index < collection.Count;
    }
    
    /// <summary>
    /// Advances actual_value one frame toward new_sent_value at the rate the last two packets
    /// imply. The rate is (new - old) / (new_time - old_time) per timer unit, multiplied by the
    /// frame's unscaled delta in milliseconds. Example: old 2, new 4 and times 1000 and 1100 give
    /// 0.02 per unit, so a 16 ms frame moves actual by 0.32.
    /// </summary>
    float interpolation(float new_sent_value,float old_sent_value,float actual_value,float new_sent_time, float old_sent_time, bool rotation ){
        float interpolation_multiplier;
        float to_change = new_sent_value - old_sent_value;
        float time_to_travel = (float)new_sent_time - (float)old_sent_time;
        // Unscaled delta, so changing Time.timeScale does not slow or freeze the movement of
        // remote players.
        float delta_time = Time.unscaledDeltaTime * 1000;
        
        // A jump of more than 120 degrees is treated as crossing 0/360. Old 350 and new 10 make
        // old -10 and to_change +20, while old 10 and new 350 make old 370 and to_change -20. Only
        // to_change uses the shifted old value.
        if (rotation)
        {
            if (old_sent_value - new_sent_value > 120)
            {
                old_sent_value -= 360;
            }
            if (new_sent_value - old_sent_value > 120)
            {
                old_sent_value += 360;
            }

            to_change = new_sent_value - old_sent_value;
        }
 
        // Stepping continues only while the time since the latest packet is at most one packet
        // interval. Otherwise the value snaps to new_sent_value, as it does for equal timestamps
        // after creation. Packets at 1000 and 1100 keep it stepping until the timer passes 1200.
        if (time_to_travel != 0 && (Globals.client_game_timer - new_sent_time) <= time_to_travel)
        {
            if (to_change != 0)
            {
                interpolation_multiplier = to_change / time_to_travel;
            }
            else 
            {
                interpolation_multiplier = 0;
            }

            // The step is kept only if it does not pass new_sent_value by more than 0.005 from the
            // side actual is on; otherwise actual snaps to the target. Example: new 10, actual 9
            // and step 0.5 give 9.5, while from 9.8 the step would reach 10.3, so actual becomes
            // 10.
            if ((actual_value + (interpolation_multiplier * delta_time)) >= (new_sent_value - 0.005f) && actual_value >= new_sent_value || (actual_value + (interpolation_multiplier * delta_time)) <= (new_sent_value + 0.005f) && actual_value < new_sent_value)
            {
                actual_value += (interpolation_multiplier * delta_time);
            }
            else 
            {
                actual_value = new_sent_value;
            }
        }
        else
        {
            actual_value = new_sent_value;
        }

        return actual_value;
    }

    //NETWORKING
    public void NetworkInitialPlayerID(BinaryReader p)
    {
        //Only recieve if local id has not been set (this should never reset it!!!)
        if (Globals.local_players_server_entity_id == 0)
        {
            // Reads the entity id, state as int32, name as a length-prefixed string, then company
            // id, and must keep that order. Because of the guard above, a repeated initial packet
            // is ignored without reading its bytes.
            int incomingID = 0;

            incomingID = p.ReadInt32();
            Globals.local_players_server_entity_id = incomingID;

            Debug.Log("Initial player ID received: " + incomingID);

            //Create Entity
            GameObject entity1;
            // Reuses a scene object already named entity_<id> if there is one, otherwise spawns
            // the local prefab at a fixed starting spot.
            GameObject search_entity1 = GameObject.Find("entity_" + Globals.local_players_server_entity_id);

            if (search_entity1)
            {
                entity1 = search_entity1;
            }
            else 
            {
                entity1 = Instantiate(playerPrefab, new Vector3(0.307f, 0.0f, -0.283f), Quaternion.identity);
            }

            entity1.tag = "Entity";
            entity1.name = "entity_" + Globals.local_players_server_entity_id;
            // Setting Globals.local_player is what lets SteamEntity.Update attach this object to a
            // camera rig, and NetworkMovementConfirmed checks it before accepting any movement
            // packet.
            Globals.local_player = entity1;
            SteamEntity steam_entity = entity1.GetComponent<SteamEntity>();
            // These fields are filled in the same call as Instantiate, before SteamEntity.Start
            // runs, so the hat colour and name plate pick them up.
            steam_entity.entity_state = (Constants.EntityState)p.ReadInt32();
            steam_entity.entity_name = p.ReadString();
            steam_entity.company_id = p.ReadInt32();
            Debug.Log("Entity Self created");

            //Update IDS
            steam_entity.server_entity_id = Globals.local_players_server_entity_id;

            //Update Locations
            steam_entity.new_sent_time = 0;
            // The old pose is zeroed along with new_sent_time just above and old_sent_time below;
            // new_sent pose values keep whatever the prefab held.
            steam_entity.old_sent_head_position_x = 0;
            steam_entity.old_sent_head_position_y = 0;
            steam_entity.old_sent_head_position_z = 0;
            steam_entity.old_sent_head_rotation_x = 0;
            steam_entity.old_sent_head_rotation_y = 0;
            steam_entity.old_sent_head_rotation_z = 0;

            steam_entity.old_sent_left_hand_position_x = 0;
            steam_entity.old_sent_left_hand_position_y = 0;
            steam_entity.old_sent_left_hand_position_z = 0;
            steam_entity.old_sent_left_hand_rotation_x = 0;
            steam_entity.old_sent_left_hand_rotation_y = 0;
            steam_entity.old_sent_left_hand_rotation_z = 0;

            steam_entity.old_sent_right_hand_position_x = 0;
            steam_entity.old_sent_right_hand_position_y = 0;
            steam_entity.old_sent_right_hand_position_z = 0;
            steam_entity.old_sent_right_hand_rotation_x = 0;
            steam_entity.old_sent_right_hand_rotation_y = 0;
            steam_entity.old_sent_right_hand_rotation_z = 0;

            //Update Clock
            steam_entity.old_sent_time = 0;

            //Create Entity in Array
            entity_list.Add(entity1);
        }
    }

    //Add new players
    public void NetworkMovementConfirmed(BinaryReader p)
    {
        // Reads the entity id, state int32, name string, company int32, system id int32, six head
        // floats, a vr bool, then twelve hand floats only if vr is true; every branch reads in
        // this order. If the guard below fails, nothing after the id is read.
        int incoming_foreign_id = 0;
        GameObject entity_iterator = null;

        incoming_foreign_id = p.ReadInt32();

        //Check that the player has an ID and that it has been set correctly (it has the same ID) - IF its not the local player, continue on
        if (Globals.local_players_server_entity_id > 0 && Globals.local_players_server_entity_id == Globals.local_player.GetComponent<SteamEntity>().server_entity_id)
        {
            SteamEntity steam_entity_iterator;
            // Any other player's id goes to create-or-update; the local player's own id falls to
            // the final else.
            if (incoming_foreign_id != Globals.local_players_server_entity_id)
            {
                string entity_name = "entity_" + incoming_foreign_id;

                //If the entity does not exist, create it
                if (FindEntityInEntityList(incoming_foreign_id) == -1)
                {
                    Debug.Log("MOVEMENT PACKET - 2 The entity does not exists: " + incoming_foreign_id);
                    // New foreign entity, spawned from foreignPlayerPrefab at the same fixed spot
                    // used for the local player.
                    entity_iterator = Instantiate(foreignPlayerPrefab, new Vector3(0.307f, 0.0f, -0.283f), Quaternion.identity);
                    entity_iterator.name = entity_name;
                    entity_iterator.GetComponent<SteamEntity>().entity_state = (Constants.EntityState)p.ReadInt32();
                    entity_iterator.GetComponent<SteamEntity>().entity_name = p.ReadString();
                    entity_iterator.GetComponent<SteamEntity>().company_id = p.ReadInt32();
                    entity_iterator.GetComponent<SteamEntity>().current_system_id = p.ReadInt32();
                    entity_iterator.tag = "Entity";
                    steam_entity_iterator = entity_iterator.GetComponent<SteamEntity>();

                    //actual positions
                    steam_entity_iterator.new_sent_head_position_x = p.ReadSingle();
                    steam_entity_iterator.new_sent_head_position_y = p.ReadSingle();
                    steam_entity_iterator.new_sent_head_position_z = p.ReadSingle();
                    steam_entity_iterator.new_sent_head_rotation_x = p.ReadSingle();
                    steam_entity_iterator.new_sent_head_rotation_y = p.ReadSingle();
                    steam_entity_iterator.new_sent_head_rotation_z = p.ReadSingle();

                    // The vr flag decides whether twelve more floats follow, so it has to be read
                    // before any hand value.
                    steam_entity_iterator.vr = p.ReadBoolean();
                    if (steam_entity_iterator.vr) {
                        steam_entity_iterator.new_sent_left_hand_position_x = p.ReadSingle();
                        steam_entity_iterator.new_sent_left_hand_position_y = p.ReadSingle();
                        steam_entity_iterator.new_sent_left_hand_position_z = p.ReadSingle();
                        steam_entity_iterator.new_sent_left_hand_rotation_x = p.ReadSingle();
                        steam_entity_iterator.new_sent_left_hand_rotation_y = p.ReadSingle();
                        steam_entity_iterator.new_sent_left_hand_rotation_z = p.ReadSingle();

                        steam_entity_iterator.new_sent_right_hand_position_x = p.ReadSingle();
                        steam_entity_iterator.new_sent_right_hand_position_y = p.ReadSingle();
                        steam_entity_iterator.new_sent_right_hand_position_z = p.ReadSingle();
                        steam_entity_iterator.new_sent_right_hand_rotation_x = p.ReadSingle();
                        steam_entity_iterator.new_sent_right_hand_rotation_y = p.ReadSingle();
                        steam_entity_iterator.new_sent_right_hand_rotation_z = p.ReadSingle();
                    }
                    steam_entity_iterator.local_movement_update_counter_of_last_packet = Globals.local_movement_packet_counter;

                    // Copying new into old makes to_change zero, and with both times set to the
                    // current timer below, the first interpolation snaps to the received pose.
                    steam_entity_iterator.old_sent_head_position_x = steam_entity_iterator.new_sent_head_position_x;
                    steam_entity_iterator.old_sent_head_position_y = steam_entity_iterator.new_sent_head_position_y;
                    steam_entity_iterator.old_sent_head_position_z = steam_entity_iterator.new_sent_head_position_z;
                    steam_entity_iterator.old_sent_head_rotation_x = steam_entity_iterator.new_sent_head_rotation_x;
                    steam_entity_iterator.old_sent_head_rotation_y = steam_entity_iterator.new_sent_head_rotation_y;
                    steam_entity_iterator.old_sent_head_rotation_z = steam_entity_iterator.new_sent_head_rotation_z;

                    if (steam_entity_iterator.vr) {
                        steam_entity_iterator.old_sent_left_hand_position_x = steam_entity_iterator.new_sent_left_hand_position_x;
                        steam_entity_iterator.old_sent_left_hand_position_y = steam_entity_iterator.new_sent_left_hand_position_y;
                        steam_entity_iterator.old_sent_left_hand_position_z = steam_entity_iterator.new_sent_left_hand_position_z;
                        steam_entity_iterator.old_sent_left_hand_rotation_x = steam_entity_iterator.new_sent_left_hand_rotation_x;
                        steam_entity_iterator.old_sent_left_hand_rotation_y = steam_entity_iterator.new_sent_left_hand_rotation_y;
                        steam_entity_iterator.old_sent_left_hand_rotation_z = steam_entity_iterator.new_sent_left_hand_rotation_z;

                        steam_entity_iterator.old_sent_right_hand_position_x = steam_entity_iterator.new_sent_right_hand_position_x;
                        steam_entity_iterator.old_sent_right_hand_position_y = steam_entity_iterator.new_sent_right_hand_position_y;
                        steam_entity_iterator.old_sent_right_hand_position_z = steam_entity_iterator.new_sent_right_hand_position_z;
                        steam_entity_iterator.old_sent_right_hand_rotation_x = steam_entity_iterator.new_sent_right_hand_rotation_x;
                        steam_entity_iterator.old_sent_right_hand_rotation_y = steam_entity_iterator.new_sent_right_hand_rotation_y;
                        steam_entity_iterator.old_sent_right_hand_rotation_z = steam_entity_iterator.new_sent_right_hand_rotation_z;
                    }

                    steam_entity_iterator.new_sent_time = Globals.client_game_timer;
                    steam_entity_iterator.old_sent_time = steam_entity_iterator.new_sent_time;


                    // The id is assigned before Add, so FindEntityInEntityList matches this entity
                    // from the next packet on.
                    steam_entity_iterator.server_entity_id = incoming_foreign_id;

                    //Add foreign to ArrayList
                    entity_list.Add(entity_iterator);

                }
                //If the entity already exists, update it
                else {
                    // Existing entity: the latest pose is shifted into old_sent before new_sent is
                    // overwritten from this packet.
                    entity_iterator = entity_list[FindEntityInEntityList(incoming_foreign_id)];
                    entity_iterator.GetComponent<SteamEntity>().entity_state = (Constants.EntityState)p.ReadInt32();
                    entity_iterator.GetComponent<SteamEntity>().entity_name = p.ReadString();
                    entity_iterator.GetComponent<SteamEntity>().company_id = p.ReadInt32();
                    entity_iterator.GetComponent<SteamEntity>().current_system_id = p.ReadInt32();
                    steam_entity_iterator = entity_iterator.GetComponent<SteamEntity>();
                    steam_entity_iterator.local_movement_update_counter_of_last_packet = Globals.local_movement_packet_counter;

                    steam_entity_iterator.old_sent_head_position_x = steam_entity_iterator.new_sent_head_position_x;
                    steam_entity_iterator.old_sent_head_position_y = steam_entity_iterator.new_sent_head_position_y;
                    steam_entity_iterator.old_sent_head_position_z = steam_entity_iterator.new_sent_head_position_z;
                    steam_entity_iterator.old_sent_head_rotation_x = steam_entity_iterator.new_sent_head_rotation_x;
                    steam_entity_iterator.old_sent_head_rotation_y = steam_entity_iterator.new_sent_head_rotation_y;
                    steam_entity_iterator.old_sent_head_rotation_z = steam_entity_iterator.new_sent_head_rotation_z;

                    // Hand copying uses the vr flag stored from the previous packet, because the
                    // new flag is only read further down.
                    if (steam_entity_iterator.vr) {
                        steam_entity_iterator.old_sent_left_hand_position_x = steam_entity_iterator.new_sent_left_hand_position_x;
                        steam_entity_iterator.old_sent_left_hand_position_y = steam_entity_iterator.new_sent_left_hand_position_y;
                        steam_entity_iterator.old_sent_left_hand_position_z = steam_entity_iterator.new_sent_left_hand_position_z;
                        steam_entity_iterator.old_sent_left_hand_rotation_x = steam_entity_iterator.new_sent_left_hand_rotation_x;
                        steam_entity_iterator.old_sent_left_hand_rotation_y = steam_entity_iterator.new_sent_left_hand_rotation_y;
                        steam_entity_iterator.old_sent_left_hand_rotation_z = steam_entity_iterator.new_sent_left_hand_rotation_z;

                        steam_entity_iterator.old_sent_right_hand_position_x = steam_entity_iterator.new_sent_right_hand_position_x;
                        steam_entity_iterator.old_sent_right_hand_position_y = steam_entity_iterator.new_sent_right_hand_position_y;
                        steam_entity_iterator.old_sent_right_hand_position_z = steam_entity_iterator.new_sent_right_hand_position_z;
                        steam_entity_iterator.old_sent_right_hand_rotation_x = steam_entity_iterator.new_sent_right_hand_rotation_x;
                        steam_entity_iterator.old_sent_right_hand_rotation_y = steam_entity_iterator.new_sent_right_hand_rotation_y;
                        steam_entity_iterator.old_sent_right_hand_rotation_z = steam_entity_iterator.new_sent_right_hand_rotation_z;
                    }

                    // In VR the actual head and hand values jump to the previous target on each
                    // packet, so interpolation restarts from the last received pose. Outside VR,
                    // actual keeps its interpolated value.
                    if (steam_entity_iterator.vr) {                  
                        steam_entity_iterator.actual_head_position_x = steam_entity_iterator.old_sent_head_position_x;
                        steam_entity_iterator.actual_head_position_y = steam_entity_iterator.old_sent_head_position_y;
                        steam_entity_iterator.actual_head_position_z = steam_entity_iterator.old_sent_head_position_z;
                        steam_entity_iterator.actual_head_rotation_x = steam_entity_iterator.old_sent_head_rotation_x;
                        steam_entity_iterator.actual_head_rotation_y = steam_entity_iterator.old_sent_head_rotation_y;
                        steam_entity_iterator.actual_head_rotation_z = steam_entity_iterator.old_sent_head_rotation_z;

                        steam_entity_iterator.actual_left_hand_position_x = steam_entity_iterator.old_sent_left_hand_position_x;
                        steam_entity_iterator.actual_left_hand_position_y = steam_entity_iterator.old_sent_left_hand_position_y;
                        steam_entity_iterator.actual_left_hand_position_z = steam_entity_iterator.old_sent_left_hand_position_z;
                        steam_entity_iterator.actual_left_hand_rotation_x = steam_entity_iterator.old_sent_left_hand_rotation_x;
                        steam_entity_iterator.actual_left_hand_rotation_y = steam_entity_iterator.old_sent_left_hand_rotation_y;
                        steam_entity_iterator.actual_left_hand_rotation_z = steam_entity_iterator.old_sent_left_hand_rotation_z;

                        steam_entity_iterator.actual_right_hand_position_x = steam_entity_iterator.old_sent_right_hand_position_x;
                        steam_entity_iterator.actual_right_hand_position_y = steam_entity_iterator.old_sent_right_hand_position_y;
                        steam_entity_iterator.actual_right_hand_position_z = steam_entity_iterator.old_sent_right_hand_position_z;
                        steam_entity_iterator.actual_right_hand_rotation_x = steam_entity_iterator.old_sent_right_hand_rotation_x;
                        steam_entity_iterator.actual_right_hand_rotation_y = steam_entity_iterator.old_sent_right_hand_rotation_y;
                        steam_entity_iterator.actual_right_hand_rotation_z = steam_entity_iterator.old_sent_right_hand_rotation_z;
                    }

                    // Arrival times shift the same way: the previous arrival becomes old_sent_time
                    // and the current timer becomes new_sent_time, making the span the gap between
                    // packets.
                    steam_entity_iterator.old_sent_time = steam_entity_iterator.new_sent_time;
                    steam_entity_iterator.new_sent_time = Globals.client_game_timer;

                    steam_entity_iterator.new_sent_head_position_x = p.ReadSingle();
                    steam_entity_iterator.new_sent_head_position_y = p.ReadSingle();
                    steam_entity_iterator.new_sent_head_position_z = p.ReadSingle();
                    steam_entity_iterator.new_sent_head_rotation_x = p.ReadSingle();
                    steam_entity_iterator.new_sent_head_rotation_y = p.ReadSingle();
                    steam_entity_iterator.new_sent_head_rotation_z = p.ReadSingle();

                    steam_entity_iterator.vr = p.ReadBoolean();
                    if (steam_entity_iterator.vr) {
                        steam_entity_iterator.new_sent_left_hand_position_x = p.ReadSingle();
                        steam_entity_iterator.new_sent_left_hand_position_y = p.ReadSingle();
                        steam_entity_iterator.new_sent_left_hand_position_z = p.ReadSingle();
                        steam_entity_iterator.new_sent_left_hand_rotation_x = p.ReadSingle();
                        steam_entity_iterator.new_sent_left_hand_rotation_y = p.ReadSingle();
                        steam_entity_iterator.new_sent_left_hand_rotation_z = p.ReadSingle();

                        steam_entity_iterator.new_sent_right_hand_position_x = p.ReadSingle();
                        steam_entity_iterator.new_sent_right_hand_position_y = p.ReadSingle();
                        steam_entity_iterator.new_sent_right_hand_position_z = p.ReadSingle();
                        steam_entity_iterator.new_sent_right_hand_rotation_x = p.ReadSingle();
                        steam_entity_iterator.new_sent_right_hand_rotation_y = p.ReadSingle();
                        steam_entity_iterator.new_sent_right_hand_rotation_z = p.ReadSingle();
                    }
                }

            }
            //Local entity data update
            else // the player is the local player - writing this player's data from the server back into the local player's steam entity script
            {
                // The local counter advances only here, once per echoed local packet, and its
                // value is stamped on the local player.
                Globals.local_movement_packet_counter++;
                Globals.local_player.GetComponent<SteamEntity>().local_movement_update_counter_of_last_packet = Globals.local_movement_packet_counter;

                // Finds the local player in entity_list by id; NetworkInitialPlayerID added it
                // there.
                entity_iterator = entity_list[FindEntityInEntityList(incoming_foreign_id)];
                steam_entity_iterator = entity_iterator.GetComponent<SteamEntity>();
                Constants.EntityState recieved_entity_state = (Constants.EntityState)p.ReadInt32();
                //Only change it if it is not in the configuration editor state
                if (steam_entity_iterator.entity_state != Constants.EntityState.in_menus_and_editors) {
                    steam_entity_iterator.entity_state = recieved_entity_state;
                }
                steam_entity_iterator.entity_name = p.ReadString();
                steam_entity_iterator.company_id = p.ReadInt32();
                steam_entity_iterator.current_system_id = p.ReadInt32();
                // Server values go straight into actual_* with no interpolation; since
                // UpdateEntities skips the local player, nothing in this class applies them to its
                // transforms.
                steam_entity_iterator.actual_head_position_x = p.ReadSingle();
                steam_entity_iterator.actual_head_position_y = p.ReadSingle();
                steam_entity_iterator.actual_head_position_z = p.ReadSingle();
                steam_entity_iterator.actual_head_rotation_x = p.ReadSingle();
                steam_entity_iterator.actual_head_rotation_y = p.ReadSingle();
                steam_entity_iterator.actual_head_rotation_z = p.ReadSingle();

                steam_entity_iterator.vr = p.ReadBoolean();
                if (steam_entity_iterator.vr) {

                    steam_entity_iterator.actual_left_hand_position_x = p.ReadSingle();
                    steam_entity_iterator.actual_left_hand_position_y = p.ReadSingle();
                    steam_entity_iterator.actual_left_hand_position_z = p.ReadSingle();
                    steam_entity_iterator.actual_left_hand_rotation_x = p.ReadSingle();
                    steam_entity_iterator.actual_left_hand_rotation_y = p.ReadSingle();
                    steam_entity_iterator.actual_left_hand_rotation_z = p.ReadSingle();

                    steam_entity_iterator.actual_right_hand_position_x = p.ReadSingle();
                    steam_entity_iterator.actual_right_hand_position_y = p.ReadSingle();
                    steam_entity_iterator.actual_right_hand_position_z = p.ReadSingle();
                    steam_entity_iterator.actual_right_hand_rotation_x = p.ReadSingle();
                    steam_entity_iterator.actual_right_hand_rotation_y = p.ReadSingle();
                    steam_entity_iterator.actual_right_hand_rotation_z = p.ReadSingle();
                }
            }
        }
    }
}
