/*
 * Holds one row of text in six languages as private fields marked for Unity serialization, so the
 * row can be saved with a Unity asset or edited in the inspector, while the public properties give
 * plain read and write access to each language.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Sheet1Data
{
    [SerializeField] private string english;
    [SerializeField] private string french;
    [SerializeField] private string spanish;
    [SerializeField] private string german;
    [SerializeField] private string italian;
    [SerializeField] private string korean;
    
    public string English { get { return english; } set { english = value; } }
    public string French { get { return french; } set { french = value; } }
    public string Spanish { get { return spanish; } set { spanish = value; } }
    public string German { get { return german; } set { german = value; } }
    public string Italian { get { return italian; } set { italian = value; } }
    public string Korean { get { return korean; } set { korean = value; } }
}
