/*
 * Saves the game under the name typed into the input field, and lists the existing saves so one
 * can be picked. When the name matches an existing file in "GameSaves/", the panel swaps from the
 * SaveName view to the Overwrite view instead of saving. OverwriteAccept then saves, and
 * OverwriteCancel returns to the SaveName view. GetSaveGamesToLoad rebuilds the list under
 * GameSavesParent. Clicking an entry fills the input and opens the same overwrite prompt.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Save_Name_Input_Panel_Script : MonoBehaviour
{
    public TMP_InputField input;

    public GameObject GameSavePrefab;
    public GameObject GameSavesParent;

    public GameObject Overwrite;
    public GameObject SaveName;

    public void Save()
    {
        bool save_already_exists = false;

        // Without the folder there is nothing to clash with, so the flag stays false and the save
        // goes ahead.
        if (ES2.Exists("GameSaves/"))
        {
            string[] save_files = ES2.GetFiles("GameSaves/");

            foreach (string save_file in save_files)
            {
                // The check is an exact, case-sensitive match against the file name with ".txt"
                // removed, so "Alpha" matches "Alpha.txt" but not "alpha.txt".
                if (input.text == save_file.Replace(".txt", string.Empty))
                {
                    save_already_exists = true;
                    break;
                }
            }
        }

        if (save_already_exists == false)
        {
            Globals.simulation_master.GetComponent<Simulation_Master>().save_load_manager_script_link.SaveGame(input.text);

            gameObject.SetActive(false);
        }
        else
        {
            SaveName.SetActive(false);
            Overwrite.SetActive(true);
        }
    }

    public void Cancel()
    {
        gameObject.SetActive(false);
    }

    public void GetSaveGamesToLoad()
    {
        // GetComponentsInChildren also returns GameSavesParent's own Transform, so the name check
        // keeps the "Content" container and destroys every entry under it.
        Transform[] children = GameSavesParent.GetComponentsInChildren<Transform>();

        foreach (Transform child in children)
        {
            if (child.gameObject.name != "Content")
            {
                Destroy(child.gameObject);
            }
        }

        if (ES2.Exists("GameSaves/"))
        {
            string[] save_files = ES2.GetFiles("GameSaves/");

            for (int index = 0; index < save_files.Length; index++)
            {
                string save = save_files[index].Replace(".txt", string.Empty);

                GameObject save_entry = Instantiate(GameSavePrefab);

                save_entry.transform.SetParent(GameSavesParent.transform);
                save_entry.transform.localScale = Vector3.one;
                save_entry.transform.localPosition = Vector3.zero;
                save_entry.transform.localEulerAngles = Vector3.zero;

                save_entry.GetComponentInChildren<TextMeshProUGUI>().text = save;

                Button[] buttons = save_entry.GetComponentsInChildren<Button>();

                // Each lambda captures its own loop-local save string, so every button writes its
                // own name into the input.
                buttons[0].onClick.AddListener(() => SaveName.SetActive(false));
                buttons[0].onClick.AddListener(() => Overwrite.SetActive(true));
                buttons[0].onClick.AddListener(() => input.text = save);

                buttons[1].gameObject.SetActive(false);
            }
        }
    }

    public void OverwriteAccept()
    {
        // The name was already confirmed through the overwrite prompt, so no existence check is
        // done here.
        Globals.simulation_master.GetComponent<Simulation_Master>().save_load_manager_script_link.SaveGame(input.text);

        gameObject.SetActive(false);
    }

    public void OverwriteCancel()
    {
        SaveName.SetActive(true);
        Overwrite.SetActive(false);
    }
}
