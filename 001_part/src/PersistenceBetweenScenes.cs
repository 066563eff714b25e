using UnityEngine;

public class PersistenceBetweenScenes : MonoBehaviour
{
    private static GameObject instance;

    /// <summary>
    /// The newest copy wins; a copy created on a later scene load destroys the one kept before.
    /// </summary>
    void Awake()
    {
        //Check if instance already exists
        if (instance)
        {
            //if it does destroy the old game object
            Destroy(instance);
        }

        //Set instance to the gameObject
        instance = gameObject;

        //Dont Destroy on Load
        DontDestroyOnLoad(gameObject);
    }
}
