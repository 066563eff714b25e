/*
 * Represents one leasable spaceport gate, storing its owner company and docked starship as ids,
 * with -5 meaning none. A click handled by Spaceport_Gate_Interaction calls GateSelected, which
 * fills the shared Spaceport_Gate_UIPanel with a lease offer, a cancel offer or a plain message,
 * depending on ownership, money and reputation. The panel's Accept then calls BuyGate or SellGate,
 * which hand the change to Simulation_Master instead of editing owning_company here.
 * PlaceShipInGate and RemoveShipFromGate dock or launch a starship and, in game_mode 2, send the
 * spaceport state and the landing or launch to clients.
 */
using UnityEngine;

public class Spaceport_Gate : MonoBehaviour {

	public int spaceport_gate_id;
	public Spaceport spaceport_link;
	/// <summary>
	/// -5 means unleased; FindFreeGate and GateSelected both test for this value.
	/// </summary>
	public int owning_company = -5;

	/// <summary>
	/// -5 means empty. Any other value is a starship id, used directly as an index into the
	/// starship manager's starships.
	/// </summary>
	public int occupied_by_starship = -5;

	// Use this for initialization
	void Start () {

		// the scale relative to camera was set up for GUI only
		Destroy (gameObject.GetComponentInChildren<ScaleRelativeToCamera> ());

		// Puts the mouse handler on the first child that has a SpriteRenderer, so mouse events
		// come from that sprite, and the handler reaches this script through transform.parent.
		// This only works if that child sits directly under the gate. The sprite is then scaled to
		// 0.3 and rotated 90 degrees about x and 180 about y.
		gameObject.GetComponentInChildren<SpriteRenderer> ().gameObject.AddComponent<Spaceport_Gate_Interaction> ();
		gameObject.GetComponentInChildren<SpriteRenderer> ().gameObject.transform.localScale = new Vector3 (.3f, .3f, .3f);
		gameObject.GetComponentInChildren<SpriteRenderer> ().gameObject.transform.localEulerAngles = new Vector3 (90, 180, 0);

	}

