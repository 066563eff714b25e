using UnityEngine;

using TMPro;

/// <summary>
/// Holds references to one leaderboard row's fields; no logic of its own.
/// </summary>
public class CompanyLeaderBoardScript : MonoBehaviour {
    public GameObject position;
    public GameObject player_name;
    public GameObject company_name;
    public GameObject company_color;
    public GameObject net_worth;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
