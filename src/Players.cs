/*
 * Builds the game scene's players from the creations handed over by the menu. InitialPlayer picks
 * one creation per slot and instantiates a player under this transform with colors, title, 1-based
 * id, starting money and bot flag. It spawns one worker per player, then registers every worker
 * with Control. InitialPlayerBar reads playerList, so it must run after InitialPlayer. playerList
 * must already have at least numberOfPlayers slots, and each colorCode must be a valid index into
 * both color arrays.
 */
using UnityEngine;

public class Players : MonoBehaviour
{
    [Header("Import Classes")]
    public GameManager gameManager;
    public Control controlClass;
    public MarketPrice marketPriceClass;
    public Regions jobRegions;

    [Header("Players")]
    public GameObject[] playerList;
    public GameObject playerBarsControl;

    [Header("Unit Control")]
    public GameObject unitList;

    [Header("Player Prefabs")]
    public GameObject playerPrefab;
    public GameObject playerBarPrefab;

    [Header("Worker Prefab")]
    public GameObject workerPrefab;
    public GameObject workerBotPrefab;

    [Header("Player Colors")]
    public Material[] playerColorList;

    [Header("Unit Color")]
    public Material[] unitColorList;

    [Header("Spawning Grounds")]
    public GameObject spawningGrounds;

    [Header("ResourceBarPanel")]
    public GameObject resourceBarPanel;

    public int CountPlayer() {
        // Counts every child transform, which after InitialPlayer includes each spawned player
        // object.
        return transform.childCount;
    }

    public void InitialPlayer(int numberOfPlayers = 4)
    {
        // Picks, in list order, the non-null creations, skipping null slots. Each slot x looks
        // only from index x on and rejects a creation already chosen for an earlier slot.
        PlayerCreation[] arrangedPlayerCreationList = new PlayerCreation[numberOfPlayers];

        // For a list of A, null, B, C and three slots: slot 0 takes A, slot 1 skips the null and
        // takes B, and slot 2 rejects B as already used and takes C. If no unused non-null
        // creation exists from a slot's index on, that slot stays null.
        for (int x = 0; x < arrangedPlayerCreationList.Length; x++)
        {
            for (int i = x; i < PlayerSceneConnector.playerCreationsList.Count; i++)
            {
                if (x != 0)
                {

                    if (PlayerSceneConnector.playerCreationsList[i] != null && arrangedPlayerCreationList[x] == null
                    && System.Array.IndexOf(arrangedPlayerCreationList, PlayerSceneConnector.playerCreationsList[i]) < 0)
                    {
                        arrangedPlayerCreationList[x] = PlayerSceneConnector.playerCreationsList[i];
                    }
                }
                else
                {
                    if (PlayerSceneConnector.playerCreationsList[i] != null && arrangedPlayerCreationList[x] == null)
                    {
                        arrangedPlayerCreationList[x] = PlayerSceneConnector.playerCreationsList[i];
                    }
                }
            }
        }

        for (int x = 0; x < arrangedPlayerCreationList.Length; x++)
        {
            playerList[x] = Instantiate(playerPrefab, this.transform.position, Quaternion.identity);
            playerList[x].transform.parent = this.transform;
            playerList[x].GetComponent<Player>().SetPlayerColor(playerColorList[arrangedPlayerCreationList[x].colorCode]);
            playerList[x].GetComponent<Player>().SetUnitColor(unitColorList[arrangedPlayerCreationList[x].colorCode]);
            playerList[x].name = arrangedPlayerCreationList[x].title;
            playerList[x].GetComponent<Player>().playerTitle = arrangedPlayerCreationList[x].title;
            // Ids are 1-based, while InitialWorkerUnit takes the 0-based slot and adds one for the
            // unit's player number, so the two agree.
            playerList[x].GetComponent<Player>().playerId = x + 1;
            // Starting money is 150 minus 50 per difficulty step: difficulty 0 gives 150, 1 gives
            // 100 and 2 gives 50.
            playerList[x].GetComponent<Player>().SetMoney(150 - (50 * MainMenu.gameDifficulty));
            playerList[x].GetComponent<Player>().SetBot(arrangedPlayerCreationList[x].isBot);
            playerList[x].GetComponent<Player>().color = arrangedPlayerCreationList[x].colorCode;

            // The player must be fully set up first, because the worker reads its bot flag, unit
            // material and color index.
            InitialWorkerUnit(x);
        }
        // Runs once after all workers exist, so Control receives them in a single array.
        AddUnitToList();
    }

