/*
 * Forwards sound requests to the SoundManagerScript held in sound_manager_script_link, passing
 * each argument through unchanged. The link is not set in this class. SoundManagerScript.Update
 * assigns itself to this component on the simulation master every frame while
 * Globals.simulation_master exists. Any trigger called before that first Update reaches a null
 * link.
 */
using UnityEngine;

public class SoundManagerRelayScript : MonoBehaviour {

	/// <summary>
	/// Null until SoundManagerScript.Update has run once; none of the methods below check it before
	/// use.
	/// </summary>
	public SoundManagerScript sound_manager_script_link;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void TriggerButtonHover(GameObject button)
	{
		sound_manager_script_link.TriggerButtonHover(button);
	}

	public void TriggerButtonClick(GameObject button)
	{
		sound_manager_script_link.TriggerButtonClick(button);
	}

	public void TriggerCashSpendSound(Vector3 position_of_spend)
	{
		sound_manager_script_link.TriggerCashSpendSound(position_of_spend);
	}

	public void TriggerCashReceiveSound(Vector3 position_of_receive)
	{
		sound_manager_script_link.TriggerCashReceiveSound(position_of_receive);
	}

	/// <summary>
	/// Callers must use this exact name to reach the news alert. The clip number is passed on as an
	/// index into the news panel's array of story clips.
	/// </summary>
	public void TiggerNewsAlertSound(int audio_clip_to_play, GameObject obj)
	{
		sound_manager_script_link.TriggerNewsAlertSound(audio_clip_to_play, obj);
	}

	public void TriggerUINavigateSound(Vector3 position_of_receive)
	{
		sound_manager_script_link.TriggerUINavigateSound(position_of_receive);
	}

	public void TriggerUIInvestigateSound(Vector3 position_of_receive)
	{
		sound_manager_script_link.TriggerUIInvestigateSound(position_of_receive);
	}

	public void TriggerUIDeclineSound(Vector3 position_of_receive)
	{
		sound_manager_script_link.TriggerUIDeclineSound(position_of_receive);
	}

	public void TriggerPlinkAcceptSound(Vector3 position_of_receive)
	{
		sound_manager_script_link.TriggerPlinkAcceptSound(position_of_receive);
	}

	public void TriggerAwaitingResponseSound(Vector3 position_of_receive)
	{
		sound_manager_script_link.TriggerAwaitingResponseSound(position_of_receive);
	}
}
