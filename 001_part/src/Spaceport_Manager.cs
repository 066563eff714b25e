using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class Spaceport_Manager : MonoBehaviour {

    /// <summary>
    /// Supplies the game mode and which views are open; these decide which network messages are
    /// sent and whether new spaceports are shown.
    /// </summary>
    public Simulation_Master simulation_master_link;
    /// <summary>
    /// Company list indexed by company id; its count bounds the pie graph, gate cost and packet
    /// check loops.
    /// </summary>
    public Company_Manager company_manager_link;
    /// <summary>
    /// Celestial objects indexed by planetoid id; spaceports are parented under these, and each
    /// Planetoid's spaceport_id points back into spaceports.
    /// </summary>
    public Celestial_Object_Manager celestial_object_manager_link;
    /// <summary>
    /// Indexed by spaceport type number: a spaceport's spaceport_type selects its entry,
    /// UpgradeSpaceportToNextSize moves to the next index, and the last entry is the largest type.
    /// </summary>
    public List<class_spaceport_types> spaceport_types = new List<class_spaceport_types>();
    /// <summary>
    /// The list position of each spaceport matches its spaceport_id, so
    /// spaceports[planetoid.spaceport_id] finds a planetoid's spaceport.
    /// </summary>
    public List<Spaceport> spaceports = new List<Spaceport>();

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    //--------------------------------------------------------
    //  ***spaceport creation functions***
    //--------------------------------------------------------

    public void CreateNewSpaceport(int spaceport_type, int planetoid_id, int founded_by_which_company, int founded_date)
    {
        // Instantiates the prefab for the given type, so spaceport_type must be a valid index into
        // spaceport_types and the prefab must carry a Spaceport component.
        GameObject new_spaceport = (GameObject)Instantiate(spaceport_types[spaceport_type].spaceport_type_prefab);
        Spaceport new_spaceport_link = new_spaceport.GetComponent<Spaceport>();
        // The id is the list count read before the Add, so the new spaceport's id equals its index
        // in spaceports; the spaceports[id] lookups throughout this class rely on that.
        new_spaceport_link.spaceport_id = spaceports.Count;
        spaceports.Add(new_spaceport_link);
        new_spaceport_link.planetoid_id_of_host = planetoid_id;
        new_spaceport_link.colony_founded_by_which_company = founded_by_which_company;
        new_spaceport_link.colony_founded_date = founded_date;

        // Parenting to the host planetoid with zero local position and rotation and unit scale
        // places the spaceport exactly on the planetoid, and it then moves with the planetoid.
        new_spaceport.transform.parent = celestial_object_manager_link.celestial_objects[planetoid_id].transform;
        new_spaceport.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        new_spaceport.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
        new_spaceport.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        // Links the planetoid back to its spaceport; the gate cost and routing code reach a
        // planetoid's spaceport only through this id.
        celestial_object_manager_link.celestial_objects[planetoid_id].GetComponent<Planetoid>().spaceport_id = new_spaceport_link.spaceport_id;

        // Spaceports start hidden and are shown again only while the system or planet view is
        // open; the one shown is the first Spaceport found under the planetoid.
        new_spaceport_link.disable();
        if (simulation_master_link.is_system_view_active || simulation_master_link.is_planet_view_active)
        {
            celestial_object_manager_link.celestial_objects[planetoid_id].gameObject.GetComponentInChildren<Spaceport>().enable();
        }
    }


    //--------------------------------------------------------
    //  ***Pie Graph functions***
    //--------------------------------------------------------

    public void UpdateStaceportPieGraph(Spaceport spaceport, WMG_Pie_Graph graph)
    {
        // Fills the graph slots by company index, and slot 8 holds the gates nobody leases.
        // Example: 10 gates, with company 0 leasing 3 and company 2 leasing 2, give slice values
        // 3, 0, 2, and so on, with 5 in slot 8.
        if (spaceport.spaceport_gates.Count != 0)
        {
            int unowned_gates = spaceport.spaceport_gates.Count;
            // Counts are indexed by owning_company, so company ids must lie in 0 to 7; graph slot
            // 8 is kept for unleased gates.
            int[] gates_per_company = new int[8];
            foreach (Spaceport_Gate gate in spaceport.spaceport_gates)
            {
                if (gate.owning_company != Constants.NONE)
                {
                    gates_per_company[gate.owning_company]++;
                    unowned_gates--;
                }
            }
            for (int i = 0; i < company_manager_link.companies.Count; i++)
            {
                graph.sliceValues[i] = gates_per_company[i];
                graph.sliceLabels[i] = company_manager_link.companies[i].company_name;
                graph.sliceColors[i] = company_manager_link.companies[i].company_color;
            }
            graph.sliceValues[8] = unowned_gates;
        }
        else
        {
            for (int i = 0; i < company_manager_link.companies.Count; i++)
            {
                graph.sliceValues[i] = 0;
                graph.sliceLabels[i] = company_manager_link.companies[i].company_name;
                graph.sliceColors[i] = company_manager_link.companies[i].company_color;
            }
            // With no gates every company slice is 0, and the unleased slot is set to 1 so the
            // graph still has a non-zero total to draw.
            graph.sliceValues[8] = 1;
        }
    }

    //--------------------------------------------------------
    //  ***Gate Lease functions***
    //--------------------------------------------------------

    public float CalculateGateInitialBuyCost(int which_spaceport, int which_planetoid, int which_company)
    {
        // Price for one company to lease a new gate: 20 months of rent, raised by the share of
        // gates already leased, that is rent * 20 * (1 + share). Example: rent 50 with 4 of 10
        // gates leased gives 1000 + 0.4 * 1000 = 1400. The starting 2000 is always replaced.
        float cost = 2000.0f;

        // Side effect: the company's monthly rent is stored on the spaceport here.
        // CalculateNewGateCostsForPlanetoid therefore fills both cost arrays through this one
        // call, and per_gate_monthly_cost must already be allocated.
        spaceports[which_spaceport].per_gate_monthly_cost[which_company] = CalculateGateRentCost(which_spaceport, which_planetoid, which_company);
        cost = (spaceports[which_spaceport].per_gate_monthly_cost[which_company] * 20.0f) + ((GatesUsedDividedByTotalGates(which_spaceport)) * spaceports[which_spaceport].per_gate_monthly_cost[which_company] * 20.0f);

        return cost;
    }

    /// <summary>
    /// Monthly rent from the host planetoid: (85 - development * 42.5 + sqrt(population) / 100) *
    /// (3.5 - 2.5 * the company's local reputation). Only the square root is divided by 100.
    /// Example: development 1 and population 1,000,000 give 85 - 42.5 + 10 = 52.5; reputation 1
    /// keeps it at 52.5, and reputation 0 multiplies it by 3.5 to 183.75. The starting 100 is
    /// always replaced.
    /// </summary>
    public float CalculateGateRentCost(int which_spaceport, int which_planetoid, int which_company)
    {
        float cost = 100.0f;

        cost = ((85.0f - (celestial_object_manager_link.celestial_objects[which_planetoid].GetComponent<Planetoid>().development * 42.5f) + Mathf.Pow(celestial_object_manager_link.celestial_objects[which_planetoid].GetComponent<Planetoid>().population, (1.0f / 2.0f)) / 100.0f) * (3.5f - (2.5f * celestial_object_manager_link.celestial_objects[which_planetoid].GetComponent<Planetoid>().local_company_reputation[which_company])));

        return cost;
    }

    /// <summary>
    /// Share of gates that have an owner, counting every gate whose owning_company is not NONE; 4
    /// leased gates out of 10 give 0.4.
    /// </summary>
    public float GatesUsedDividedByTotalGates(int which_spaceport)
    {
        int unowned_gates = 0;
        for (int i = 0; i < spaceports[which_spaceport].spaceport_gates.Count; i++)
        {
            if (spaceports[which_spaceport].spaceport_gates[i].owning_company != Constants.NONE)
            {
                unowned_gates++;
            }
        }

        return ((float)unowned_gates / (float)spaceports[which_spaceport].spaceport_gates.Count);
    }

    /// <summary>
    /// Allows another lease when the value from
    /// GetPercentageOfGatesForCompanyAtSpaceportIfTheyBoughtOneMore does not exceed the company's
    /// local reputation on the host planetoid. Example: with 10 gates and 7 held by the company, (7
    /// - 5) / 5 = 0.4, so a reputation of at least 0.4 is needed.
    /// </summary>
    public bool DoesCompanyHaveEnoughReputationToLeaseAnotherGateAtThisSpaceport(int which_company_id, int which_spaceport_id)
    {
        if (GetPercentageOfGatesForCompanyAtSpaceportIfTheyBoughtOneMore(which_company_id, which_spaceport_id) <= celestial_object_manager_link.celestial_objects[spaceports[which_spaceport_id].planetoid_id_of_host].GetComponent<Planetoid>().local_company_reputation[which_company_id])
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Measures how far the company's current gate count goes past half of the gates, as a fraction
    /// of that half. Holding half or fewer returns 0, and a spaceport with no gates returns 1. The
    /// half uses integer division, so 7 gates give a half of 3.
    /// </summary>
    public float GetPercentageOfGatesForCompanyAtSpaceportIfTheyBoughtOneMore(int which_company_id, int which_spaceport_id)
    {
        int temp_gates_owned = GetNumberOfGatesForCompanyAtSpaceport(which_company_id, which_spaceport_id);

        if (spaceports[which_spaceport_id].spaceport_gates.Count > 0)
        {
            if (temp_gates_owned > (spaceports[which_spaceport_id].spaceport_gates.Count / 2))
            {
                // Casting the owned count to float makes the whole expression float, so dividing
                // by the integer half is not truncated: 5 owned of 7 gives (5 - 3) / 3, about
                // 0.667.
                return ((float)temp_gates_owned - (spaceports[which_spaceport_id].spaceport_gates.Count / 2)) / (spaceports[which_spaceport_id].spaceport_gates.Count / 2);
            }
            return 0.0f;
        }
        else
        {
            return 1.0f;
        }
    }

    /// <summary>
    /// Counts the gates whose owning_company equals the given id; passing NONE counts the unleased
    /// gates.
    /// </summary>
    public int GetNumberOfGatesForCompanyAtSpaceport(int which_company_id, int which_spaceport_id)
    {
        int temp_num_gates = 0;

        for (int i = 0; i < spaceports[which_spaceport_id].spaceport_gates.Count; i++)
        {
            if (spaceports[which_spaceport_id].spaceport_gates[i].owning_company == which_company_id)
            {
                temp_num_gates++;
            }
        }

        return temp_num_gates;
    }

    /// <summary>
    /// Overwrites any current owner with the given company and tints the gate sprite in the company
    /// colour; ownership and reputation are not checked here. The local change comes first. A host
    /// then sends the whole spaceport to its clients, and any non-client also tells the AI manager
    /// when that company is AI-controlled; a client instead forwards the change to the host.
    /// </summary>
    public void LeaseGate(int which_company, int which_spaceport_id, int which_gate_id)
    {
        Spaceport_Gate temp_lease_target = spaceports[which_spaceport_id].spaceport_gates[which_gate_id];
        temp_lease_target.owning_company = which_company;
        temp_lease_target.gameObject.GetComponentInChildren<SpriteRenderer>().color = Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[which_company].company_color;

        //client-server call function
        if (simulation_master_link.game_mode != Constants.GAME_MODE_CLIENT)
        {
            if (simulation_master_link.game_mode == Constants.GAME_MODE_HOST)
            {
                //already done locally, notify clients
                Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendSpaceportUpdate(spaceports[which_spaceport_id], null, true);
            }

            //also notify AI clients
            if (Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[which_company].controller_type == Constants.ControllerType.controller_type_ai)
            {
                Globals.simulation_master.GetComponent<Simulation_Master>().ai_manager_link.NotifyAIOfGateLeaseChange(which_company, which_spaceport_id, which_gate_id, true);
            }
        }
        else
        {
            // On a client the gate has already changed locally; the host handles this packet in
            // NotifyHostOfGateLeaseChangeRecievePacket.
            NotifyHostOfGateLeaseChangeSendPacket(which_company, which_spaceport_id, which_gate_id, true);
        }
    }

    /// <summary>
    /// Only the company holding the gate can release it. The gate goes back to NONE and its sprite
    /// to half-transparent white, the unleased look, and notification follows the same order as
    /// LeaseGate with lease false. On a mismatch the method only logs and changes nothing.
    /// </summary>
    public void CancelLeaseGate(int which_company, int which_spaceport_id, int which_gate_id)
    {
        Spaceport_Gate temp_lease_target = spaceports[which_spaceport_id].spaceport_gates[which_gate_id];
        if (temp_lease_target.owning_company == which_company)
        {
            temp_lease_target.owning_company = Constants.NONE;
            temp_lease_target.gameObject.GetComponentInChildren<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
            
            //client-server call function
            if (simulation_master_link.game_mode != Constants.GAME_MODE_CLIENT)
            {
                if (simulation_master_link.game_mode == Constants.GAME_MODE_HOST)
                {
                    //already done locally, notify clients
                    Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendSpaceportUpdate(spaceports[which_spaceport_id], null, true);
                }

                //also notify AI clients
                if (Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[which_company].controller_type == Constants.ControllerType.controller_type_ai)
                {
                    Globals.simulation_master.GetComponent<Simulation_Master>().ai_manager_link.NotifyAIOfGateLeaseChange(which_company, which_spaceport_id, which_gate_id, false);
                }
            }
            else
            {
                NotifyHostOfGateLeaseChangeSendPacket(which_company, which_spaceport_id, which_gate_id, false);
            }
        }
        else
        {
            Debug.Log("Error: can't cancel gate lease, gate not leased by that company");
        }
    }

    /// <summary>
    /// Client-to-host packet of 25 bytes: three uint header words (message type, the constant 17,
    /// and the GateLeaseChange sub-type), three ints and one bool. The buffer size must match what
    /// is written, because a MemoryStream built on a fixed array cannot grow and a longer write
    /// throws.
    /// </summary>
    public void NotifyHostOfGateLeaseChangeSendPacket(int which_company, int which_spaceport_id, int which_gate_id, bool lease)
    {
        byte[] packet = new byte[12 + (sizeof(int) * 3) + sizeof(bool)];
        using (MemoryStream m = new MemoryStream(packet))
        {
            using (BinaryWriter writer = new BinaryWriter(m))
            {
                writer.Write((uint)Constants.MsgType.Packet);
                writer.Write(17u);
                writer.Write((uint)Constants.NotifySubPacketType.GateLeaseChange); //defined in the packet_manager file
                writer.Write(which_company);
                writer.Write(which_spaceport_id);
                writer.Write(which_gate_id);
                // BinaryWriter writes a bool as one byte, which is the sizeof(bool) counted in the
                // buffer size.
                writer.Write(lease);
            }
        }
        Globals.networking_manager_ego.GetComponent<SteamClientScript>().SendP2PPacket(packet, true);
    }

    /// <summary>
    /// Host side of the lease packet. The reader must already be past the three header words,
    /// because the fields are read straight away in the order NotifyHostOfGateLeaseChangeSendPacket
    /// wrote them.
    /// </summary>
    public void NotifyHostOfGateLeaseChangeRecievePacket(BinaryReader p)
    {
        int which_company = p.ReadInt32();
        int which_spaceport_id = p.ReadInt32();
        int which_gate_id = p.ReadInt32();
        bool lease = p.ReadBoolean();
        // Every index from the packet is checked before any lookup. The spaceport check comes
        // before the gate check in this short-circuit chain, so the gate count is read only for a
        // valid spaceport.
        if (which_company < 0 || which_company >= company_manager_link.companies.Count
            || which_spaceport_id < 0 || which_spaceport_id >= spaceports.Count
            || which_gate_id < 0 || which_gate_id >= spaceports[which_spaceport_id].spaceport_gates.Count)
        {
            Debug.Log("Error: gate lease change packet refers to an unknown company, spaceport or gate");
            return;
        }
        if (lease)
        {
            Globals.simulation_master.GetComponent<Simulation_Master>().CompanyActionLeaseGate(which_company, which_spaceport_id, which_gate_id);
        }
        else
        {
            Globals.simulation_master.GetComponent<Simulation_Master>().CompanyActionCancelLeaseGate(which_company, which_spaceport_id, which_gate_id);
        }
    }

    /// <summary>
    /// Linear search for the list position that holds a spaceport id, returning -1 when none does.
    /// Creation and upgrade here keep each id at its own index, so for spaceports made by this
    /// class the result equals the id.
    /// </summary>
    public int FindSpaceportIndexFromID(int spaceport_id)
    {
        for (int i = 0; i < spaceports.Count; i++)
        {
            if (spaceports[i].spaceport_id == spaceport_id)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Upgrades a spaceport by one type when its host population lies in the band for its type:
    /// type 0 in [200,000, 500,000), type 1 in [500,000, 800,000), type 2 in [800,000, 1,200,000),
    /// and type 3 at 1,200,000 or more. The bands have upper limits, so a type 0 port on a
    /// planetoid of 600,000 is left alone. Each call moves a port up at most one type.
    /// </summary>
    public void ReviewAllSpaceportsToAddGates()
    {
        for (int i = 0; i < spaceports.Count; i++)
        {
            if (spaceports[i].spaceport_type == 0) //SMALL
            {
                if (celestial_object_manager_link.celestial_objects[spaceports[i].planetoid_id_of_host].GetComponent<Planetoid>().population >= 200000 && celestial_object_manager_link.celestial_objects[spaceports[i].planetoid_id_of_host].GetComponent<Planetoid>().population < 500000)
                {
                    UpgradeSpaceportToNextSize(i);
                }
            }
            else if (spaceports[i].spaceport_type == 1) //MEDIUM
            {
                if (celestial_object_manager_link.celestial_objects[spaceports[i].planetoid_id_of_host].GetComponent<Planetoid>().population >= 500000 && celestial_object_manager_link.celestial_objects[spaceports[i].planetoid_id_of_host].GetComponent<Planetoid>().population < 800000)
                {
                    UpgradeSpaceportToNextSize(i);
                }
            }
            else if (spaceports[i].spaceport_type == 2) //LARGE
            {
                if (celestial_object_manager_link.celestial_objects[spaceports[i].planetoid_id_of_host].GetComponent<Planetoid>().population >= 800000 && celestial_object_manager_link.celestial_objects[spaceports[i].planetoid_id_of_host].GetComponent<Planetoid>().population < 1200000)
                {
                    UpgradeSpaceportToNextSize(i);
                }
            }
            else if (spaceports[i].spaceport_type == 3) //XL
            {
                if (celestial_object_manager_link.celestial_objects[spaceports[i].planetoid_id_of_host].GetComponent<Planetoid>().population >= 1200000)
                {
                    UpgradeSpaceportToNextSize(i);
                }
            }
            else //GIANT SINCE ITS HIGHER THAN 3
            {
                // Types above 3 upgrade by chance. Example: 100 gates with 87 leased and 87
                // occupied give a fill of ((0.87 + 0.87) / 1.74)^1.8 = 1, so the chance is 1^14 /
                // 2 = 0.5. The roll is an integer from 0 to 1199 divided by 1000, so 500 of the
                // 1200 rolls (about 42%) pass. The 14th power makes the chance drop quickly once
                // the fill is below 1.
                float chance_to_rebuild_event = GetGateFillPercentage(i);
                chance_to_rebuild_event = Mathf.Pow(chance_to_rebuild_event, 14.0f) / 2.0f;
                if ((UnityEngine.Random.Range(0, 1200) / 1000.0f) < chance_to_rebuild_event)
                {
                    UpgradeSpaceportToNextSize(i);
                }
            }
        }
    }

    /// <summary>
    /// Fill score: the leased share plus the occupied share, divided by 1.74 and raised to the
    /// power 1.8. The sum runs from 0 to 2, so the result runs from 0 up to about 1.28 when every
    /// gate is both leased and occupied.
    /// </summary>
    public float GetGateFillPercentage(int which_spaceport)
    {
        float temp = 0.0f;
        int gate_total = spaceports[which_spaceport].spaceport_gates.Count;
        int ships_docked_at = 0;
        int leased_gates = 0;

        for (int i = 0; i < gate_total; i++)
        {
            if (spaceports[which_spaceport].spaceport_gates[i].owning_company != Constants.NONE)
            {
                leased_gates++;
            }
            if (spaceports[which_spaceport].spaceport_gates[i].occupied_by_starship != Constants.NONE)
            {
                ships_docked_at++;
            }
        }

        temp = Mathf.Pow((((float)leased_gates / (float)gate_total) + ((float)ships_docked_at / (float)gate_total)) / 1.74f, 1.8f);

        return temp;
    }

    /// <summary>
    /// Replaces a spaceport with a new instance of the next type. The new one keeps the old id,
    /// host, founder, founding date, hangar table, and each gate's owner and docked ship. It
    /// returns without change when the type is already the last one in spaceport_types. The new
    /// prefab needs at least as many gates as the old spaceport, because gate state is copied by
    /// index.
    /// </summary>
    public void UpgradeSpaceportToNextSize(int which_spaceport)
    {
        int which_type = 0;
        if (spaceports[which_spaceport].spaceport_type < spaceport_types.Count - 1)
        {
            which_type = spaceports[which_spaceport].spaceport_type + 1;
        }
        else
        {
            //already maxed out, just return
            return;
        }

        //store old ownership info, destroy old spaceport
        List<Spaceport_Gate> old_spaceport_gates_ownership = new List<Spaceport_Gate>();

        for (int i = 0; i < spaceports[which_spaceport].spaceport_gates.Count; i++)
        {
            // The old gates are destroyed along with the old spaceport, so their owner and
            // occupant are copied out first.
            Spaceport_Gate temp_gate = new Spaceport_Gate();
            temp_gate.owning_company = spaceports[which_spaceport].spaceport_gates[i].owning_company;
            temp_gate.occupied_by_starship = spaceports[which_spaceport].spaceport_gates[i].occupied_by_starship;
            old_spaceport_gates_ownership.Add(temp_gate);
        }

        //create new one
        GameObject new_spaceport = (GameObject)Instantiate(spaceport_types[which_type].spaceport_type_prefab);
        Spaceport new_spaceport_link = new_spaceport.GetComponent<Spaceport>();
        new_spaceport_link.spaceport_id = spaceports[which_spaceport].spaceport_id;
        new_spaceport_link.planetoid_id_of_host = spaceports[which_spaceport].planetoid_id_of_host;
        new_spaceport_link.colony_founded_by_which_company = spaceports[which_spaceport].colony_founded_by_which_company;
        new_spaceport_link.colony_founded_date = spaceports[which_spaceport].colony_founded_date;
        // Cost arrays are sized for 8 companies and are filled later by
        // CalculateNewGateCostsForPlanetoid.
        new_spaceport_link.gate_initial_buy_cost = new float[8];
        new_spaceport_link.per_gate_monthly_cost = new float[8];

        int which_planetoid = new_spaceport_link.planetoid_id_of_host;

        //inherit hangar data
        for (int i = 0; i < 8; i++)
        {
            // The hangar table is 8 by 13 and is copied element by element into the new prefab's
            // array, which must already have that size.
            for (int j = 0; j < 13; j++)
            {
                new_spaceport_link.spaceport_hangars[i,j] = spaceports[which_spaceport].spaceport_hangars[i,j];
            }
        }

        new_spaceport.transform.parent = celestial_object_manager_link.celestial_objects[which_planetoid].transform;
        new_spaceport.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        new_spaceport.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
        new_spaceport.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        // The id is unchanged, but the planetoid's link is written again so it matches the
        // spaceport now in the list.
        celestial_object_manager_link.celestial_objects[which_planetoid].GetComponent<Planetoid>().spaceport_id = new_spaceport_link.spaceport_id;

        //set ownership on new one
        for (int i = 0; i < old_spaceport_gates_ownership.Count; i++)
        {
            new_spaceport_link.spaceport_gates[i].owning_company = old_spaceport_gates_ownership[i].owning_company;
            new_spaceport_link.spaceport_gates[i].occupied_by_starship = old_spaceport_gates_ownership[i].occupied_by_starship;
            // Each carried-over gate gets a back-link to the new spaceport and an id equal to its
            // index; gates beyond the old count keep their prefab values.
            new_spaceport_link.spaceport_gates[i].spaceport_link = new_spaceport_link;
            new_spaceport_link.spaceport_gates[i].spaceport_gate_id = i;
            if (new_spaceport_link.spaceport_gates[i].owning_company != Constants.NONE)
            {
                new_spaceport_link.spaceport_gates[i].gameObject.GetComponentInChildren<SpriteRenderer>().color = Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[new_spaceport_link.spaceport_gates[i].owning_company].company_color;
            }
            if (new_spaceport_link.spaceport_gates[i].occupied_by_starship != Constants.NONE)
            {
                // Docked ships are placed in the matching gate of the new spaceport, so they are
                // not left on the object about to be destroyed.
                new_spaceport_link.spaceport_gates[i].PlaceShipInGate(old_spaceport_gates_ownership[i].occupied_by_starship, false, true);
            }
        }

        //remove mouse hover over old spaceport
        spaceports[which_spaceport].gameObject.name = "remove_me_please";

        //connect new spaceport into system
        spaceports[which_spaceport] = new_spaceport_link;

        //clear hover call we had over spaceport
        Globals.simulation_master.GetComponent<Simulation_Master>().gate_hover_details_link.transform.parent = null;
        // The old object was renamed before its list slot was overwritten so that it can still be
        // found by name here. The hover details object is detached first, so it is not destroyed
        // along with the old spaceport if it was parented under it.
        Destroy(GameObject.Find("remove_me_please"));

        // Hidden unless the system or planet view is open, as in CreateNewSpaceport.
        if (!simulation_master_link.is_system_view_active && !simulation_master_link.is_planet_view_active)
        {
            new_spaceport_link.disable();
        }

        // Gate prices depend on the share of gates leased, so they are recomputed for the new gate
        // layout.
        CalculateNewGateCostsForPlanetoid(which_planetoid);

        // A non-client announces the upgrade as a news story; a client instead sends the upgrade
        // to the host.
        if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode != Constants.GAME_MODE_CLIENT)
        {
            Globals.simulation_master.GetComponent<Simulation_Master>().NewNewsStory(Constants.NEWS_STORY_SPACEPORT, ("The Spaceport on " + celestial_object_manager_link.celestial_objects[new_spaceport_link.planetoid_id_of_host].GetComponent<Planetoid>().name + " has been upgraded."), true);
        }
        else
        {
            NotifyHostOfUpgradeSpaceportSendPacket(which_spaceport);
        }
    }

    /// <summary>
    /// Client-to-host packet of 20 bytes: three uint header words, the spaceport index and the
    /// sender's local company id.
    /// </summary>
    public void NotifyHostOfUpgradeSpaceportSendPacket(int which_spaceport)
    {
        byte[] packet = new byte[8 + (sizeof(int) * 3)];
        using (MemoryStream m = new MemoryStream(packet))
        {
            using (BinaryWriter writer = new BinaryWriter(m))
            {
                writer.Write((uint)Constants.MsgType.Packet);
                writer.Write(17u);
                writer.Write((uint)Constants.NotifySubPacketType.UpgradeSpaceport); //defined in the packet_manager file
                writer.Write(which_spaceport);
                writer.Write(Globals.local_computer_company_id);
            }
        }
        Globals.networking_manager_ego.GetComponent<SteamClientScript>().SendP2PPacket(packet, true);
    }

    /// <summary>
    /// Host side: reads the spaceport index and then the company id, and rejects out-of-range
    /// values. It passes the spaceport's host planetoid to CompanyActionUpgradeSpaceport, which
    /// takes a planetoid rather than a spaceport.
    /// </summary>
    public void NotifyHostOfUpgradeSpaceportRecievePacket(BinaryReader p)
    {
        int which_spaceport = p.ReadInt32();
        int which_company = p.ReadInt32();
        if (which_company < 0 || which_company >= company_manager_link.companies.Count
            || which_spaceport < 0 || which_spaceport >= Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports.Count)
        {
            Debug.Log("Error: spaceport upgrade packet refers to an unknown company or spaceport");
            return;
        }
        //lookup planet_id by spaceport id
        //call upgrade function from sender by sender id
        Globals.simulation_master.GetComponent<Simulation_Master>().CompanyActionUpgradeSpaceport(which_company, Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[which_spaceport].planetoid_id_of_host);
    }

    //--------------------------------------------------------
    //  ***Routing Logic***
    //--------------------------------------------------------

    public void RebuildAllRoutingTables()
    {
        //1. clear all routing tables
        ClearAllRoutingTables();

        //2. loop through all routes, passenger only. 
        //build connected planetoids for each destination
        RoutingTablesBuildAllDirectConnections();
        // Direct hops must exist before this pass, because it extends each table only through
        // entries already present.
        LoopThroughAllPlanetsShareNeighborRoutes();

        //3. reversed pass: routes are updated by checking if planets closer to destinations know of shorter routes.
        //the forward pass doesn't update when an earlier iteration updates.
        LoopThroughAllPlanetsShareNeighborRoutesReversed();
    }

    /// <summary>
    /// Empties every passenger_routing_table so a rebuild starts only from current flights;
    /// otherwise hops from changed routes would remain.
    /// </summary>
    public void ClearAllRoutingTables()
    {
        for (int i = 0; i < spaceports.Count; i++)
        {
            spaceports[i].passenger_routing_table.Clear();
        }
    }

    /// <summary>
    /// Adds one entry for each consecutive pair of stops on every active flight with passenger
    /// slots, in the direction of travel only. Routes are treated as loops, so stop 0 is reached
    /// from the last stop. Example: stops A, B, C add A to B, B to C and C to A, each with the next
    /// hop equal to the destination.
    /// </summary>
    public void RoutingTablesBuildAllDirectConnections()
    {
        int planet_1 = Constants.NONE;
        int planet_2 = Constants.NONE;
        float current_distance = 0.0f;

        float lowest_fare_on_route = 0.0f;
        float highest_luxury_on_route = 0.0f;

        for (int i = 0; i < simulation_master_link.flight_manager_link.flights.Count; i++)
        {
            if (simulation_master_link.flight_manager_link.RouteIsActiveAndContainsPassengerSlots(i))
            {
                for (int j = 0; j < simulation_master_link.flight_manager_link.flights[i].planetoid_stops_for_this_flight.Count; j++)
                {
                    //move to next flying route if there's only 1 stop, no connections can be between planetoids
                    if (simulation_master_link.flight_manager_link.flights[i].planetoid_stops_for_this_flight.Count > 1)
                    {
                        // The fare is the lowest passenger price at the arriving stop j; the
                        // luxury is the best across all ships on the flight.
                        lowest_fare_on_route = GetLowestFareOnRouteStop(i, j);
                        highest_luxury_on_route = GetHighestLuxuryOnRoute(i);
                        //stop j connects from stop j-1, which is why this is inside the >1 check
                        if (j == 0)
                        {
                            //before 0 there are stops.count-1
                            planet_1 = simulation_master_link.flight_manager_link.flights[i].planetoid_stops_for_this_flight[simulation_master_link.flight_manager_link.flights[i].planetoid_stops_for_this_flight.Count - 1].which_planetoid_id;
                            planet_2 = simulation_master_link.flight_manager_link.flights[i].planetoid_stops_for_this_flight[0].which_planetoid_id;
                            current_distance = GetHopCostBetweenConnectedPlanetoids(planet_1, planet_2);
                        }
                        else
                        {
                            planet_1 = simulation_master_link.flight_manager_link.flights[i].planetoid_stops_for_this_flight[j - 1].which_planetoid_id;
                            planet_2 = simulation_master_link.flight_manager_link.flights[i].planetoid_stops_for_this_flight[j].which_planetoid_id;
                            current_distance = GetHopCostBetweenConnectedPlanetoids(planet_1, planet_2);
                        }

                        // GetLowestFareOnRouteStop returns 1,000,000 when a stop has no price
                        // slots from index 7 up, so the fare limit drops such hops. A hop between
                        // two consecutive stops on the same planetoid is skipped too.
                        if (planet_1 != planet_2 && current_distance >= 1.0f && highest_luxury_on_route >= 0 && lowest_fare_on_route < 100000)
                        {
                            AddEntryToRoutingTableAvoidingDuplicates(planet_1, planet_2, planet_2, current_distance, i, j, highest_luxury_on_route, lowest_fare_on_route);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Routing weight of one hop. Within one system (the same parent transform) it is 1 when the
    /// planetoids are under 60 units apart and 2 otherwise. Across systems it is the distance
    /// between the parent transforms divided by 500, plus 3. Example: systems 1500 units apart give
    /// 1500 / 500 + 3 = 6, so any hop between systems costs at least 3.
    /// </summary>
    public float GetHopCostBetweenConnectedPlanetoids(int which_origin_planetoid, int which_destination_planetoid)
    {
        float temp_distance = 0.0f;
        if (celestial_object_manager_link.celestial_objects[which_origin_planetoid].transform.parent == celestial_object_manager_link.celestial_objects[which_destination_planetoid].transform.parent)
        {
            if (Vector3.Distance(celestial_object_manager_link.celestial_objects[which_origin_planetoid].transform.position, celestial_object_manager_link.celestial_objects[which_destination_planetoid].transform.position) < 60.0f)
            {
                temp_distance = 1.0f;
            }
            else
            {
                temp_distance = 2.0f;
            }
        }
        else
        {
            //different systems: use the distance between the host systems
            temp_distance = Vector3.Distance(celestial_object_manager_link.celestial_objects[which_origin_planetoid].transform.parent.position, celestial_object_manager_link.celestial_objects[which_destination_planetoid].transform.parent.position) / 500.0f + 3.0f;
        }

        return temp_distance;
    }

    /// <summary>
    /// Highest service cost among seating types 5, 6 and 7 over all ships assigned to the flight.
    /// ships_assigned_to_this_flight holds indices into the starship list, and a flight with no
    /// ships gives 0.
    /// </summary>
    public float GetHighestLuxuryOnRoute(int for_which_route)
    {
        float higest_luxury = 0.0f;
        for (int i = 0; i < simulation_master_link.flight_manager_link.flights[for_which_route].ships_assigned_to_this_flight.Count; i++)
        {
            if (simulation_master_link.starship_manager_link.starships[simulation_master_link.flight_manager_link.flights[for_which_route].ships_assigned_to_this_flight[i]].seating_type_5_service_cost > higest_luxury)
            {
                higest_luxury = simulation_master_link.starship_manager_link.starships[simulation_master_link.flight_manager_link.flights[for_which_route].ships_assigned_to_this_flight[i]].seating_type_5_service_cost;
            }
            if (simulation_master_link.starship_manager_link.starships[simulation_master_link.flight_manager_link.flights[for_which_route].ships_assigned_to_this_flight[i]].seating_type_6_service_cost > higest_luxury)
            {
                higest_luxury = simulation_master_link.starship_manager_link.starships[simulation_master_link.flight_manager_link.flights[for_which_route].ships_assigned_to_this_flight[i]].seating_type_6_service_cost;
            }
            if (simulation_master_link.starship_manager_link.starships[simulation_master_link.flight_manager_link.flights[for_which_route].ships_assigned_to_this_flight[i]].seating_type_7_service_cost > higest_luxury)
            {
                higest_luxury = simulation_master_link.starship_manager_link.starships[simulation_master_link.flight_manager_link.flights[for_which_route].ships_assigned_to_this_flight[i]].seating_type_7_service_cost;
            }
        }

        return higest_luxury;
    }

    /// <summary>
    /// Lowest ticket price at one stop, over price slots 7 and up. The start value of 1,000,000 is
    /// returned when the array has 7 or fewer slots.
    /// </summary>
    public float GetLowestFareOnRouteStop(int for_which_route, int which_stop_on_route)
    {
        float lowest_fare = 1000000.0f;
        for (int p_class = 7; p_class < simulation_master_link.flight_manager_link.flights[for_which_route].planetoid_stops_for_this_flight[which_stop_on_route].slot_ticket_prices_for_this_destination.Length; p_class++)
        {
            if (simulation_master_link.flight_manager_link.flights[for_which_route].planetoid_stops_for_this_flight[which_stop_on_route].slot_ticket_prices_for_this_destination[p_class] < lowest_fare)
            {
                lowest_fare = simulation_master_link.flight_manager_link.flights[for_which_route].planetoid_stops_for_this_flight[which_stop_on_route].slot_ticket_prices_for_this_destination[p_class];
            }
        }

        return lowest_fare;
    }

    /// <summary>
    /// Adds a routing entry to, or merges one into, the table of the spaceport on
    /// adding_info_to_which_planetoid. Nothing happens unless that planetoid's spaceport_id is
    /// above NONE and the destination is a different planetoid.
    /// </summary>
    public void AddEntryToRoutingTableAvoidingDuplicates(int adding_info_to_which_planetoid, int final_destination_planetoid, int next_hop_planetoid, float hop_cost, int which_route, int which_stop_on_route, float highest_luxury_on_route, float lowest_fare_on_route)
    {
        bool does_not_exist_already = false;
        //first error check for planets with spaceports only
        if (celestial_object_manager_link.celestial_objects[adding_info_to_which_planetoid].GetComponent<Planetoid>().spaceport_id > Constants.NONE && adding_info_to_which_planetoid != final_destination_planetoid)
        {
            //now check for duplicates and cost inefficiencies
            for (int i = 0; i < spaceports[celestial_object_manager_link.celestial_objects[adding_info_to_which_planetoid].GetComponent<Planetoid>().spaceport_id].passenger_routing_table.Count; i++)
            {
                // An entry with the same destination and next hop is the same route, so it is
                // merged in place, keeping the higher luxury and the lower fare.
                if (spaceports[celestial_object_manager_link.celestial_objects[adding_info_to_which_planetoid].GetComponent<Planetoid>().spaceport_id].passenger_routing_table[i].final_destination_planetoid_id == final_destination_planetoid && spaceports[celestial_object_manager_link.celestial_objects[adding_info_to_which_planetoid].GetComponent<Planetoid>().spaceport_id].passenger_routing_table[i].directly_connected_planetoid_to_reach_this_destination == next_hop_planetoid)
                {
                    //keep the best luxury and ticket fare on the existing route
                    does_not_exist_already = true;
                    if (spaceports[celestial_object_manager_link.celestial_objects[adding_info_to_which_planetoid].GetComponent<Planetoid>().spaceport_id].passenger_routing_table[i].highest_luxury < highest_luxury_on_route)
                    {
                        spaceports[celestial_object_manager_link.celestial_objects[adding_info_to_which_planetoid].GetComponent<Planetoid>().spaceport_id].passenger_routing_table[i].highest_luxury = highest_luxury_on_route;
                    }
                    if (spaceports[celestial_object_manager_link.celestial_objects[adding_info_to_which_planetoid].GetComponent<Planetoid>().spaceport_id].passenger_routing_table[i].lowest_fare > lowest_fare_on_route)
                    {
                        spaceports[celestial_object_manager_link.celestial_objects[adding_info_to_which_planetoid].GetComponent<Planetoid>().spaceport_id].passenger_routing_table[i].lowest_fare = lowest_fare_on_route;
                    }
                }

                //also check that it doesn't already have a lower cost route to that destination
                if (spaceports[celestial_object_manager_link.celestial_objects[adding_info_to_which_planetoid].GetComponent<Planetoid>().spaceport_id].passenger_routing_table[i].final_destination_planetoid_id == final_destination_planetoid && spaceports[celestial_object_manager_link.celestial_objects[adding_info_to_which_planetoid].GetComponent<Planetoid>().spaceport_id].passenger_routing_table[i].weight_of_route <= hop_cost)
                {
                    //make sure it knows that the lower cost route exists already!
                    does_not_exist_already = true;
                }
                else if (spaceports[celestial_object_manager_link.celestial_objects[adding_info_to_which_planetoid].GetComponent<Planetoid>().spaceport_id].passenger_routing_table[i].final_destination_planetoid_id == final_destination_planetoid && spaceports[celestial_object_manager_link.celestial_objects[adding_info_to_which_planetoid].GetComponent<Planetoid>().spaceport_id].passenger_routing_table[i].weight_of_route > hop_cost)
                {
                    //then remove the costlier route
                    spaceports[celestial_object_manager_link.celestial_objects[adding_info_to_which_planetoid].GetComponent<Planetoid>().spaceport_id].passenger_routing_table.RemoveAt(i);
                    // Removing an entry shifts the next one into index i, so the index steps back
                    // to examine it. Example: an entry to D with weight 5 meets a new cost of 3,
                    // so it is removed and the new entry is added; a new cost of 7 against that
                    // weight 5 is not added.
                    i--;
                    // The flag is overwritten by whichever matching entry is examined last, so
                    // when several entries share the destination the outcome depends on their
                    // order in the table.
                    does_not_exist_already = false;
                }
            }
            //planet doesn't know it yet, so add it to its list
            if (does_not_exist_already == false)
            {
                // The entry constructor takes destination, next hop, weight, fare and luxury, with
                // fare before luxury, which differs from this method's parameter order.
                spaceports[celestial_object_manager_link.celestial_objects[adding_info_to_which_planetoid].GetComponent<Planetoid>().spaceport_id].passenger_routing_table.Add(new Spaceport.class_passenger_routing_table_entry(final_destination_planetoid, next_hop_planetoid, hop_cost, lowest_fare_on_route, highest_luxury_on_route));
            }
        }
    }

    /// <summary>
    /// Forward pass. For each spaceport it walks the entries and, through each entry's next hop,
    /// that neighbour's entries, and offers a two-leg route: the neighbour as next hop, both
    /// weights summed, both fares summed, and the higher luxury. Example: A to B (weight 1, fare
    /// 10, luxury 3) and B to C (weight 2, fare 15, luxury 5) give A an entry to C via B with
    /// weight 3, fare 25 and luxury 5.
    /// </summary>
    public void LoopThroughAllPlanetsShareNeighborRoutes()
    {
        // These start values are overwritten before each use.
        float highest_luxury_temp = 0.0f;
        float lowest_fare_temp = 10000.0f;

        //spaceport1, x of y
        int connected_planet = Constants.NONE;
        for (int i = 0; i < spaceports.Count; i++)
        {
            connected_planet = Constants.NONE;
            // Count is read again on every step, so entries appended to this table during the pass
            // are themselves extended later in the same pass, which lets routes grow beyond two
            // legs.
            for (int j = 0; j < spaceports[i].passenger_routing_table.Count; j++)
            {
                // The neighbour's table is found through its planetoid's spaceport_id, so every
                // next hop in a table needs a spaceport.
                connected_planet = spaceports[i].passenger_routing_table[j].directly_connected_planetoid_to_reach_this_destination;

                //spaceport2, x of y
                for (int k = 0; k < spaceports[celestial_object_manager_link.celestial_objects[connected_planet].GetComponent<Planetoid>().spaceport_id].passenger_routing_table.Count; k++)
                {
                    //make sure you don't add yourself, must always be avoided
                    if (spaceports[i].planetoid_id_of_host != spaceports[celestial_object_manager_link.celestial_objects[connected_planet].GetComponent<Planetoid>().spaceport_id].passenger_routing_table[k].final_destination_planetoid_id && !DoesPlanetAlreadyHaveDirectConnectionToFinalDestination(i, spaceports[celestial_object_manager_link.celestial_objects[connected_planet].GetComponent<Planetoid>().spaceport_id].passenger_routing_table[k].final_destination_planetoid_id))
                    {
                        // The check above skips this spaceport's own planetoid and any destination
                        // it already reaches by a direct hop, so this pass never replaces direct
                        // connections with multi-leg routes.
                        highest_luxury_temp = GetHigherValueBetweenTwoFloats(spaceports[i].passenger_routing_table[j].highest_luxury, spaceports[celestial_object_manager_link.celestial_objects[connected_planet].GetComponent<Planetoid>().spaceport_id].passenger_routing_table[k].highest_luxury);
                        lowest_fare_temp = spaceports[i].passenger_routing_table[j].lowest_fare + spaceports[celestial_object_manager_link.celestial_objects[connected_planet].GetComponent<Planetoid>().spaceport_id].passenger_routing_table[k].lowest_fare;

                        AddEntryToRoutingTableAvoidingDuplicates(spaceports[i].planetoid_id_of_host, spaceports[celestial_object_manager_link.celestial_objects[connected_planet].GetComponent<Planetoid>().spaceport_id].passenger_routing_table[k].final_destination_planetoid_id, connected_planet, spaceports[celestial_object_manager_link.celestial_objects[connected_planet].GetComponent<Planetoid>().spaceport_id].passenger_routing_table[k].weight_of_route + spaceports[i].passenger_routing_table[j].weight_of_route, Constants.NONE, Constants.NONE, highest_luxury_temp, lowest_fare_temp);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The same extension as the forward pass, with every loop counting down. Starting from the
    /// last spaceport lets tables whose neighbours were filled later in the forward pass pick up
    /// those routes. Entries appended during this pass sit above the counter and are not visited
    /// again.
    /// </summary>
    public void LoopThroughAllPlanetsShareNeighborRoutesReversed()
    {
        float highest_luxury_temp = 0.0f;
        float lowest_fare_temp = 10000.0f;

        //spaceport1, x of y
        int connected_planet = Constants.NONE;
        for (int i = spaceports.Count - 1; i >= 0; i--)
        {
            connected_planet = Constants.NONE;
            for (int j = spaceports[i].passenger_routing_table.Count - 1; j >= 0; j--)
            {
                connected_planet = spaceports[i].passenger_routing_table[j].directly_connected_planetoid_to_reach_this_destination;

                //spaceport2, x of y
                for (int k = spaceports[celestial_object_manager_link.celestial_objects[connected_planet].GetComponent<Planetoid>().spaceport_id].passenger_routing_table.Count - 1; k >= 0; k--)
                {
                    if (spaceports[i].planetoid_id_of_host != spaceports[celestial_object_manager_link.celestial_objects[connected_planet].GetComponent<Planetoid>().spaceport_id].passenger_routing_table[k].final_destination_planetoid_id && !DoesPlanetAlreadyHaveDirectConnectionToFinalDestination(i, spaceports[celestial_object_manager_link.celestial_objects[connected_planet].GetComponent<Planetoid>().spaceport_id].passenger_routing_table[k].final_destination_planetoid_id))
                    {
                        highest_luxury_temp = GetHigherValueBetweenTwoFloats(spaceports[i].passenger_routing_table[j].highest_luxury, spaceports[celestial_object_manager_link.celestial_objects[connected_planet].GetComponent<Planetoid>().spaceport_id].passenger_routing_table[k].highest_luxury);
                        lowest_fare_temp = spaceports[i].passenger_routing_table[j].lowest_fare + spaceports[celestial_object_manager_link.celestial_objects[connected_planet].GetComponent<Planetoid>().spaceport_id].passenger_routing_table[k].lowest_fare;

                        AddEntryToRoutingTableAvoidingDuplicates(spaceports[i].planetoid_id_of_host, spaceports[celestial_object_manager_link.celestial_objects[connected_planet].GetComponent<Planetoid>().spaceport_id].passenger_routing_table[k].final_destination_planetoid_id, connected_planet, spaceports[celestial_object_manager_link.celestial_objects[connected_planet].GetComponent<Planetoid>().spaceport_id].passenger_routing_table[k].weight_of_route + spaceports[i].passenger_routing_table[j].weight_of_route, Constants.NONE, Constants.NONE, highest_luxury_temp, lowest_fare_temp);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Takes a spaceport index, not a planetoid id. It returns true only for an entry whose
    /// destination and next hop are both the given planetoid, that is a one-hop link; a route to it
    /// through another planetoid does not count.
    /// </summary>
    public bool DoesPlanetAlreadyHaveDirectConnectionToFinalDestination(int which_spaceport, int looking_for_direct_connection_to_which_destination)
    {
        for (int i = 0; i < spaceports[which_spaceport].passenger_routing_table.Count; i++)
        {
            if (spaceports[which_spaceport].passenger_routing_table[i].final_destination_planetoid_id == looking_for_direct_connection_to_which_destination)
            {
                if (spaceports[which_spaceport].passenger_routing_table[i].directly_connected_planetoid_to_reach_this_destination == looking_for_direct_connection_to_which_destination)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns value_2 when the values are equal.
    /// </summary>
    public float GetHigherValueBetweenTwoFloats(float value_1, float value_2)
    {
        if (value_1 > value_2)
        {
            return value_1;
        }
        return value_2;
    }

    /// <summary>
    /// Returns value_2 when the values are equal.
    /// </summary>
    public float GetLowestValueBetweenTwoFloats(float value_1, float value_2)
    {
        if (value_1 < value_2)
        {
            return value_1;
        }
        return value_2;
    }

    //----------------- *** STARSHIP LAUNCH LOGIC *** ----------------//

    public void ResetAllSpaceportLaunchedShipThisHourValues(bool allow_randomized_true_values)
    {
        // With randomizing on, each spaceport independently gets true or false with even odds,
        // because Random.Range with int bounds excludes the upper bound and so yields 0 or 1.
        // Otherwise every flag is cleared to false.
        for (int i = 0; i < spaceports.Count; i++)
        {
            if (allow_randomized_true_values)
            {
                //either true or false
                if (UnityEngine.Random.Range(0, 2) == 1)
                {
                    spaceports[i].has_launched_ship_this_hour_already = true;
                }
                else
                {
                    spaceports[i].has_launched_ship_this_hour_already = false;
                }
            }
            else
            {
                //just false
                spaceports[i].has_launched_ship_this_hour_already = false;
            }
        }
    }

    /// <summary>
    /// Recomputes both gate cost arrays for the spaceport on this planetoid, only for objects of
    /// planetoid type that have a spaceport. Both arrays are replaced before the loop because
    /// CalculateGateInitialBuyCost also writes the rent into per_gate_monthly_cost. The arrays hold
    /// 8 entries, so there must be no more than 8 companies.
    /// </summary>
    public void CalculateNewGateCostsForPlanetoid(int which_planetoid)
    {
        if (celestial_object_manager_link.celestial_objects[which_planetoid].celestial_object_type == Constants.Celestial_Object_Type.planetoid && celestial_object_manager_link.celestial_objects[which_planetoid].GetComponent<Planetoid>().spaceport_id != Constants.NONE)
        {
            spaceports[celestial_object_manager_link.celestial_objects[which_planetoid].GetComponent<Planetoid>().spaceport_id].gate_initial_buy_cost = new float[8];
            spaceports[celestial_object_manager_link.celestial_objects[which_planetoid].GetComponent<Planetoid>().spaceport_id].per_gate_monthly_cost = new float[8];

            for (int i = 0; i < company_manager_link.companies.Count; i++)
            {
                spaceports[celestial_object_manager_link.celestial_objects[which_planetoid].GetComponent<Planetoid>().spaceport_id].gate_initial_buy_cost[i] = CalculateGateInitialBuyCost(celestial_object_manager_link.celestial_objects[which_planetoid].GetComponent<Planetoid>().spaceport_id, which_planetoid, i);
            }
        }
    }

    /// <summary>
    /// Runs the recalculation for every celestial object of planetoid type; those without a
    /// spaceport are skipped inside CalculateNewGateCostsForPlanetoid.
    /// </summary>
    public void CalculateNewGateCostsForAllPlanetoids()
    {
        for (int i = 0; i < celestial_object_manager_link.celestial_objects.Count; i++)
        {
            if (celestial_object_manager_link.celestial_objects[i].celestial_object_type == Constants.Celestial_Object_Type.planetoid)
            {
                CalculateNewGateCostsForPlanetoid(i);
            }
        }
    }

    //--------------------------------------------------------
    //  ***Spaceport gate animation level client functions***
    //  only called by server, companies don't have control over this directly, all automated
    //--------------------------------------------------------

    public void NotifyClientOfLandStarshipSendPacket(int which_starship, int which_spaceport, int which_gate, bool play_animation)
    {
        // Host-to-all packet of 25 bytes: three uint header words, the starship, spaceport and
        // gate indices, and whether to play the animation.
        byte[] packet = new byte[12 + (sizeof(int) * 3) + (sizeof(bool) * 1)];
        using (MemoryStream m = new MemoryStream(packet))
        {
            using (BinaryWriter writer = new BinaryWriter(m))
            {
                writer.Write((uint)Constants.MsgType.Packet);
                writer.Write(17u);
                writer.Write((uint)Constants.NotifySubPacketType.LandStarship); //defined in the packet_manager file
                writer.Write(which_starship);
                writer.Write(which_spaceport);
                writer.Write(which_gate);
                writer.Write(play_animation);
            }
        }
        Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendP2PPacketToAll(packet, true);
    }

    /// <summary>
    /// Client side: reads the fields in the order they were sent and lands the starship at that
    /// gate's transform, either animated or placed directly.
    /// </summary>
    public void NotifyClientOfLandStarshipRecievePacket(BinaryReader p)
    {
        int which_starship = p.ReadInt32();
        int which_spaceport = p.ReadInt32();
        int which_gate = p.ReadInt32();
        bool play_animation = p.ReadBoolean();

        if (play_animation)
        {
            Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[which_starship].moving_starship_script_link.LandStarship(spaceports[which_spaceport].spaceport_gates[which_gate].transform);
        }
        else
        {
            Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[which_starship].moving_starship_script_link.LandStarshipNoAnimation(spaceports[which_spaceport].spaceport_gates[which_gate].transform);
        }
    }

    /// <summary>
    /// Host-to-all packet of 16 bytes: three uint header words and the starship index.
    /// </summary>
    public void NotifyClientOfLaunchStarshipSendPacket(int which_starship)
    {
        byte[] packet = new byte[8 + (sizeof(int) * 2)];
        using (MemoryStream m = new MemoryStream(packet))
        {
            using (BinaryWriter writer = new BinaryWriter(m))
            {
                writer.Write((uint)Constants.MsgType.Packet);
                writer.Write(17u);
                writer.Write((uint)Constants.NotifySubPacketType.LaunchStarship); //defined in the packet_manager file
                writer.Write(which_starship);
            }
        }
        Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendP2PPacketToAll(packet, true);
    }

    /// <summary>
    /// Client side: reads the starship index and starts the launch on that ship's moving starship
    /// script.
    /// </summary>
    public void NotifyClientOfLaunchStarshipRecievePacket(BinaryReader p)
    {
        int which_starship = p.ReadInt32();
        Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starships[which_starship].moving_starship_script_link.LanuchStarship();
    }



    //------------------------------------------------
    //  ***EXTERNAL CLASSES***
    //------------------------------------------------

    [System.Serializable]
    public class class_spaceport_types
    {
        /// <summary>
        /// Marked System.Serializable, so Unity serializes the entries of spaceport_types and they
        /// can be set in the inspector.
        /// </summary>
        public int spaceport_type_id;
        /// <summary>
        /// Instantiated by CreateNewSpaceport and UpgradeSpaceportToNextSize. It must carry a
        /// Spaceport component, whose spaceport_gates and 8 by 13 spaceport_hangars the upgrade
        /// code reads.
        /// </summary>
        public GameObject spaceport_type_prefab;
        public string spaceport_type_name;
        public int number_of_gates;
    }

}
