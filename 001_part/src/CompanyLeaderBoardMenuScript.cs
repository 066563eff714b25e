/*
 * Shows an end-of-game ranking of all companies held by the global simulation master's company
 * manager. PopulateLeaderBoard sets the title, shows or hides the worlds panel and the leave and
 * close buttons, and reads each company's end-game net worth. It then sorts the companies from
 * high to low and fills one row per company in rank order. Close hides the screen again.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using Steamworks;

public class CompanyLeaderBoardMenuScript : MonoBehaviour
{
    public GameObject Title;
    public GameObject Worlds;
    public GameObject Leave_Button;
    public GameObject Close_Button;
    /// <summary>
    /// Rows are filled by rank from index 0 up to the company count, so this array must hold at
    /// least that many entries.
    /// </summary>
    public CompanyLeaderBoardScript[] local_companies = new CompanyLeaderBoardScript[8];
    public CompanyLeaderBoardScript[] world_companies = new CompanyLeaderBoardScript[5];

    //Function to populate leaderboard
    //takes in title, and if buttonfunctions need be active parameters
    public void PopulateLeaderBoard(string title, bool worlds, bool leave, bool close){

        // Read once; this count sizes both ordering arrays and bounds every loop below.
        int company_count = Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies.Count;

        //activate the screen and related UI, set all values initially to not active
        gameObject.SetActive(true);
        Title.GetComponent<TextMeshProUGUI>().text = title;
        if(worlds){
            Worlds.SetActive(true);
        }else{
            Worlds.SetActive(false);
        }
        if(leave){
            Leave_Button.SetActive(true);
        }else{
            Leave_Button.SetActive(false);
        }
        if(close){
            Close_Button.SetActive(true);
        }else{
            Close_Button.SetActive(false);
        }

        //variables for handling leader board ordering, sorted by net worth
        int[] OrderedIndexes = new int[company_count];
        // Parallel arrays: OrderedValues[i] is the net worth of company OrderedIndexes[i], and
        // every swap moves both together so the pairing holds.
        float[] OrderedValues = new float[company_count];

        //for all companies, calculate their networth at time of game over
        for(int i = 0; i < company_count; i++){
            OrderedValues[i] = Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.CompanyEndGameNetWorth(i);
            OrderedIndexes[i] = i;
        }

        //sorting by value(high to low)
        bool sorted = false;
        // Passes repeat until one makes no swap. For example, [10, 30, 20] becomes [30, 20, 10]
        // after the first pass, and the second pass confirms the order. Strict > leaves tied
        // companies in their original order. With zero or one company, no pass swaps.
        while(!sorted){
            sorted = true;
            for(int i = 0; i < company_count - 1; i++){
                if(OrderedValues[i + 1] > OrderedValues[i]){
                    sorted = false;
                    int temp_i = OrderedIndexes[i];
                    float temp_f = OrderedValues[i];
                    OrderedIndexes[i] = OrderedIndexes[i + 1];
                    OrderedValues[i] = OrderedValues[i + 1];
                    OrderedIndexes[i + 1] = temp_i;
                    OrderedValues[i + 1] = temp_f;
                }
            }
        }
        
        //for all companies in game, activate their leaderboard values
        for(int i = 0; i < company_count; i++){
            local_companies[i].gameObject.SetActive(true);

            // A company with a Steam owner shows that owner's persona name. An AI company shows a
            // label, and any other company shows the local player's own name.
            if(Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[OrderedIndexes[i]].company_owner_steam_id != CSteamID.Nil){
                local_companies[i].player_name.GetComponent<TextMeshProUGUI>().text = SteamFriends.GetFriendPersonaName(Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[OrderedIndexes[i]].company_owner_steam_id);
            }else if(Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[OrderedIndexes[i]].controller_type == Constants.ControllerType.controller_type_ai){
                // The number is the company's 1-based original index, not its rank. A company at
                // index 2 that ranks first shows "AI Player 3".
                local_companies[i].player_name.GetComponent<TextMeshProUGUI>().text = "AI Player " + (OrderedIndexes[i] + 1);
            }else{
                local_companies[i].player_name.GetComponent<TextMeshProUGUI>().text = SteamFriends.GetPersonaName();
            }
            
            local_companies[i].company_name.GetComponent<TextMeshProUGUI>().text = Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[OrderedIndexes[i]].company_name;
            local_companies[i].company_color.GetComponent<Image>().color = Globals.simulation_master.GetComponent<Simulation_Master>().company_manager_link.companies[OrderedIndexes[i]].company_color;

            //write net worth
            local_companies[i].net_worth.GetComponent<TextMeshProUGUI>().text = "$" + OrderedValues[i];
        }
    }

    /// <summary>
    /// Hides only the root object; row objects keep the active state set by the last population.
    /// </summary>
    public void Close(){
        gameObject.SetActive(false);
    }
}
