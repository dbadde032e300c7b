/*
 * Ends a match. EndGameOver hides the gameplay panels, takes the first GetNumberPlayer entries of
 * the Players list, sorts them by money from richest down, and builds one rank row per player
 * under playerRanksPanel. It then starts a coroutine that shows the game over panel, plays the
 * game over sound and raises gameOverFadeIn, which Update turns into a per-frame fade of the
 * canvas group. The Players array must already hold at least that many entries when EndGameOver
 * runs.
 */
using TMPro;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOver : MonoBehaviour
{
    [Header("UI")]
    [SerializeField] private GameObject ActionPanel;
    [SerializeField] private GameObject MoveConfirmationPanel;
    [SerializeField] private GameObject ResourceBar;
    [SerializeField] private GameObject PlayerBarsControl;
    [SerializeField] private GameObject NextTurnPanel;
    [SerializeField] private GameObject PlayerTurnCanvas;
    [SerializeField] private GameObject RoundPanel;
    [SerializeField] private GameObject RoundCanvas;
    [SerializeField] private GameObject SheriffStageCanvas;

    [Header("Import Class")]
    public GameManager gameManagerClass;
    public Players playersClass;

    [Header("Game Over")]
    [SerializeField] private GameObject GameOverPanel;
    [SerializeField] private CanvasGroup GameOverCanvas;
    public GameObject playerRanksPanel;
    public GameObject playerRankPrefabs;

    /// <summary>
    /// Set by the coroutine and cleared by FadeGameOverPanelIn once alpha reaches 1. Update polls
    /// it every frame.
    /// </summary>
    private bool gameOverFadeIn;

    [SerializeField]
    private GameObject[] playerRanksList;

    [SerializeField]
    private GameObject[] playerList;

    public bool gameEnd;

    void Start()
    {
        // Starting hidden and fully transparent lets the fade begin from alpha 0 when the panel is
        // later shown.
        GameOverPanel.SetActive(false);
        GameOverCanvas.alpha = 0;
    }

    void Update()
    {
        FadeGameOverPanelIn();
    }

    public void EndGameOver()
    {
        ActionPanel.SetActive(false);
        MoveConfirmationPanel.SetActive(false);
        ResourceBar.SetActive(false);
        PlayerBarsControl.SetActive(false);
        NextTurnPanel.SetActive(false);
        PlayerTurnCanvas.SetActive(false);
        RoundPanel.SetActive(false);
        RoundCanvas.SetActive(false);
        SheriffStageCanvas.SetActive(false);

        gameEnd = true;

        playerList = new GameObject[gameManagerClass.GetNumberPlayer()];
        for (int x = 0; x < playerList.Length; x++)
        {
            playerList[x] = playersClass.playerList[x];
        }

        // LINQ ordering is stable, so players with equal money keep their order from Players. For
        // money 120, 300, 120 the result is 300, then the first 120, then the second.
        playerList = playerList.OrderByDescending(player => player.GetComponent<Player>().money).ToArray();

        playerRanksList = new GameObject[gameManagerClass.GetNumberPlayer()];

        for (int x = 0; x < playerRanksList.Length; x++)
        {
            // Each row is placed one prefab height below the previous one; with a 50-unit tall
            // prefab, rows sit at y 0, -50 and -100. Because SetParent below passes false, these
            // values become the row's local position inside the panel.
            playerRanksList[x] = Instantiate(playerRankPrefabs, new Vector3(0, 0 - playerRankPrefabs.GetComponent<RectTransform>().rect.height * x, playerRanksPanel.transform.position.z), Quaternion.identity);
            playerRanksList[x].transform.SetParent(playerRanksPanel.transform, false);
            // Child 0 shows the player's title and child 1 the money followed by a dollar sign.
            playerRanksList[x].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = playerList[x].GetComponent<Player>().playerTitle;
            playerRanksList[x].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = playerList[x].GetComponent<Player>().GetMoney().ToString() + " $";
        }

        // Child 2 is the rank label, and child 3 is shown only for first place, where the label is
        // hidden. Rows after index 3 keep the prefab's default state.
        for (int x = 0; x < playerRanksList.Length; x++)
        {
            if(x == 1){
                playerRanksList[x].transform.GetChild(2).gameObject.SetActive(true);
                playerRanksList[x].transform.GetChild(3).gameObject.SetActive(false);
                playerRanksList[x].transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = "2nd";
            }else if(x == 2){
                playerRanksList[x].transform.GetChild(2).gameObject.SetActive(true);
                playerRanksList[x].transform.GetChild(3).gameObject.SetActive(false);
                playerRanksList[x].transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = "3rd";
            }else if(x == 3){
                playerRanksList[x].transform.GetChild(2).gameObject.SetActive(true);
                playerRanksList[x].transform.GetChild(3).gameObject.SetActive(false);
                playerRanksList[x].transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = "4th";
            }else if(x == 0){
                playerRanksList[x].transform.GetChild(2).gameObject.SetActive(false);
                playerRanksList[x].transform.GetChild(3).gameObject.SetActive(true);
                playerRanksList[x].transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = "1st";
            }
        }
        StartCoroutine(GameOverPanelAppearAndDisappear(2f));
    }

    IEnumerator GameOverPanelAppearAndDisappear(float delay)
    {
        GameOverPanel.SetActive(true);
        gameOverFadeIn = true;
        SoundManager.sfxInstance.GameplayBgm.PlayOneShot(SoundManager.sfxInstance.gameOverFx);
        // The realtime wait is not slowed by Time.timeScale, unlike the fade, which uses scaled
        // deltaTime.
        yield return new WaitForSecondsRealtime(delay);

        ActionPanel.SetActive(false);
    }

    private void FadeGameOverPanelIn()
    {
        if (gameOverFadeIn == true && GameOverCanvas.alpha < 1)
        {
            // Adding deltaTime/2 each frame takes about two seconds to go from 0 to 1. At 60
            // frames per second each step is about 0.0083.
            GameOverCanvas.alpha += (Time.deltaTime / 2f);
            if (GameOverCanvas.alpha >= 1)
            {
                gameOverFadeIn = false;
            }
        }
    }

    public void ReturnToMainMenu()
    {
        // Only the first active object found under each name is destroyed before the menu scene
        // loads.
        Destroy(GameObject.Find("PlayerSceneConnector"));
        Destroy(GameObject.Find("MainMenuConnector"));
        SceneManager.LoadScene("MainMenu");
    }


}
