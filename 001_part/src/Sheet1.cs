using UnityEngine;

/// <summary>
/// The table of translated texts, one Sheet1Data row per text. Localization_Manager_Script builds
/// its lookups from dataArray.
/// </summary>
public class Sheet1 : ScriptableObject
{
    public Sheet1Data[] dataArray;
}
