/*
 * Holds a workshop item's published file ID, preview handle and row UI objects. The tick toggle
 * handler passes the stored ID to the SteamUgcScript on the networking manager object, to
 * subscribe when true and unsubscribe when false.
 */
using UnityEngine;
using TMPro;

public class ModItemScript : MonoBehaviour
{

    public Steamworks.PublishedFileId_t m_nPublishedFileId;
    public Steamworks.UGCHandle_t m_hPreviewFile;

    public GameObject PreviewImage;
    public GameObject Title;
    public GameObject SubTick;
    public GameObject Desc;

    // Use this for initialization
    void Start( ) {
        
    }
	
	// Update is called once per frame
	void Update ( ) {
		
	}

    public void SubTickButtonPress(bool tick)
    {
        if (tick)
        {
            Globals.networking_manager_ego.GetComponent<SteamUgcScript>().SubscribeItem(m_nPublishedFileId);
        }
        else
        {
            Globals.networking_manager_ego.GetComponent<SteamUgcScript>().UnsubscribeItem(m_nPublishedFileId);
        }
    }

}