    public void InitialPlayerBar(int numberOfPlayers = 4)
    {
        

        for (int x = 0; x < numberOfPlayers; x++)
        {
            Transform parentTransform = playerBarsControl.transform;

            // Bars sit 50 units left and step down 25 units each. Screen.height/432 is integer
            // division, so the extra gap is 2*2 = 4 at 1080 pixels and 2 at 720. A 30-unit bar at
            // 1080 gives y -34 for the first bar and -59 for the second.
            GameObject playerBar = Instantiate(playerBarPrefab, new Vector3(-50, 0 - (playerBarPrefab.GetComponent<RectTransform>().rect.height + 2f*(Screen.height/432)) - (x*25), 0), Quaternion.identity);
            // Passing false keeps the values above as local coordinates under the bars panel.
            playerBar.transform.SetParent(parentTransform, false);

            playerBar.GetComponent<UnityEngine.UI.Image>().material = playerList[x].GetComponent<Player>().GetPlayerColor();

            // Color index 2 gets black text instead of the prefab's text color.
            if(playerList[x].GetComponent<Player>().color == 2){
                playerBar.transform.GetChild(1).GetComponent<TMPro.TextMeshProUGUI>().color = Color.black;
                playerBar.transform.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().color = Color.black;
            }

            playerBar.transform.GetChild(1).GetComponent<TMPro.TextMeshProUGUI>().text = playerList[x].GetComponent<Player>().playerTitle;
            playerBar.transform.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text = playerList[x].GetComponent<Player>().GetMoney().ToString();
        }
    }

    public void InitialWorkerUnit(int playerId = 0)
    {
        // Initialize worker into the game

        Vector3 minPosition = spawningGrounds.GetComponent<Region>().SpecificGetCorner(Corner.BottomLeft);
        // Both branches spawn at a random x and z between the spawning region's corners, at height
        // 1, and keep that world position when parented under unitList.
        Vector3 maxPosition = spawningGrounds.GetComponent<Region>().SpecificGetCorner(Corner.TopRight);

        // Bot workers also receive the scene references their agent component uses; human workers
        // get an outline color instead.
        if(playerList[playerId].GetComponent<Player>().GetBot()){
            GameObject worker = Instantiate(workerBotPrefab, new Vector3(
            Random.Range(minPosition.x, maxPosition.x),
            1,
            Random.Range(minPosition.z, maxPosition.z)),
            Quaternion.identity
            );

            worker.transform.SetParent(unitList.transform, true);

            worker.GetComponent<Unit>().SetPlayerNo(playerId + 1);
            worker.GetComponent<Unit>().SetAction(1);
            worker.GetComponent<Unit>().SetOriginRegion(0);
            worker.GetComponent<Unit>().SetOriginPosition(worker.transform.position);
            worker.transform.GetChild(1).GetComponent<MeshRenderer>().material = playerList[playerId].GetComponent<Player>().GetUnitColor();
            
            worker.GetComponent<AgentUnit>().gameManager = this.gameManager;
            worker.GetComponent<AgentUnit>().control = this.controlClass;
            worker.GetComponent<AgentUnit>().jobRegions = this.jobRegions;
            worker.GetComponent<AgentUnit>().marketPriceClass = this.marketPriceClass;
            worker.GetComponent<AgentUnit>().playersClass = this;
            worker.GetComponent<AgentUnit>().unit = worker.GetComponent<Unit>();
        }else{
            GameObject worker = Instantiate(workerPrefab, new Vector3(
            Random.Range(minPosition.x, maxPosition.x), 
            1,
            Random.Range(minPosition.z, maxPosition.z)), 
            Quaternion.identity
            );

            worker.transform.SetParent(unitList.transform, true);

            worker.GetComponent<Unit>().SetPlayerNo(playerId + 1);
            worker.GetComponent<Unit>().SetAction(1);
            worker.GetComponent<Unit>().SetOriginRegion(0);
            worker.GetComponent<Unit>().SetOriginPosition(worker.transform.position);
            worker.transform.GetChild(1).GetComponent<MeshRenderer>().material = playerList[playerId].GetComponent<Player>().GetUnitColor();

            // Outline colors follow color index 0 to 5; any other index keeps the prefab's
            // outline.
            if(playerList[playerId].GetComponent<Player>().color == 0){
                worker.transform.GetChild(0).GetComponent<Outline>().OutlineColor = new Color(0.698f, 0.188f, 0.188f);
            }else if( playerList[playerId].GetComponent<Player>().color == 1){
                worker.transform.GetChild(0).GetComponent<Outline>().OutlineColor = new Color(0.18f, 0.36f, 0.698f);
            }else if( playerList[playerId].GetComponent<Player>().color == 2){
                worker.transform.GetChild(0).GetComponent<Outline>().OutlineColor = new Color(0.867f, 0.81f, 0.17f);
            }else if (playerList[playerId].GetComponent<Player>().color == 3)
            {
                worker.transform.GetChild(0).GetComponent<Outline>().OutlineColor = new Color(0.18f, 0.698f, 0.25f);
            }
            else if( playerList[playerId].GetComponent<Player>().color == 4){
                worker.transform.GetChild(0).GetComponent<Outline>().OutlineColor = new Color(0.867f, 0.517f, 0.176f);
            }else if( playerList[playerId].GetComponent<Player>().color == 5){
                worker.transform.GetChild(0).GetComponent<Outline>().OutlineColor = new Color(0.615f, 0.196f, 0.76f);
            }
        }
    }

    public void AddUnitToList()
    {
        // The array is rebuilt on every call, in the child order of unitList, so it holds every
        // unit currently under it.
        controlClass.unitList = new Unit[unitList.transform.childCount];

        for (int x = 0; x < unitList.transform.childCount; x++)
        {
            controlClass.unitList[x] = unitList.transform.GetChild(x).GetComponent<Unit>();
        }
    }
}
