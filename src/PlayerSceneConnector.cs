/*
 * Keeps the player creation list in a static field and makes its own object persistent, so
 * creations moved under it survive the switch to the game scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerSceneConnector : MonoBehaviour
{
    [SerializeField] public static List<PlayerCreation> playerCreationsList = new List<PlayerCreation>();

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if(scene.name == "MainMenu")
        {
            Destroy(this.gameObject);
            Debug.Log("I am inside the if statement");
        }
    }
}
