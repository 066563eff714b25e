/*
 * Translates the TextMeshPro label on this object. Start maps its English text through
 * EnglishDictionary, while Translate maps its current text through the manager's dictionary and
 * records any text that has no entry.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class Text_Localization_Script : MonoBehaviour
{
    void Start()
    {
        // A label of a scene loaded after the language was chosen comes up in English: it is
        // translated from its English text.
        TMPro.TMP_Text label = GetComponent<TMPro.TMP_Text>();
        Localization_Manager_Script manager = Globals.localization_manager.GetComponent<Localization_Manager_Script>();
        if (manager.EnglishDictionary.ContainsKey(label.text))
            label.text = manager.EnglishDictionary[label.text];
    }

    void Update()
    {

    }

    public void Translate(Localization_Manager_Script localizationManagerScript)
    {
        // When no manager is passed in, the one on Globals.localization_manager is used.
        if (localizationManagerScript == null && Globals.localization_manager.GetComponent<Localization_Manager_Script>() != null)
        {
            localizationManagerScript = Globals.localization_manager.GetComponent<Localization_Manager_Script>();
        }

        // The lookup key is the label's current text, so after one translation a repeat call
        // changes it again only if the translated text is itself a key.
        if(localizationManagerScript.dictionary.ContainsKey(gameObject.GetComponent<TMPro.TMP_Text>().text))
        {
            gameObject.GetComponent<TMPro.TMP_Text>().text = localizationManagerScript.dictionary[gameObject.GetComponent<TMPro.TMP_Text>().text];
        }
        else if (!localizationManagerScript.missing.Contains(gameObject.GetComponent<TMPro.TMP_Text>().text) && gameObject.GetComponent<TMPro.TMP_Text>().text.Length > 1)
        {
            // Texts of one character or less, and texts already listed, are not added, so each
            // missing text is listed once.
            localizationManagerScript.missing.Add(gameObject.GetComponent<TMPro.TMP_Text>().text);
        }

    }
}