	public void GateSelected() {

		// For an unleased gate the price is checked before reputation. A company that cannot
		// afford the gate gets the money message even when its reputation would also fail.
		if (owning_company == -5) {
			float buy_amount = spaceport_link.gate_initial_buy_cost[Globals.local_computer_company_id];
			float own_amount = spaceport_link.per_gate_monthly_cost[Globals.local_computer_company_id];

			// Only the result of this call decides which message appears. The lease itself happens
			// later, when the player accepts and BuyGate calls CompanyActionLeaseGate.
			if(Globals.simulation_master.GetComponent<Simulation_Master>().AttemptToSpendMoney(false, Globals.local_computer_company_id, buy_amount, Constants.money_exchanged_reason.gate_initial_cost, false)) {

				if (Globals.simulation_master.GetComponent<Simulation_Master> ().spaceport_manager_link.DoesCompanyHaveEnoughReputationToLeaseAnotherGateAtThisSpaceport (Globals.local_computer_company_id, spaceport_link.spaceport_id) == true) {
				
					Globals.simulation_master.GetComponent<Simulation_Master> ().gui_script_maingame_link.Spaceport_Gate_UIPanel.SetActive (true);
					// Prices use the n2 format, e.g. 1500 shows as 1,500.00 under an English
					// culture. Setting gate and buy = true lets the panel's Accept know which gate
					// to act on and that it should lease.
					Globals.simulation_master.GetComponent<Simulation_Master> ().gui_script_maingame_link.Spaceport_Gate_UIPanel.GetComponent<Spaceport_Gate_UIPanel> ().Message_Text.GetComponent<TMPro.TextMeshProUGUI> ().text = "Are you sure you want to lease this gate for $" + buy_amount.ToString("n2") + " then $" + own_amount.ToString("n2") + " a month";
					Globals.simulation_master.GetComponent<Simulation_Master> ().gui_script_maingame_link.Spaceport_Gate_UIPanel.GetComponent<Spaceport_Gate_UIPanel> ().Accept_button.SetActive (true);
					Globals.simulation_master.GetComponent<Simulation_Master> ().gui_script_maingame_link.Spaceport_Gate_UIPanel.GetComponent<Spaceport_Gate_UIPanel> ().Cancel_Button.SetActive (true);
					Globals.simulation_master.GetComponent<Simulation_Master> ().gui_script_maingame_link.Spaceport_Gate_UIPanel.GetComponent<Spaceport_Gate_UIPanel> ().ok_button.SetActive (false);
					Globals.simulation_master.GetComponent<Simulation_Master> ().gui_script_maingame_link.Spaceport_Gate_UIPanel.GetComponent<Spaceport_Gate_UIPanel> ().gate = this;
					Globals.simulation_master.GetComponent<Simulation_Master> ().gui_script_maingame_link.Spaceport_Gate_UIPanel.GetComponent<Spaceport_Gate_UIPanel> ().buy = true;

				} else {

					// A reputation refusal uses the general message box, not the gate panel.
					Globals.simulation_master.GetComponent<Simulation_Master> ().gui_script_maingame_link.DisplayMessageBoxForLocalPlayer ("The local authorities won't allow this, your company reputation is not high enough.");

				}
			} else {
			
				// Event Message
				// You cant afford this gate

				Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.Spaceport_Gate_UIPanel.SetActive (true);
				// Message-only layout: Accept and Cancel are hidden and OK is shown. The panel's
				// gate and buy are left as the last offer set them.
				Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.Spaceport_Gate_UIPanel.GetComponent<Spaceport_Gate_UIPanel>().Message_Text.GetComponent<TMPro.TextMeshProUGUI>().text = "You don't have enough money to lease this gate: $"+buy_amount.ToString("n2");
				Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.Spaceport_Gate_UIPanel.GetComponent<Spaceport_Gate_UIPanel>().Accept_button.SetActive (false);
				Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.Spaceport_Gate_UIPanel.GetComponent<Spaceport_Gate_UIPanel>().Cancel_Button.SetActive (false);
				Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.Spaceport_Gate_UIPanel.GetComponent<Spaceport_Gate_UIPanel>().ok_button.SetActive (true);
			}
		
		} else {
			// A gate owned by the local company offers to cancel the lease, and buy = false makes
			// Accept call SellGate.
			if (owning_company == Globals.local_computer_company_id)
			{
				Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.Spaceport_Gate_UIPanel.SetActive (true);
				Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.Spaceport_Gate_UIPanel.GetComponent<Spaceport_Gate_UIPanel>().Message_Text.GetComponent<TMPro.TextMeshProUGUI>().text = "Are you sure you want to cancel the lease on this gate";
				Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.Spaceport_Gate_UIPanel.GetComponent<Spaceport_Gate_UIPanel>().Accept_button.SetActive (true);
				Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.Spaceport_Gate_UIPanel.GetComponent<Spaceport_Gate_UIPanel>().Cancel_Button.SetActive (true);
				Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.Spaceport_Gate_UIPanel.GetComponent<Spaceport_Gate_UIPanel>().ok_button.SetActive (false);
				Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.Spaceport_Gate_UIPanel.GetComponent<Spaceport_Gate_UIPanel>().gate = this;
				Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.Spaceport_Gate_UIPanel.GetComponent<Spaceport_Gate_UIPanel>().buy = false;
			}
			else
			{
				// A gate owned by another company only gets a message; no action is offered.
				Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.Spaceport_Gate_UIPanel.SetActive (true);
				Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.Spaceport_Gate_UIPanel.GetComponent<Spaceport_Gate_UIPanel>().Message_Text.GetComponent<TMPro.TextMeshProUGUI>().text = "This gate is already owned by another company.";
				Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.Spaceport_Gate_UIPanel.GetComponent<Spaceport_Gate_UIPanel>().Accept_button.SetActive (false);
				Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.Spaceport_Gate_UIPanel.GetComponent<Spaceport_Gate_UIPanel>().Cancel_Button.SetActive (false);
				Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.Spaceport_Gate_UIPanel.GetComponent<Spaceport_Gate_UIPanel>().ok_button.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Both actions always pass the local company id, so they only ever act for the local player.
	/// </summary>
	public void BuyGate() {

		Globals.simulation_master.GetComponent<Simulation_Master> ().CompanyActionLeaseGate (Globals.local_computer_company_id, spaceport_link.spaceport_id, spaceport_gate_id);
	}

	public void SellGate() {
		Globals.simulation_master.GetComponent<Simulation_Master> ().CompanyActionCancelLeaseGate (Globals.local_computer_company_id, spaceport_link.spaceport_id, spaceport_gate_id);
	}

	/// <summary>
	/// Does nothing when this ship is already recorded here, unless force_move is true. The id is
	/// stored first because the starship lookup below indexes by occupied_by_starship.
	/// </summary>
	public void PlaceShipInGate(int which_starship_id, bool play_animation, bool force_move) {
		if (occupied_by_starship != which_starship_id || force_move == true) {
			
			occupied_by_starship = which_starship_id;

			if (play_animation == true) {
				Globals.simulation_master.GetComponent<Simulation_Master> ().starship_manager_link.starships [occupied_by_starship].moving_starship_script_link.LandStarship (transform);
			} else {
				// play_animation == false
				Globals.simulation_master.GetComponent<Simulation_Master> ().starship_manager_link.starships [occupied_by_starship].moving_starship_script_link.LandStarshipNoAnimation (transform);
			}

			// server sends moved ship to gate to clients
			if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 2) {

				// Game mode 2 first sends the whole spaceport update, then a separate landing
				// packet with the ship, spaceport, gate and whether to animate.
				Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendSpaceportUpdate(spaceport_link, null, true);

				Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.NotifyClientOfLandStarshipSendPacket (occupied_by_starship, spaceport_link.spaceport_id, spaceport_gate_id, play_animation);
			}

		}

	}

	/// <summary>
	/// May only be called while a ship is docked, because occupied_by_starship is used as the index
	/// into starships.
	/// </summary>
	public void RemoveShipFromGate () {

		Globals.simulation_master.GetComponent<Simulation_Master> ().starship_manager_link.starships [occupied_by_starship].moving_starship_script_link.LanuchStarship ();

		// server sends moved ship to gate to clients
		if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode == 2) {

			Globals.networking_manager_ego.GetComponent<SteamServerScript>().SendSpaceportUpdate(spaceport_link, null, true);
			
			Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.NotifyClientOfLaunchStarshipSendPacket (occupied_by_starship);
			
		}

		// Cleared last, because the launch and the launch packet above both still read the ship
		// id.
		occupied_by_starship = -5;
	}
}
