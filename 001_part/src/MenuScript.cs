using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Steamworks;
using TMPro;
using UnityEngine.Rendering;
using Random = UnityEngine.Random;
#if UNITY_EDITOR
using UnityEditor;
using UnityEditor.SceneManagement;
#endif

public class MenuScript : MonoBehaviour
{
    AudioSpeakerMode[] speakerModes = 
    {
        AudioSpeakerMode.Raw, AudioSpeakerMode.Mono, AudioSpeakerMode.Stereo, AudioSpeakerMode.Quad, 
        AudioSpeakerMode.Surround, AudioSpeakerMode.Mode5point1, AudioSpeakerMode.Mode7point1, AudioSpeakerMode.Prologic,
    };

    public GameObject rectangle_logo;
    
    public VRModeScript vr_mode_script_link;

    public GameObject Main_Menu, Options_Menu, single_player_menu, multiplayer_menu, load_game_menu,
                        custom_game_menu, Predefined_Game_Menu, Predefined_Options_Menu, Lobby_Menu, Multiplayer_Lobby_Menu,
                        Companies_Menu, Lobbies_Menu, Sound_Settings_Page, Graphics_Settings_Page, VR_Settings_Page,
                        Control_Settings_Page, Other_Settings_Page, Custom_Graphics_Settings, tutorials_page,
                        video_tutorials_page, Modding_Page, Modding_Create_Mod_page, Modding_Get_Mods_Page,
                        Ranked_Lobby_menu;

    public Image Predefined_Options_Color_Bar;

    public TMP_InputField predefined_options_company_name_input;

    public Game_Settings_Script game_settings_script_link;

    public SteamLobbyP2PScript lobby_network_script_link;

    public Main_Menu_Camera_Script monitor_camera_link;
    
    public SteamVoiceScript voice_script_link;

    public SoundManagerScript sound_manager_script_link;

    public SaveLoadManagerScript save_load_manager_script_link;

    public InputControllManagerScript input_control_manager_script;

    public Localization_Manager_Script localization_manager_script;

    public GameObject EarlyAccessMessage;
    private void Start()
    {
        if (Globals.simulation_master != null)
        {
            game_settings_script_link = Globals.simulation_master.GetComponent<Simulation_Master>().game_settings_script_link;
            sound_manager_script_link = Globals.simulation_master.GetComponent<SoundManagerRelayScript>().sound_manager_script_link;
        }
    }

    private void Update()
    {
        
    }
    

    #region Main Menu

    public void Options_Button_Press()
    {
        Main_Menu.SetActive(false);
        Options_Menu.SetActive(true);
        Sound_Settings_Page.SetActive(false);
        Graphics_Settings_Page.SetActive(false);
        VR_Settings_Page.SetActive(false);
        Control_Settings_Page.SetActive(false);
    }

