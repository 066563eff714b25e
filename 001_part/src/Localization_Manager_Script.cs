/*
 * Keeps the current language and builds lookup tables from the rows of translations. Awake
 * publishes this object as Globals.localization_manager. SetLanguage rebuilds the tables for a new
 * language, records the language, then has every Text_Localization_Script, including inactive
 * ones, translate itself. GetTranslation looks up English text and returns it unchanged if no
 * entry exists.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class Localization_Manager_Script : MonoBehaviour
{
    public Sheet1 translations;

    public Languages language;
    public enum Languages { English, French, Spanish, German, Italian, Korean };
    public Languages[] languages;
    public Sprite[] flags;
    public Dictionary<string, string> dictionary = new Dictionary<string, string>();
    public Dictionary<string, string> EnglishDictionary = new Dictionary<string, string>();
    public List<string> missing = new List<string>();
    

    void Awake()
    {
        Globals.localization_manager = this.gameObject;
    }



    public void SetLanguage(Languages language)
    {
        // Translate must run before this.language changes, because it reads this.language as the
        // language labels are currently in.
        Translate(language);
        this.language = language;
        foreach (Text_Localization_Script label in FindObjectsOfType<Text_Localization_Script>(true))
            label.Translate(this);
    }
    

    /// <summary>
    /// Rebuilds both tables from scratch: dictionary maps current-language text to the target
    /// language, EnglishDictionary maps English text to the target. Switching from French to German
    /// maps each row's French cell to its German cell.
    /// </summary>
    public void Translate(Localization_Manager_Script.Languages language)
    {
        dictionary.Clear();
        EnglishDictionary.Clear();

        for (int i = 0; i < translations.dataArray.Length; i++)
        {
            string from = string.Empty;
            string to = string.Empty;

            // The stored language picks the source column; the parameter picks the target column.
            switch (this.language)
            {
                case Localization_Manager_Script.Languages.English:
                    from = translations.dataArray[i].English;
                    break;
                case Localization_Manager_Script.Languages.French:
                    from = translations.dataArray[i].French;
                    break;
                case Localization_Manager_Script.Languages.Spanish:
                    from = translations.dataArray[i].Spanish;
                    break;
                case Localization_Manager_Script.Languages.German:
                    from = translations.dataArray[i].German;
                    break;
                case Localization_Manager_Script.Languages.Italian:
                    from = translations.dataArray[i].Italian;
                    break;
                case Localization_Manager_Script.Languages.Korean:
                    from = translations.dataArray[i].Korean;
                    break;
            }

            switch (language)
            {
                case Localization_Manager_Script.Languages.English:
                    to = translations.dataArray[i].English;
                    break;
                case Localization_Manager_Script.Languages.French:
                    to = translations.dataArray[i].French;
                    break;
                case Localization_Manager_Script.Languages.Spanish:
                    to = translations.dataArray[i].Spanish;
                    break;
                case Localization_Manager_Script.Languages.German:
                    to = translations.dataArray[i].German;
                    break;
                case Localization_Manager_Script.Languages.Italian:
                    to = translations.dataArray[i].Italian;
                    break;
                case Localization_Manager_Script.Languages.Korean:
                    to = translations.dataArray[i].Korean;
                    break;
            }

            // Dictionary.Add throws on a duplicate or null key, so the catch logs and skips that
            // row and the first occurrence is kept. If the first Add works and the second throws,
            // the row is in dictionary only.
            try
            {
                dictionary.Add(from, to);
                EnglishDictionary.Add(translations.dataArray[i].English, to);
            }

            catch (Exception e)
            {
                Debug.Log(e.Message + " : " + from + " : " + to);

            }

        }


    }
    

    


    /// <summary>
    /// Returns 0, the underlying value of Languages.English, the first enum member.
    /// </summary>
    public int GetDefault()
    {

        return 0;
    }

    /// <summary>
    /// Keys are English strings; a missing or null key throws, which is logged as a warning, and
    /// the English text is returned as it came in.
    /// </summary>
    public string GetTranslation(string text)
    {
        try
        {
            return EnglishDictionary[text];
            

        }
        catch (Exception e)
        {
            Debug.LogWarning(e.Message +" "+ text);
            return text;

        }
        
    }
}
