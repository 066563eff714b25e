/*
 * Shows each news story as a headline that closes itself after headline_timer_limit seconds, and
 * keeps a dated copy in a history list. NewNewsStory opens the headline, puts a history entry at
 * the top and stamps both with the main game's date text. It then passes the clip index and the
 * headline object to the sound relay. Each button handler turns on exactly one of the headline,
 * the history and the news button, and hides the other two.
 */
using UnityEngine;
using TMPro;

public class NewsPanelScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

    public GameObject Headline;
    public GameObject History;

    public GameObject History_Parent;
    public GameObject NewsItem_Prefab;

    public GameObject News_Button;

    public AudioClip[] news_story_audio_clips = new AudioClip[10];


    private float headline_timer = 0;
    private float headline_timer_limit = 10;

	// Update is called once per frame
	void Update () {
        if(Headline.activeSelf)
        {
            headline_timer += Time.deltaTime;

            if(headline_timer > headline_timer_limit)
            {
                HeadlineCloseButtonPress();
                // The timer is zeroed only here, so seconds already counted for a headline that
                // was closed by button or replaced by a new story carry over to the next one.
                headline_timer = 0;
            }
        }
	}

    public void NewNewsStory(int audio_clip_to_play, string story)
    {
        HeadlineOn();

        //News History
        GameObject news_story_clone = Instantiate(NewsItem_Prefab);
        news_story_clone.transform.parent = History_Parent.transform;
        // Making it the first sibling puts the newest story at the top of the history list.
        news_story_clone.transform.SetAsFirstSibling();
        news_story_clone.transform.localPosition = Vector3.zero;
        news_story_clone.transform.localEulerAngles = Vector3.zero;
        news_story_clone.transform.localScale = Vector3.one;
        news_story_clone.GetComponent<TextMeshProUGUI>().text = Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.date_ui_text.text + ": " + story;

        Headline.GetComponentInChildren<TextMeshProUGUI>().text = Globals.simulation_master.GetComponent<Simulation_Master>().gui_script_maingame_link.date_ui_text.text + ": " + story;

        Globals.simulation_master.GetComponent<SoundManagerRelayScript>().TiggerNewsAlertSound(audio_clip_to_play, Headline);
    }

    private void HeadlineOn()
    {
        Headline.SetActive(true);
        History.SetActive(false);
        News_Button.SetActive(false);
    }

    public void HeadlineCloseButtonPress()
    {
        Headline.SetActive(false);
        History.SetActive(false);
        News_Button.SetActive(true);
    }

    public void HistoryOpenButtonPress()
    {
        Headline.SetActive(false);
        History.SetActive(true);
        News_Button.SetActive(false);
    }

    public void HistoryCloseButtonPress()
    {
        Headline.SetActive(false);
        History.SetActive(false);
        News_Button.SetActive(true);
    }
}