    public void Options_Back_Button_Press()
    {
        //from Main Menu
        if (Globals.simulation_master == null)
        {
            Main_Menu.SetActive(true);
            Options_Menu.SetActive(false);
            Sound_Settings_Page.SetActive(false);
            Graphics_Settings_Page.SetActive(false);
            VR_Settings_Page.SetActive(false);
            Control_Settings_Page.SetActive(false);
        }
        //from Pause/Game Menu
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void Single_Player_Button_Press()
    {
        Main_Menu.SetActive(false);
        single_player_menu.SetActive(true);

        game_settings_script_link.ResetCompaines();
    }

    #region Tutorials
        public void tutorials_Button_Press()
        {
            Main_Menu.SetActive(false);
            tutorials_page.SetActive(true);
        }

        public void tutorials_back_button_press()
        {
            Main_Menu.SetActive(true);
            tutorials_page.SetActive(false);
        }

        public void Tutorial1ButtonPress()
        {
            game_settings_script_link.SetSettingsForTutorial1();
            game_settings_script_link.TransferSettingsFromMainMenuToMainGame();
            LoadingScreenProBase.LoadScene("main_game");
        }

        public void Tutorial2ButtonPress()
        {
            game_settings_script_link.SetSettingsForTutorial2();
            game_settings_script_link.TransferSettingsFromMainMenuToMainGame();
            LoadingScreenProBase.LoadScene("main_game");
        }
        
        public void Tutorial3ButtonPress()
        {
            game_settings_script_link.SetSettingsForTutorial3();
            game_settings_script_link.TransferSettingsFromMainMenuToMainGame();
            LoadingScreenProBase.LoadScene("main_game");
        }

        public void Tutorial4ButtonPress()
        {
            sound_manager_script_link.music_speak.GetComponent<AudioSource>().Stop();
            sound_manager_script_link.music_speak.GetComponent<AudioSource>().mute = true;
            sound_manager_script_link.ui_sound_effect_speaker.GetComponent<AudioSource>().volume *= 2;
            video_tutorials_page.SetActive(true);
            tutorials_page.SetActive(false);
        }

        public void VideoPageBackButtonPress()
        {
            tutorials_page.SetActive(true);
            video_tutorials_page.SetActive(false);
            sound_manager_script_link.music_speak.GetComponent<AudioSource>().Play();
            sound_manager_script_link.music_speak.GetComponent<AudioSource>().mute = false;
            sound_manager_script_link.ui_sound_effect_speaker.GetComponent<AudioSource>().volume *= .5f;
        }
    #endregion
    
    public void Single_Player_Back_Button_Press()
    {
        Main_Menu.SetActive(true);
        single_player_menu.SetActive(false);
    }

    #region Predefined Game Button

    public void Predefined_New_Game_Button_Press()
    {
        Main_Menu.SetActive(false);
        single_player_menu.SetActive(false);
        Predefined_Game_Menu.SetActive(true);
    }

    public void PredefinedEasyButtonPressed()
    {
        game_settings_script_link.SetSettingsForEasyPredefinedGame();
        OpenPredefinedGameOptionsMenu();
    }

    public void PredefinedNormalButtonPressed()
    {
        game_settings_script_link.SetSettingsForNormalPredefinedGame();
        OpenPredefinedGameOptionsMenu();
    }

    public void PredefinedHardButtonPressed()
    {
        game_settings_script_link.SetSettingsForHardPredefinedGame();
        OpenPredefinedGameOptionsMenu();
    }

    public void PredefinedUnfairButtonPressed()
    {
        game_settings_script_link.SetSettingsForUnfairPredefinedGame();
        OpenPredefinedGameOptionsMenu();
    }

    public void OpenPredefinedGameOptionsMenu()
    {
        Main_Menu.SetActive(false);
        single_player_menu.SetActive(false);
        Predefined_Game_Menu.SetActive(false);
        Predefined_Options_Menu.SetActive(true);
        Predefined_Options_Color_Bar.color = game_settings_script_link.companies_to_setup[0].company_color;
        predefined_options_company_name_input.text = game_settings_script_link.companies_to_setup[0].company_name;
    }

    public void PredefinedOptionsBackButtonPress()
    {
        //this achievement is no longer posible because player will start off negative 
        Globals.networking_manager_ego.GetComponent<SteamStatsLeaderBoardAchievementScript>().difficulty = "";
        Predefined_Options_Menu.SetActive(false);
        Predefined_Game_Menu.SetActive(true);
    }

    public void PredefinedOptionsAcceptButtonPress()
    {
        game_settings_script_link.companies_to_setup[0].company_name = predefined_options_company_name_input.text;
        game_settings_script_link.TransferSettingsFromMainMenuToMainGame();
        LoadingScreenProBase.LoadScene("main_game");
    }
    public void Predefined_Back_Button_Press()
    {
        single_player_menu.SetActive(true);
        Predefined_Game_Menu.SetActive(false);
    }
    
    public void CyclePredefinedGameCompanyColor()
    {
        Debug.Log("changing color");
        
        int current_color_index = 0;
        int old_color_index = 0;
        for (int i = 0; i < game_settings_script_link.possible_colors.Length; i++)
        {
            if(game_settings_script_link.companies_to_setup[0].company_color == game_settings_script_link.possible_colors[i])
            {
                current_color_index = i;
                old_color_index = i;
                i = game_settings_script_link.possible_colors.Length;
            }
        }
        current_color_index++;
        if(current_color_index == game_settings_script_link.available_colors.Length)
        {
            current_color_index = 0;
        }
        
        game_settings_script_link.available_colors[old_color_index] = true;
        game_settings_script_link.available_colors[current_color_index] = false;

        Debug.Log("new color" + current_color_index);

        game_settings_script_link.companies_to_setup[0].company_color = game_settings_script_link.possible_colors[current_color_index];

        for (int i = 1; i < game_settings_script_link.companies_to_setup.Length; i++)
        {
            if (game_settings_script_link.companies_to_setup[0].company_color == game_settings_script_link.companies_to_setup[i].company_color)
            {
                int temp_color_int = game_settings_script_link.FindAvailableColorForCompany();
                game_settings_script_link.companies_to_setup[i].company_color = game_settings_script_link.possible_colors[temp_color_int];
                game_settings_script_link.available_colors[temp_color_int] = false;
            }
        }
        
        Predefined_Options_Color_Bar.color = game_settings_script_link.companies_to_setup[0].company_color;
    }

    #endregion

    #region Multiplayer Game Button

    public void CycleCompanyColor(LobbyCompanyScript company)
    {
        Debug.Log("changing color");
        
        int current_color_index = 0;
        int old_color_index = 0;
        for (int i = 0; i < game_settings_script_link.possible_colors.Length; i++)
        {
            if(game_settings_script_link.companies_to_setup[company.company_id].company_color == game_settings_script_link.possible_colors[i])
            {
                current_color_index = i;
                old_color_index = i;
                break;
            }
        }

        for (int i = 0; i < game_settings_script_link.possible_colors.Length; i++)
        {
            current_color_index++;
            if(current_color_index == game_settings_script_link.available_colors.Length)
            {
                current_color_index = 0;
            }

            if (game_settings_script_link.available_colors[current_color_index] == true)
            {
                break;
            }
        }
        
        game_settings_script_link.available_colors[old_color_index] = true;
        game_settings_script_link.available_colors[current_color_index] = false;

        Debug.Log("new color" + current_color_index);

        game_settings_script_link.companies_to_setup[company.company_id].company_color = game_settings_script_link.possible_colors[current_color_index];
        
        if(game_settings_script_link.game_mode_to_pass == 3)
            Globals.networking_manager_ego.GetComponent<SteamLobbyP2PScript>().SendCompanyColorUpdate(company.company_id, game_settings_script_link.possible_colors[current_color_index]);
    }
    #endregion

    public void ExitGameButtonPress()
    {
        StopEditorPlayback();
        Application.Quit();
    }

    #region Stop Editor Playback

    void StopEditorPlayback()
    {
    }
    #endregion

    public void Multiplayer_Button_Press()
    {
        Main_Menu.SetActive(false);
        multiplayer_menu.SetActive(true);

        game_settings_script_link.ResetCompaines();
    }

    public void Multiplayer_Create_Game_Button_Press()
    {
        custom_game_menu.SetActive(true);
        Multiplayer_Lobby_Menu.SetActive(true);
        Companies_Menu.SetActive(true);
        multiplayer_menu.SetActive(false);
        save_load_manager_script_link.GetSaveGamesToLoad();
    }

    public void Multiplayer_Find_Game_Button_Press()
    {
        Lobby_Menu.SetActive(true);
        Multiplayer_Lobby_Menu.SetActive(true);
        Companies_Menu.SetActive(true);
        multiplayer_menu.SetActive(false);
    }

    public void Multiplayer_Search_Games_Button_Press()
    {
        Lobby_Menu.SetActive(true);
        Companies_Menu.SetActive(true);
        Multiplayer_Lobby_Menu.SetActive(true);
        multiplayer_menu.SetActive(false);
    }

    public void Multiplayer_Join_Game_Button_Press()
    {
        //setup connection type
        game_settings_script_link.game_mode_to_pass = 3;
        Globals.networking_manager_ego.GetComponent<SteamClientScript>().ConnectToServer();
        LoadingScreenProBase.LoadScene("main_game");
    }

    public void Multiplayer_Ranked_Game_Button_Press()
    {
        Ranked_Lobby_menu.SetActive(true);
        multiplayer_menu.SetActive(false);
    }

    public void Multiplayer_Force_Lobby_Enter()
    {
        Lobby_Menu.SetActive(true);
        Companies_Menu.SetActive(true);
        Multiplayer_Lobby_Menu.SetActive(true);
        multiplayer_menu.SetActive(false);

        Main_Menu.SetActive(false);
        Options_Menu.SetActive(false);
        single_player_menu.SetActive(false);
        load_game_menu.SetActive(false);
        custom_game_menu.SetActive(false);
        Predefined_Game_Menu.SetActive(false);
        Predefined_Options_Menu.SetActive(false);
        Lobbies_Menu.SetActive(false);

        EarlyAccessMessage.SetActive(false);
        

        //Early setup for game through lobby
        game_settings_script_link.ResetCompaines();
        game_settings_script_link.game_mode_to_pass = 0;
    }

    public void Multiplayer_Back_Button_Press()
    {
        Main_Menu.SetActive(true);
        multiplayer_menu.SetActive(false);
        Lobbies_Menu.SetActive(false);
    }

    public void Force_Main_Menu()
    {
        Lobby_Menu.SetActive(false);
        Multiplayer_Lobby_Menu.SetActive(false);
        Companies_Menu.SetActive(false);
        multiplayer_menu.SetActive(false);

        Main_Menu.SetActive(true);
        Options_Menu.SetActive(false);
        single_player_menu.SetActive(false);
        load_game_menu.SetActive(false);
        custom_game_menu.SetActive(false);
        Predefined_Game_Menu.SetActive(false);
        Predefined_Options_Menu.SetActive(false);
        Ranked_Lobby_menu.SetActive(false);

        save_load_manager_script_link.GameSave = "";

        game_settings_script_link.LobbyLoaded = false;

    }

    #region Load Game Button

    public void Load_Game_Button_Press()
    {
        single_player_menu.SetActive(false);
        load_game_menu.SetActive(true);
        save_load_manager_script_link.GetSaveGamesToLoad();
    }

    public void Load_Game_Back_Button_Press()
    {
        single_player_menu.SetActive(true);
        load_game_menu.SetActive(false);
    }
    #endregion

    #region Continue Game Button

    public void Continue_Game_Button_Press()
    {
        save_load_manager_script_link.SelectGameToLoad(save_load_manager_script_link.LastSaveGameLoaded);
            
    }
    #endregion

    #region Custom Game Button

    public void Custom_Game_Button_Press()
    {
        single_player_menu.SetActive(false);
        custom_game_menu.SetActive(true);
        
        game_settings_script_link.game_mode_to_pass = 1;

        lobby_network_script_link.ResetUI();
    }

    public void Custom_Select_Button_Press(float size, float stars, float cash, float loan, bool random_starting_system)
    {


        Lobby_Menu.SetActive(true);
        Companies_Menu.SetActive(true);
        custom_game_menu.SetActive(false);

        if (game_settings_script_link.game_mode_to_pass != 3)
        {
            game_settings_script_link.SetSettingsForCustomGame(size, stars, cash, loan, random_starting_system);
            ES2.Save(size, "UserSettings.txt?tag=galaxy size");
            ES2.Save(stars, "UserSettings.txt?tag=stars");
            ES2.Save(cash, "UserSettings.txt?tag=cash");
            ES2.Save(loan, "UserSettings.txt?tag=loan");
            ES2.Save(random_starting_system, "UserSettings.txt?tag=random_starting_system");
        }
    }

    public void Custom_Game_Back_Button_Press()
    {
        
        Lobby_Menu.SetActive(false);
        custom_game_menu.SetActive(false);
        single_player_menu.SetActive(true);
    }

    public void StarsSliderUpdate(GameObject obj)
    {
        obj.GetComponentInChildren<TextMeshProUGUI>().text = "Stars: " + obj.GetComponentInChildren<Slider>().value;
    }

    public void CashSliderUpdate(GameObject obj)
    {
        obj.GetComponentInChildren<TextMeshProUGUI>().text = "Cash: $" + obj.GetComponentInChildren<Slider>().value;
    }

    public void LoanSliderUpdate(GameObject obj)
    {
        obj.GetComponentInChildren<TextMeshProUGUI>().text = "Loan: $" + obj.GetComponentInChildren<Slider>().value;
    }
    #endregion

    #region Lobby Button

    public void Lobby_Back_Button()
    {
        Lobby_Menu.SetActive(false);

        custom_game_menu.SetActive(true);
    }

    public void Lobby_Start_Game_Button()
    {
        game_settings_script_link.TransferSettingsFromMainMenuToMainGame();

        LoadingScreenProBase.LoadScene("main_game");
        
    }

    public void Lobby_Player_Difficulty_Cycle(TextMeshProUGUI text)
    {
        switch (game_settings_script_link.player_difficulty)
        {
            case Constants.Difficulty.difficulty_easy:
                text.text = localization_manager_script.GetTranslation("Player Difficulty") + ": " + localization_manager_script.GetTranslation("Normal");

                game_settings_script_link.ChangePlayerDifficultyForCustomGame(Constants.Difficulty.difficulty_normal);

                break;

            case Constants.Difficulty.difficulty_normal:
                text.text = localization_manager_script.GetTranslation("Player Difficulty") + ": " + localization_manager_script.GetTranslation("Hard");
                
                game_settings_script_link.ChangePlayerDifficultyForCustomGame(Constants.Difficulty.difficulty_hard);
                
                break;

            case Constants.Difficulty.difficulty_hard:
                text.text = localization_manager_script.GetTranslation("Player Difficulty") + ": " + localization_manager_script.GetTranslation("Unfair");

                game_settings_script_link.ChangePlayerDifficultyForCustomGame(Constants.Difficulty.difficulty_unfair);

                break;

            case Constants.Difficulty.difficulty_unfair:
                text.text = localization_manager_script.GetTranslation("Player Difficulty") + ": " + localization_manager_script.GetTranslation("Easy");

                game_settings_script_link.ChangePlayerDifficultyForCustomGame(Constants.Difficulty.difficulty_easy);

                break;
        }
        
        ES2.Save((int)game_settings_script_link.player_difficulty, "UserSettings.txt?tag=player difficulty");
    }

    public void Lobby_AI_Difficulty_Cycle(TextMeshProUGUI text)
    {
        switch (game_settings_script_link.ai_difficulty)
        {
            case Constants.Difficulty.difficulty_easy:
                text.text = localization_manager_script.GetTranslation("AI Difficulty") + ": " + localization_manager_script.GetTranslation("Normal");

                game_settings_script_link.ChangeAIDifficultyForCustomGame(Constants.Difficulty.difficulty_normal);

                break;

            case Constants.Difficulty.difficulty_normal:
                text.text = localization_manager_script.GetTranslation("AI Difficulty") + ": " + localization_manager_script.GetTranslation("Hard");

                game_settings_script_link.ChangeAIDifficultyForCustomGame(Constants.Difficulty.difficulty_hard);

                break;

            case Constants.Difficulty.difficulty_hard:
                text.text = localization_manager_script.GetTranslation("AI Difficulty") + ": " + localization_manager_script.GetTranslation("Unfair");

                game_settings_script_link.ChangeAIDifficultyForCustomGame(Constants.Difficulty.difficulty_unfair);

                break;

            case Constants.Difficulty.difficulty_unfair:
                text.text = localization_manager_script.GetTranslation("AI Difficulty") + ": " + localization_manager_script.GetTranslation("Easy");

                game_settings_script_link.ChangeAIDifficultyForCustomGame(Constants.Difficulty.difficulty_easy);

                break;
        }
        
        
        
        ES2.Save((int)game_settings_script_link.ai_difficulty, "UserSettings.txt?tag=ai difficulty");
    }

    public void Lobby_Remove_Company(LobbyCompanyScript company)
    {
        if (game_settings_script_link.companies_to_setup[company.company_id].controller_type == Constants.ControllerType.controller_type_remote_human)
        {
            lobby_network_script_link.KickPlayer(game_settings_script_link.companies_to_setup[company.company_id].owner);
        }
        else
        {
            game_settings_script_link.ResetCompany(company.company_id);
        }
    }

    public void Lobby_Add_Company(LobbyCompanyScript company)
    {
        //AI Company
        int temp_color_int = game_settings_script_link.FindAvailableColorForCompany();
        game_settings_script_link.available_colors[temp_color_int] = false;

        game_settings_script_link.companies_to_setup[company.company_id].company_color = game_settings_script_link.possible_colors[temp_color_int];

        game_settings_script_link.companies_to_setup[company.company_id].company_name = game_settings_script_link.FindAvailableNameForAICompany();

        game_settings_script_link.companies_to_setup[company.company_id].controller_type = Constants.ControllerType.controller_type_ai;
        game_settings_script_link.companies_to_setup[company.company_id].difficulty = game_settings_script_link.ai_difficulty;
        game_settings_script_link.SetGamemode(game_settings_script_link.competitive); 
    }

    public void Lobby_Gamemode_Cycle(TextMeshProUGUI text)
    {
        if (game_settings_script_link.competitive == false)
        {
            text.text = localization_manager_script.GetTranslation("Game Mode") + ": " + localization_manager_script.GetTranslation("Competitive");
            game_settings_script_link.SetGamemode(true);
        }
        else
        {
            text.text = localization_manager_script.GetTranslation("Game Mode") + ": " + localization_manager_script.GetTranslation("Casual");
            game_settings_script_link.SetGamemode(false);
        }
        ES2.Save(game_settings_script_link.competitive, "UserSettings.txt?tag=game mode");
    }

    public void LobbyLoadGame(int save)
    {
       save_load_manager_script_link.LobbyLoad(save); 
    }
    #endregion

    #endregion

    #region Options Button
    public void OptionsDustSliderUpdate(GameObject obj)
    {
        obj.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Galaxy Dust") +": " + obj.GetComponentInChildren<Slider>().value;
        game_settings_script_link.galaxy_dust_1_to_100 = (int)obj.GetComponentInChildren<Slider>().value;
        ES2.Save(game_settings_script_link.galaxy_dust_1_to_100, "UserSettings.txt?tag=galaxy dust");
    }

    public void OptionsMasterVolumeSliderUpdate(GameObject obj)
    {
        int var = (int)obj.GetComponentInChildren<Slider>().value;
        obj.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Master Volume") +": " + var;
        AudioListener.volume = var / 100f;
        ES2.Save(AudioListener.volume, "UserSettings.txt?tag=master volume");
    }

    public void OptionsMusicVolumeSliderUpdate(GameObject obj)
    {
        int var = (int)obj.GetComponentInChildren<Slider>().value;
        obj.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Music Volume") +": " + var;
        sound_manager_script_link.SetMusicVolume(var);
        ES2.Save(var, "UserSettings.txt?tag=music volume");
    }

    public void OptionsVOIPVolumeSliderUpdate(GameObject obj)
    {
        int var = (int)obj.GetComponentInChildren<Slider>().value;
        obj.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("VO-IP Volume") +": " + var;
        sound_manager_script_link.SetVOIPVolume(var);
        ES2.Save(var, "UserSettings.txt?tag=vo-ip volume");
    }

    public void OptionsEffectsVolumeSliderUpdate(GameObject obj)
    {
        int var = (int)obj.GetComponentInChildren<Slider>().value;
        obj.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Effects Volume") +": " + var;
        sound_manager_script_link.SetEffectsVolume(var);
        ES2.Save(var, "UserSettings.txt?tag=effects volume");
    }

    public void OptionsPushToTalkToggle(TextMeshProUGUI text)
    {
        if (voice_script_link.push_to_talk == false)
        {
            text.text = localization_manager_script.GetTranslation("Push-To-Talk");
            voice_script_link.push_to_talk = true;
        }
        else
        {
            text.text = localization_manager_script.GetTranslation("Voice Activation");
            voice_script_link.push_to_talk = false;
        }
        
        ES2.Save(voice_script_link.push_to_talk, "UserSettings.txt?tag=push to talk");
    }

    public void OptionsPushToTalkKey(TextMeshProUGUI text)
    {
        text.text = localization_manager_script.GetTranslation("Push-To-Talk") + " " + localization_manager_script.GetTranslation("Key") + ": ";
        text.gameObject.GetComponent<KeyChangeScript>().listen = true;
        text.gameObject.GetComponent<KeyChangeScript>().myDelegate = voice_script_link.SetPushToTalkKey;
    }

    public void OptionsFullScreenToggle(TextMeshProUGUI text)
    {
        if (Screen.fullScreen == true)
        {
            text.text = localization_manager_script.GetTranslation("Windowed");
            Screen.fullScreen = false;
            gameObject.GetComponent<VRModeScript>().full_screen = false;
            ES2.Save(false, "UserSettings.txt?tag=full screen");
        }
        else
        {
            text.text = localization_manager_script.GetTranslation("Full Screen");
            Screen.fullScreen = true;
            gameObject.GetComponent<VRModeScript>().full_screen = true;
            ES2.Save(true, "UserSettings.txt?tag=full screen"); 
        }
    }
    #region Sub option screen buttons
    public void SoundSettingsPage_Button_Press()
    {
        Sound_Settings_Page.SetActive(true);
        Graphics_Settings_Page.SetActive(false);
        VR_Settings_Page.SetActive(false);
        Control_Settings_Page.SetActive(false);
        Other_Settings_Page.SetActive(false);
    }

    public void GraphicsSettingsPage_Button_Press()
    {
        Sound_Settings_Page.SetActive(false);
        Graphics_Settings_Page.SetActive(true);
        VR_Settings_Page.SetActive(false);
        Control_Settings_Page.SetActive(false);
        Other_Settings_Page.SetActive(false);
    }

    public void VRSettingsPage_Button_Press()
    {
        Sound_Settings_Page.SetActive(false);
        Graphics_Settings_Page.SetActive(false);
        VR_Settings_Page.SetActive(true);
        Control_Settings_Page.SetActive(false);
        Other_Settings_Page.SetActive(false);
    }

    public void ControlSettingsPage_Button_Press()
    {
        Sound_Settings_Page.SetActive(false);
        Graphics_Settings_Page.SetActive(false);
        VR_Settings_Page.SetActive(false);
        Control_Settings_Page.SetActive(true);
        Other_Settings_Page.SetActive(false);
    }

    public void OtherSettingsPage_Button_Press()
    {
        Sound_Settings_Page.SetActive(false);
        Graphics_Settings_Page.SetActive(false);
        VR_Settings_Page.SetActive(false);
        Control_Settings_Page.SetActive(false);
        Other_Settings_Page.SetActive(true);
    }
    #endregion

    #region Graphics
    public void OptionsQualitySliderUpdate(GameObject obj)
    {
        int var = (int)obj.GetComponentInChildren<Slider>().value;
        QualitySettings.SetQualityLevel(var);
        if (var == 6)
        {
            Custom_Graphics_Settings.SetActive(true);
        }
        else
        {
            Custom_Graphics_Settings.SetActive(false);
        }
        ES2.Save(var, "UserSettings.txt?tag=quality level");
        obj.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Quality") +": " + QualitySettings.names[var];
    }

    public void OptionsGraphicsSliderUpdate(GameObject obj)
    {
        int var = (int)obj.GetComponentInChildren<Slider>().value;
        switch (var)
        {
            case 0:
                QualitySettings.antiAliasing = 0;
                QualitySettings.lodBias = 0.3f;
                QualitySettings.billboardsFaceCameraPosition = false;
                QualitySettings.softVegetation = false;
                break;
            case 1:
                QualitySettings.antiAliasing = 0;
                QualitySettings.lodBias = 0.5f;
                QualitySettings.billboardsFaceCameraPosition = false;
                QualitySettings.softVegetation = false;
                break;
            case 2:
                QualitySettings.antiAliasing = 0;
                QualitySettings.lodBias = 1;
                QualitySettings.billboardsFaceCameraPosition = false;
                QualitySettings.softVegetation = false;
                break;
            case 3:
                QualitySettings.antiAliasing = 2;
                QualitySettings.lodBias = 1.5f;
                QualitySettings.billboardsFaceCameraPosition = true;
                QualitySettings.softVegetation = true;
                break;
            case 4:
                QualitySettings.antiAliasing = 4;
                QualitySettings.lodBias = 2.0f;
                QualitySettings.billboardsFaceCameraPosition = true;
                QualitySettings.softVegetation = true;
                break;
            case 5:
                QualitySettings.antiAliasing = 8;
                QualitySettings.lodBias = 3;
                QualitySettings.billboardsFaceCameraPosition = true;
                QualitySettings.softVegetation = true;
                break;
        }
        
        ES2.Save(var, "UserSettings.txt?tag=graphics level");
        obj.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Graphics") +": " + QualitySettings.names[var];
    }

    public void OptionsTextureSliderUpdate(GameObject obj)
    {
        int var = (int)obj.GetComponentInChildren<Slider>().value;
        switch (var)
        {
            case 0:
                QualitySettings.masterTextureLimit = 5;
                QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
                break;
            case 1:
                QualitySettings.masterTextureLimit = 4;
                QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
                break;
            case 2:
                QualitySettings.masterTextureLimit = 3;
                QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;
                break;
            case 3:
                QualitySettings.masterTextureLimit = 2;
                QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;
                break;
            case 4:
                QualitySettings.masterTextureLimit = 1;
                QualitySettings.anisotropicFiltering = AnisotropicFiltering.ForceEnable;
                break;
            case 5:
                QualitySettings.masterTextureLimit = 0;
                QualitySettings.anisotropicFiltering = AnisotropicFiltering.ForceEnable;
                break;
        }
        
        ES2.Save(var, "UserSettings.txt?tag=texture level");
        obj.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Texture") +": " + QualitySettings.names[var];
    }

    public void OptionsLightingSliderUpdate(GameObject obj)
    {
        int var = (int)obj.GetComponentInChildren<Slider>().value;
        switch (var)
        {
            case 0:
                QualitySettings.pixelLightCount = 0;
                QualitySettings.realtimeReflectionProbes = false;
                break;
            case 1:
                QualitySettings.pixelLightCount = 1;
                QualitySettings.realtimeReflectionProbes = false;
                break;
            case 2:
                QualitySettings.pixelLightCount = 2;
                QualitySettings.realtimeReflectionProbes = false;
                break;
            case 3:
                QualitySettings.pixelLightCount = 3;
                QualitySettings.realtimeReflectionProbes = true;
                break;
            case 4:
                QualitySettings.pixelLightCount = 4;
                QualitySettings.realtimeReflectionProbes = true;
                break;
            case 5:
                QualitySettings.pixelLightCount = 5;
                QualitySettings.realtimeReflectionProbes = true;
                break;
        }
        
        ES2.Save(var, "UserSettings.txt?tag=lighting level");
        obj.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Lighting") +": " + QualitySettings.names[var];
    }

    public void OptionsShadowsSliderUpdate(GameObject obj)
    {
        int var = (int)obj.GetComponentInChildren<Slider>().value;
        obj.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Shadows") +": " + QualitySettings.names[var];
        switch (var)
        {
            case 0:
                QualitySettings.shadows = ShadowQuality.Disable;
                QualitySettings.shadowResolution = ShadowResolution.Low;
                QualitySettings.shadowProjection = ShadowProjection.StableFit;
                QualitySettings.shadowDistance = 15;
                QualitySettings.shadowNearPlaneOffset = 2;
                QualitySettings.shadowCascades = 0;
                break;
            case 1:
                QualitySettings.shadows = ShadowQuality.Disable;
                QualitySettings.shadowResolution = ShadowResolution.Low;
                QualitySettings.shadowProjection = ShadowProjection.StableFit;
                QualitySettings.shadowDistance = 20;
                QualitySettings.shadowNearPlaneOffset = 2;
                QualitySettings.shadowCascades = 0;
                break;
            case 2:
                QualitySettings.shadows = ShadowQuality.HardOnly;
                QualitySettings.shadowResolution = ShadowResolution.Low;
                QualitySettings.shadowProjection = ShadowProjection.StableFit;
                QualitySettings.shadowDistance = 15;
                QualitySettings.shadowNearPlaneOffset = 2;
                QualitySettings.shadowCascades = 0;
                break;
            case 3:
                QualitySettings.shadows = ShadowQuality.All;
                QualitySettings.shadowResolution = ShadowResolution.Medium;
                QualitySettings.shadowProjection = ShadowProjection.StableFit;
                QualitySettings.shadowDistance = 40;
                QualitySettings.shadowNearPlaneOffset = 2;
                QualitySettings.shadowCascades = 2;
                break;
            case 4:
                QualitySettings.shadows = ShadowQuality.All;
                QualitySettings.shadowResolution = ShadowResolution.High;
                QualitySettings.shadowProjection = ShadowProjection.StableFit;
                QualitySettings.shadowDistance = 70;
                QualitySettings.shadowNearPlaneOffset = 2;
                QualitySettings.shadowCascades = 2;
                break;
            case 5:
                QualitySettings.shadows = ShadowQuality.All;
                QualitySettings.shadowResolution = ShadowResolution.VeryHigh;
                QualitySettings.shadowProjection = ShadowProjection.StableFit;
                QualitySettings.shadowDistance = 150;
                QualitySettings.shadowNearPlaneOffset = 2;
                QualitySettings.shadowCascades = 4;
                break;
        }
        
        ES2.Save(var, "UserSettings.txt?tag=shadows level");
    }

    public void OptionsParticalsSliderUpdate(GameObject obj)
    {
        int var = (int)obj.GetComponentInChildren<Slider>().value;
        obj.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Particles") +": " + QualitySettings.names[var];
        switch (var)
        {
            case 0:
                QualitySettings.softParticles = false;
                QualitySettings.particleRaycastBudget = 4;
                break;
            case 1:
                QualitySettings.softParticles = false;
                QualitySettings.particleRaycastBudget = 16;
                break;
            case 2:
                QualitySettings.softParticles = false;
                QualitySettings.particleRaycastBudget = 64;
                break;
            case 3:
                QualitySettings.softParticles = true;
                QualitySettings.particleRaycastBudget = 256;
                break;
            case 4:
                QualitySettings.softParticles = true;
                QualitySettings.particleRaycastBudget = 1024;
                break;
            case 5:
                QualitySettings.softParticles = true;
                QualitySettings.particleRaycastBudget = 4096;
                break;
        }
        
        ES2.Save(var, "UserSettings.txt?tag=particals level");
    }
    
    public void OptionsVSyncSliderUpdate(GameObject obj)
    {
        int var = (int)obj.GetComponentInChildren<Slider>().value;
        QualitySettings.vSyncCount = var;
        switch (var)
        {
            case 0:
                obj.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("V-Sync") +": " + localization_manager_script.GetTranslation("Disabled");
                break;
            case 1:
                obj.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("V-Sync") +": " + localization_manager_script.GetTranslation("Enabled");
                break;
            case 2:
                obj.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("V-Sync") +": " + localization_manager_script.GetTranslation("Enabled") + " x2";
                break;
        }
        
        ES2.Save(var, "UserSettings.txt?tag=vsync level");
    }
    
    #endregion

    #region input
    public void OptionsBrightnessUpdate(GameObject obj)
    {
        obj.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Brightness") +": " + obj.GetComponentInChildren<Slider>().value;
        input_control_manager_script.Brightness = (int)obj.GetComponentInChildren<Slider>().value;
        ES2.Save(input_control_manager_script.Brightness, "UserSettings.txt?tag=brightness");
    }

    public void OptionsCameraMoveSpeedSliderUpdate(GameObject obj)
    {
        obj.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Camera") + " " + localization_manager_script.GetTranslation("Move") + " "+ localization_manager_script.GetTranslation("Speed") +": " + obj.GetComponentInChildren<Slider>().value;
        input_control_manager_script.CameraMoveSpeed = (int)obj.GetComponentInChildren<Slider>().value;
        ES2.Save(input_control_manager_script.CameraMoveSpeed, "UserSettings.txt?tag=camera move speed");
    }

    public void OptionsCameraPanSpeedSliderUpdate(GameObject obj)
    {
        obj.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Camera") + " " + localization_manager_script.GetTranslation("Pan") + " "+ localization_manager_script.GetTranslation("Speed") +": " + obj.GetComponentInChildren<Slider>().value;
        input_control_manager_script.CameraPanSpeed = (int)obj.GetComponentInChildren<Slider>().value;
        ES2.Save(input_control_manager_script.CameraPanSpeed, "UserSettings.txt?tag=camera pan speed");
    }

    public void OptionsCameraZoomSpeedSliderUpdate(GameObject obj)
    {
        obj.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Camera") + " " + localization_manager_script.GetTranslation("Zoom") + " " + localization_manager_script.GetTranslation("Speed") +": " + obj.GetComponentInChildren<Slider>().value;
        input_control_manager_script.CameraZoomSpeed = (int)obj.GetComponentInChildren<Slider>().value;
        ES2.Save(input_control_manager_script.CameraZoomSpeed, "UserSettings.txt?tag=camera zoom speed");
    }

    public void OptionsMoveCameraForwardKey(TextMeshProUGUI text)
    {
        text.text = localization_manager_script.GetTranslation("Move") + " " + localization_manager_script.GetTranslation("Camera") + " " + localization_manager_script.GetTranslation("Forward") + " "+ localization_manager_script.GetTranslation("Key") + ": ";
        text.gameObject.GetComponent<KeyChangeScript>().listen = true;
        text.gameObject.GetComponent<KeyChangeScript>().myDelegate = input_control_manager_script.SetCameraMoveForwardKey;
    }

    public void OptionsMoveCameraBackKey(TextMeshProUGUI text)
    {
        text.text = localization_manager_script.GetTranslation("Move") + " " + localization_manager_script.GetTranslation("Camera") + " " + localization_manager_script.GetTranslation("Back") + " "+ localization_manager_script.GetTranslation("Key") + ": ";
        text.gameObject.GetComponent<KeyChangeScript>().listen = true;
        text.gameObject.GetComponent<KeyChangeScript>().myDelegate = input_control_manager_script.SetCameraMoveBackKey;
    }

    public void OptionsMoveCameraLeftKey(TextMeshProUGUI text)
    {
        text.text = localization_manager_script.GetTranslation("Move") + " " + localization_manager_script.GetTranslation("Camera") + " " + localization_manager_script.GetTranslation("Left") + " "+ localization_manager_script.GetTranslation("Key") + ": ";
        text.gameObject.GetComponent<KeyChangeScript>().listen = true;
        text.gameObject.GetComponent<KeyChangeScript>().myDelegate = input_control_manager_script.SetCameraMoveLeftKey;
    }

    public void OptionsMoveCameraRightKey(TextMeshProUGUI text)
    {
        text.text = localization_manager_script.GetTranslation("Move") + " " + localization_manager_script.GetTranslation("Camera") + " " + localization_manager_script.GetTranslation("Right") + " "+ localization_manager_script.GetTranslation("Key") + ": ";
        text.gameObject.GetComponent<KeyChangeScript>().listen = true;
        text.gameObject.GetComponent<KeyChangeScript>().myDelegate = input_control_manager_script.SetCameraMoveRightKey;
    }

    public void OptionsPanCameraLeftKey(TextMeshProUGUI text)
    {
        text.text = localization_manager_script.GetTranslation("Pan") + " " + localization_manager_script.GetTranslation("Camera") + " " + localization_manager_script.GetTranslation("Left") + " "+ localization_manager_script.GetTranslation("Key") + ": ";
        text.gameObject.GetComponent<KeyChangeScript>().listen = true;
        text.gameObject.GetComponent<KeyChangeScript>().myDelegate = input_control_manager_script.SetCameraPanLeftKey;
    }

    public void OptionsPanCameraRightKey(TextMeshProUGUI text)
    {
        text.text = localization_manager_script.GetTranslation("Pan") + " " + localization_manager_script.GetTranslation("Camera") + " " + localization_manager_script.GetTranslation("Right") + " "+ localization_manager_script.GetTranslation("Key") + ": ";
        text.gameObject.GetComponent<KeyChangeScript>().listen = true;
        text.gameObject.GetComponent<KeyChangeScript>().myDelegate = input_control_manager_script.SetCameraPanRightKey;
    }

    public void OptionsTiltCameraUpKey(TextMeshProUGUI text)
    {
        text.text = localization_manager_script.GetTranslation("Tilt") + " " + localization_manager_script.GetTranslation("Camera") + " " + localization_manager_script.GetTranslation("Up") + " "+ localization_manager_script.GetTranslation("Key") + ": ";
        text.gameObject.GetComponent<KeyChangeScript>().listen = true;
        text.gameObject.GetComponent<KeyChangeScript>().myDelegate = input_control_manager_script.SetCameraTiltUpKey;
    }

    public void OptionsTiltCameraDownKey(TextMeshProUGUI text)
    {
        text.text = localization_manager_script.GetTranslation("Tilt") + " " + localization_manager_script.GetTranslation("Camera") + " " + localization_manager_script.GetTranslation("Down") + " "+ localization_manager_script.GetTranslation("Key") + ": ";
        text.gameObject.GetComponent<KeyChangeScript>().listen = true;
        text.gameObject.GetComponent<KeyChangeScript>().myDelegate = input_control_manager_script.SetCameraTiltDownKey;
    }

    public void OptionsZoomCameraInKey(TextMeshProUGUI text)
    {
        text.text = localization_manager_script.GetTranslation("Zoom") + " " + localization_manager_script.GetTranslation("Camera") + " " + localization_manager_script.GetTranslation("In") + " "+ localization_manager_script.GetTranslation("Key") + ": ";
        text.gameObject.GetComponent<KeyChangeScript>().listen = true;
        text.gameObject.GetComponent<KeyChangeScript>().myDelegate = input_control_manager_script.SetCameraZoomInKey;
    }

    public void OptionsZoomCameraOutKey(TextMeshProUGUI text)
    {
        text.text = localization_manager_script.GetTranslation("Zoom") + " " + localization_manager_script.GetTranslation("Camera") + " " + localization_manager_script.GetTranslation("Out") + " "+ localization_manager_script.GetTranslation("Key") + ": ";
        text.gameObject.GetComponent<KeyChangeScript>().listen = true;
        text.gameObject.GetComponent<KeyChangeScript>().myDelegate = input_control_manager_script.SetCameraZoomOutKey;
    }

    public void OptionsFastCameraMoveKey(TextMeshProUGUI text)
    {
        text.text = localization_manager_script.GetTranslation("Fast") + " " + localization_manager_script.GetTranslation("Camera") + " " + localization_manager_script.GetTranslation("Move") + " "+ localization_manager_script.GetTranslation("Key") + ": ";
        text.gameObject.GetComponent<KeyChangeScript>().listen = true;
        text.gameObject.GetComponent<KeyChangeScript>().myDelegate = input_control_manager_script.SetFastCameraMoveKey;
    }

    public void OptionsResetCameraKey(TextMeshProUGUI text)
    {
        text.text = localization_manager_script.GetTranslation("Reset") + " " + localization_manager_script.GetTranslation("Camera") + " "+ localization_manager_script.GetTranslation("Key") + ": ";
        text.gameObject.GetComponent<KeyChangeScript>().listen = true;
        text.gameObject.GetComponent<KeyChangeScript>().myDelegate = input_control_manager_script.SetCameraResetKey;
    }

    public void OptionsToggleGamePausedKey(TextMeshProUGUI text)
    {
        text.text = localization_manager_script.GetTranslation("Toggle") + " " + localization_manager_script.GetTranslation("Game") + " " + localization_manager_script.GetTranslation("Paused") + " "+ localization_manager_script.GetTranslation("Key") + ": ";
        text.gameObject.GetComponent<KeyChangeScript>().listen = true;
        text.gameObject.GetComponent<KeyChangeScript>().myDelegate = input_control_manager_script.SetToggleGamePausedKey;
    }

    public void OptionsToggleGameMenuKey(TextMeshProUGUI text)
    {
        text.text = localization_manager_script.GetTranslation("Toggle") + " " + localization_manager_script.GetTranslation("Game") + " " + localization_manager_script.GetTranslation("Menu") + " "+ localization_manager_script.GetTranslation("Key") + ": ";
        text.gameObject.GetComponent<KeyChangeScript>().listen = true;
        text.gameObject.GetComponent<KeyChangeScript>().myDelegate = input_control_manager_script.SetToggleGameMenuKey;
    }

    public void OptionsToggleOrbitLinesKey(TextMeshProUGUI text)
    {
        text.text = localization_manager_script.GetTranslation("Toggle") + " " + localization_manager_script.GetTranslation("Orbit") + " " + localization_manager_script.GetTranslation("Lines") + " "+ localization_manager_script.GetTranslation("Key") + ": ";
        text.gameObject.GetComponent<KeyChangeScript>().listen = true;
        text.gameObject.GetComponent<KeyChangeScript>().myDelegate = input_control_manager_script.SetToggleOrbitLinesKey;
    }

    public void OptionsTogglUIKey(TextMeshProUGUI text)
    {
        text.text = localization_manager_script.GetTranslation("Toggle") + " " + localization_manager_script.GetTranslation("UI") + " "+ localization_manager_script.GetTranslation("Key") + ": ";
        text.gameObject.GetComponent<KeyChangeScript>().listen = true;
        text.gameObject.GetComponent<KeyChangeScript>().myDelegate = input_control_manager_script.SetToggleUIKey;
    }
    #endregion

    public void OptionsScreenResolutionGet(TMP_Dropdown dropdown)
    {
        dropdown.options.Clear();
        foreach (Resolution res in Screen.resolutions)
        {
            TMP_Dropdown.OptionData option = new TMP_Dropdown.OptionData();
            option.text = "" + res.width + "x" + res.height;
            dropdown.options.Add(option);
        }
    }

    public void OptionsScreenResolutionSet(int i)
    {
        Screen.SetResolution(Screen.resolutions[i].width, Screen.resolutions[i].height, Screen.fullScreen);
        ES2.Save(i, "UserSettings.txt?tag=screen resolution");
    }

    public void OptionsSpeakConfigGet(TMP_Dropdown dropdown)
    {
        dropdown.options.Clear();
        foreach (var i in speakerModes)
        {
            TMP_Dropdown.OptionData option = new TMP_Dropdown.OptionData();
            option.text = localization_manager_script.GetTranslation(i.ToString());
            dropdown.options.Add(option);
        }
    }

    public void OptionsSpeakConfigSet(int i)
    {
        AudioConfiguration audioConfiguration = AudioSettings.GetConfiguration();
        audioConfiguration.speakerMode = speakerModes[i];
        AudioSettings.Reset(audioConfiguration);
        ES2.Save(i, "UserSettings.txt?tag=speaker mode");
    }

    public void OptionsAudioQuailtySliderUpdate(GameObject obj)
    {
        AudioConfiguration audioConfiguration = AudioSettings.GetConfiguration();
        int var = (int) obj.GetComponentInChildren<Slider>().value;

        obj.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Quality") + ": " + QualitySettings.names[var];
        switch (var)
        {
            case 0:
                audioConfiguration.dspBufferSize = 256;
                audioConfiguration.sampleRate = 11025;
                audioConfiguration.numRealVoices = 16;
                audioConfiguration.numVirtualVoices = 16;
                break;
            case 1:
                audioConfiguration.dspBufferSize = 512;
                audioConfiguration.sampleRate = 22050;
                audioConfiguration.numRealVoices = 32;
                audioConfiguration.numVirtualVoices = 32;
                break;
            case 2:
                audioConfiguration.dspBufferSize = 1024;
                audioConfiguration.sampleRate = 44100;
                audioConfiguration.numRealVoices = 64;
                audioConfiguration.numVirtualVoices = 64;
                break;
            case 3:
                audioConfiguration.dspBufferSize = 2048;
                audioConfiguration.sampleRate = 48000;
                audioConfiguration.numRealVoices = 128;
                audioConfiguration.numVirtualVoices = 128;
                break;
            case 4:
                audioConfiguration.dspBufferSize = 4096;
                audioConfiguration.sampleRate = 88200;
                audioConfiguration.numRealVoices = 256;
                audioConfiguration.numVirtualVoices = 256;
                break;
            case 5:
                audioConfiguration.dspBufferSize = 8192;
                audioConfiguration.sampleRate = 96000;
                audioConfiguration.numRealVoices = 512;
                audioConfiguration.numVirtualVoices = 512;
                break;
        }
        AudioSettings.Reset(audioConfiguration);
        ES2.Save(var, "UserSettings.txt?tag=audio quailty");
    }

    public void OptionsAutoSaveSliderUpdate(GameObject obj)
    {
        int var = (int)obj.GetComponentInChildren<Slider>().value;
        switch (var)
        {
            case 0:
                save_load_manager_script_link.autoSave = 0;
                obj.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Auto Save") +": " + localization_manager_script.GetTranslation("Off");
                break;
            case 1:
                save_load_manager_script_link.autoSave = 30;
                obj.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Auto Save") +": " + localization_manager_script.GetTranslation("30 secs");
                break;
            case 2:
                save_load_manager_script_link.autoSave = 60;
                obj.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Auto Save") +": " + localization_manager_script.GetTranslation("1 min");
                break;
            case 3:
                save_load_manager_script_link.autoSave = 120;
                obj.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Auto Save") +": " + localization_manager_script.GetTranslation("2 mins");
                break;
            case 4:
                save_load_manager_script_link.autoSave = 300;
                obj.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Auto Save") +": " + localization_manager_script.GetTranslation("5 mins");
                break;
            case 5:
                save_load_manager_script_link.autoSave = 600;
                obj.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Auto Save") +": " + localization_manager_script.GetTranslation("10 mins");
                break;
        }
        
        ES2.Save(var, "UserSettings.txt?tag=auto save");
    }
    #endregion

    #region Ready Button

    public void LobbyPlayerReady(TextMeshProUGUI text)
    {
        if (text.text == localization_manager_script.GetTranslation("Ready"))
        {
            text.text = localization_manager_script.GetTranslation("Not Ready");
            for (int i = 0; i < game_settings_script_link.companies_to_setup.Length; i++)
            {
                if (game_settings_script_link.companies_to_setup[i].controller_type == Constants.ControllerType.controller_type_local_human)
                {
                    game_settings_script_link.companies_to_setup[i].ready = true;
                    lobby_network_script_link.SendPlayerReadyUpdate(i, true);
                }
            }
        }
        else
        {
            text.text = localization_manager_script.GetTranslation("Ready");
            for (int i = 0; i < game_settings_script_link.companies_to_setup.Length; i++)
            {
                if (game_settings_script_link.companies_to_setup[i].controller_type == Constants.ControllerType.controller_type_local_human)
                {
                    game_settings_script_link.companies_to_setup[i].ready = false;
                    lobby_network_script_link.SendPlayerReadyUpdate(i,false);
                        
                }
            }
        }
    }
    #endregion

    #region Lobby Button

    public void LobbyUpdateMode(TextMeshProUGUI text)
    {
        if(text.text == "Lobby: Private")
        {
            text.text = "Lobby: Friends Only";
            Globals.networking_manager_ego.GetComponent<SteamLobbyScript>().SetLobbyMode(ELobbyType.k_ELobbyTypeFriendsOnly);
        }
        else if(text.text == "Lobby: Friends Only")
        {
            text.text = "Lobby: Password";
            Globals.networking_manager_ego.GetComponent<SteamLobbyScript>().SetLobbyMode(ELobbyType.k_ELobbyTypePublic);
        }
        else if (text.text == "Lobby: Password")
        {
            text.text = "Lobby: Public";
            Globals.networking_manager_ego.GetComponent<SteamLobbyScript>().SetLobbyMode(ELobbyType.k_ELobbyTypePublic);
        }
        else
        {
            text.text = "Lobby: Private";
            Globals.networking_manager_ego.GetComponent<SteamLobbyScript>().SetLobbyMode(ELobbyType.k_ELobbyTypePrivate);
        }
        
        ES2.Save(text.text, "UserSettings.txt?tag=lobby mode");
    }
    #endregion
    
    #region Mods Button
    
    public void ModsButtonPress()
    {
        Main_Menu.SetActive(false);
        Modding_Page.SetActive(true);
    }

    public void ModsGetModsButtonPress()
    {
        Modding_Create_Mod_page.SetActive(false);
        Modding_Get_Mods_Page.SetActive(true);
    }

    public void ModsManageModsButtonPress()
    {
        Modding_Create_Mod_page.SetActive(false);
        Modding_Get_Mods_Page.SetActive(true);
    }

    public void ModsCreateModsButtonPress()
    {
        Modding_Create_Mod_page.SetActive(true);
        Modding_Get_Mods_Page.SetActive(false);
    }

    public void ModsBackButtonPress()
    {
        Main_Menu.SetActive(true);
        Modding_Page.SetActive(false);
    }

    public void ModsCreateModsCreateStarshipButtonPress()
    {
        monitor_camera_link.TransitionToShipEditor();
    }

    public void ModsCreateModsCreateStarshipBackButtonPress()
    {
        monitor_camera_link.TransitionToMenu();
    }
    #endregion

    public void OptionsLanguageGet(TMP_Dropdown dropdown)
    {
        dropdown.options.Clear();
        Localization_Manager_Script localization_manager_script = Globals.localization_manager.GetComponent<Localization_Manager_Script>();
        foreach (Localization_Manager_Script.Languages language in localization_manager_script.languages)
        {
            TMP_Dropdown.OptionData option = new TMP_Dropdown.OptionData();
            option.text = "" + language;
            option.image = localization_manager_script.flags[(int)language];
            dropdown.options.Add(option);
        }
    }

    public void OptionsLanguageSet(int i)
    {
        Globals.localization_manager.GetComponent<Localization_Manager_Script>().SetLanguage((Localization_Manager_Script.Languages)i);
        ES2.Save(i, "UserSettings.txt?tag=language");
    }

    public void OptionsCameraPositionMarkerToggle(TextMeshProUGUI text)
    {
        if (input_control_manager_script.CameraPositionMarker)
        {
            text.text = localization_manager_script.GetTranslation("Enable Camera Position Marker");
            input_control_manager_script.CameraPositionMarker = false;
            ES2.Save(false, "UserSettings.txt?tag=camera position marker");
        }
        else
        {
            text.text = localization_manager_script.GetTranslation("Disable Camera Position Marker");
            input_control_manager_script.CameraPositionMarker = true;
            ES2.Save(true, "UserSettings.txt?tag=camera position marker");
        }
    }

    public void OptionsTooltipsToggle(TextMeshProUGUI text)
    {
        if (input_control_manager_script.Tooltips)
        {
            text.text = localization_manager_script.GetTranslation("Enable Tooltips");
            input_control_manager_script.Tooltips = false;
            ES2.Save(false, "UserSettings.txt?tag=tooltips");
        }
        else
        {
            text.text = localization_manager_script.GetTranslation("Disable Tooltips");
            input_control_manager_script.Tooltips = true;
            ES2.Save(true, "UserSettings.txt?tag=tooltips");
        }
    }
    public void OptionsTooltipsDelaySliderUpdate(GameObject obj)
    {
        obj.GetComponentInChildren<TextMeshProUGUI>().text = localization_manager_script.GetTranslation("Tooltips Delay") +": " + obj.GetComponentInChildren<Slider>().value;
        input_control_manager_script.TooltipsDelay = (int)obj.GetComponentInChildren<Slider>().value;
        ES2.Save(input_control_manager_script.TooltipsDelay, "UserSettings.txt?tag=tooltips delay");
    }

    public void OptionsEdgeScrollingToggle(TextMeshProUGUI text)
    {
        if (input_control_manager_script.EdgeScrolling)
        {
            text.text = localization_manager_script.GetTranslation("Enable Edge Scrolling");
            input_control_manager_script.EdgeScrolling = false;
            ES2.Save(false, "UserSettings.txt?tag=edge scrolling");
        }
        else
        {
            text.text = localization_manager_script.GetTranslation("Disable Edge Scrolling");
            input_control_manager_script.EdgeScrolling = true;
            ES2.Save(true, "UserSettings.txt?tag=edge scrolling");
        }
    }
    
}//end of class
