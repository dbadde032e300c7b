/*
 * Holds the match settings chosen in the menu as static fields, so they stay readable from the
 * game scene; for example, Players reads gameDifficulty to set starting money. UI callbacks write
 * these fields, and UpdateGameSpeedPanel switches panels by training mode. StartGame hands the
 * player creations to the connector before loading the game scene, and the object itself is kept
 * across scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class MainMenu : MonoBehaviour
{
    [Header("Import Class")]
    public PlayersControl playersControlClass;
    public GameObject playerSceneConnectorClass;

    [Header("BaseGame")]
    public static int numberPlayer = 2;
    public static int gameSpeed = 1;
    public static int gameDifficulty = 1;
    public static int customMaxTurn = 15;

    [Header("MainMenu")]
    [SerializeField] private GameObject startGamePanel;


    public static bool MlTraining;

    [Header("Start Game Panel")]
    public GameObject gameSpeedPanel;
    public GameObject customMaxTurnPanel;

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {
        startGamePanel.SetActive(false);
        customMaxTurnPanel.SetActive(false);
    }

    public void QuitGame()
    {
        Debug.Log("Quit!@");
        Application.Quit();
    }

    public void ModeHandleInputData(int value)
    {
        // Zero turns training mode off; any other value turns it on.
        if (value == 0)
        {
            MlTraining = false;
        }
        else
        {
            MlTraining = true;
        }
    }

    public void GameSpeedHandleInputData(int value)
    {
        gameSpeed = value;
    }

    public void GameDifficultyHandleInputData(int value)
    {
        gameDifficulty = value;
    }

    public void GameCustomTurnHandleInputData(string value)
    {
        // int.Parse throws on empty, non-numeric or out-of-range text, and customMaxTurn then
        // stays unchanged.
        customMaxTurn = int.Parse(value);
    }

    public void UpdateGameSpeedPanel()
    {

        if (MlTraining)
        {
            customMaxTurnPanel.SetActive(true);
            gameSpeedPanel.SetActive(false);
            // Training mode fixes the speed at 3 and shows the custom turn limit instead of the
            // speed choice.
            gameSpeed = 3;
        }
        else
        {
            customMaxTurnPanel.SetActive(false);
            gameSpeedPanel.SetActive(true);
            gameSpeedPanel.GetComponent<TMP_Dropdown>().value = 1;
            // The direct call sets gameSpeed to 1 even if the dropdown already showed index 1.
            GameSpeedHandleInputData(1);
        }
    }

    public void StartGame()
    {

        // The connector shares the same list instance as PlayersControl.
        PlayerSceneConnector.playerCreationsList = PlayersControl.playerCreationsList;

        // Each SetParent removes child 0 from this parent, so the count drops by one per pass. The
        // loop ends once every creation object sits under the persistent connector, which lets
        // them survive the scene change.
        while (playersControlClass.transform.childCount != 0)
        {
            playersControlClass.transform.GetChild(0).SetParent(playerSceneConnectorClass.transform);
        }

        SceneManager.LoadScene("Game");
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "MainMenu")
        {
            Destroy(this.gameObject);
            Debug.Log("I am inside the if statement");
        }
    }


}
