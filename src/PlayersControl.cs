/*
 * Manages the menu's player setup panels. It keeps a static list of the PlayerCreation panels
 * under playerList, counts the live ones into MainMenu.numberPlayer, stacks them below the first
 * panel, and moves the add-player button beneath the stack. AddPlayer creates a panel and
 * refreshes the list. Update calls DeletePlayer on every frame. DeletePlayer destroys panels whose
 * deleteOrder flag is set and then refreshes, so the count and layout are recomputed each frame.
 * Start must run before the first Update, because Start creates the list that DeletePlayer walks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayersControl : MonoBehaviour
{
    [Header("Main Game")]
    [SerializeField] public static List<PlayerCreation> playerCreationsList = null; 
    /// <summary>
    /// Rebuilt on every UpdatePlayerList as a copy of the list with no null gaps, so slot 0 is
    /// always the layout anchor.
    /// </summary>
    PlayerCreation [] playerCreationsArr = null;
    public GameObject playerList = null;

    [Header("Add Player Button")]
    public GameObject addPlayerButton = null;
    /// <summary>
    /// Overwritten in Start with the button's scene position, which then serves as the two-player
    /// position.
    /// </summary>
    public Vector3 addPlayerButtonOriginPosition = new Vector3(0.0f, 0.0f, 0.0f);

    [Header("Prefabs")]
    public GameObject newPlayerPrefab;

    // Start is called before the first frame update
    void Start()
    {        
        MainMenu.numberPlayer = 0;
        addPlayerButtonOriginPosition = addPlayerButton.transform.position;
        // A new list replaces any list left in the static field, so earlier entries are not
        // carried over.
        playerCreationsList = new List<PlayerCreation>();

        UpdatePlayerList();
    }

    void Update()
    {
        // This also runs UpdatePlayerList every frame, so a set deleteOrder flag is picked up
        // within one frame.
        DeletePlayer();
    }
    
    public void UpdatePlayerList()
    {
        for (int i = 0; i < playerList.transform.childCount; i++)
        {
            // Registers each child panel once. A panel being deleted is skipped: Destroy takes
            // effect only at the end of the frame, so it is still a child here.
            if (!playerCreationsList.Contains(playerList.transform.GetChild(i).GetComponent<PlayerCreation>())
                && !playerList.transform.GetChild(i).GetComponent<PlayerCreation>().deleteOrder)
            {
                playerCreationsList.Add(playerList.transform.GetChild(i).GetComponent<PlayerCreation>());

                // When the first two child panels are registered, their child at index 3 is
                // deactivated; later panels keep it active.
                if (i == 0 || i == 1)
                {
                    playerList.transform.GetChild(i).GetChild(3).gameObject.SetActive(false);
                }
            }
        }

        // Only non-null entries are counted, and Unity's == treats a destroyed panel as null.
        MainMenu.numberPlayer = 0;
        for (int i = 0; i < playerCreationsList.Count; i++)
        {
            if (playerCreationsList[i] != null)
            {
                MainMenu.numberPlayer += 1;
            }
        }

        playerCreationsArr = new PlayerCreation[MainMenu.numberPlayer];

        for (int element = 0; element < playerCreationsArr.Length; element++)
        {
            // Fills each slot with the first non-null panel from index element on that is in no
            // earlier slot. For example, with list [A, B, C] and three slots, the array becomes
            // [A, B, C].
            for (int player = element; player < playerCreationsList.Count; player++)
            {
                // Slot 0 needs no duplicate check because the array is still empty. For example,
                // with list [A, null, C], slot 0 takes A, and slot 1 scans from index 1, skips the
                // null and takes C.
                if (element != 0)
                {
                    if (playerCreationsList[player] != null && playerCreationsArr[element] == null && System.Array.IndexOf(playerCreationsArr, playerCreationsList[player]) < 0)
                    {
                        playerCreationsArr[element] = playerCreationsList[player];
                    }
                } 
                else
                {
                    if (playerCreationsList[player] != null && playerCreationsArr[element] == null)
                    {
                        playerCreationsArr[element] = playerCreationsList[player];
                    }
                }
            }
        }

        for (int i = 0; i < playerCreationsArr.Length; i++)
        {
            // The first panel keeps its position, and every other panel is measured from its
            // rounded y.
            if (i == 0)
            {
                playerCreationsArr[i].transform.position = new Vector3(playerCreationsArr[i].transform.position.x,
                    playerCreationsArr[i].transform.position.y, playerCreationsArr[i].transform.position.z);
            } 
            else
            {
                // Each panel i sits i rect heights below the anchor, scaled by Screen.height /
                // 432, minus 3.5. With a height of 40 on a 1080 screen the scale is 2.5, so panel
                // 2 lands at round(y0) - 200 - 3.5.
                playerCreationsArr[i].transform.position = new Vector3(playerCreationsArr[i].transform.position.x,
                Mathf.Round(playerCreationsArr[0].transform.position.y) - i * playerCreationsArr[i].GetComponent<RectTransform>().rect.height * (Screen.height / 432.0f)-3.5f,
                playerCreationsArr[i].transform.position.z);
            }
        }

        // Runs after numberPlayer is final, because the button's position and visibility depend on
        // that count.
        UpdateAddPlayerButtonUI();
    }
    
    public void UpdateAddPlayerButtonUI()
    {
        // With two players the button returns to its origin, with three it drops one scaled
        // height, and with four it drops two. Any other count leaves its position unchanged.
        if (MainMenu.numberPlayer == 2)
        {
            addPlayerButton.transform.position = addPlayerButtonOriginPosition;    
        } else if (MainMenu.numberPlayer == 3)
        {
            addPlayerButton.transform.position = new Vector3(addPlayerButton.transform.position.x,
            Mathf.Round(addPlayerButtonOriginPosition.y) - addPlayerButton.GetComponent<RectTransform>().rect.height * (Screen.height / 432.0f),
                addPlayerButton.transform.position.z);
        } else if (MainMenu.numberPlayer == 4)
        {
            addPlayerButton.transform.position = new Vector3(addPlayerButton.transform.position.x,
            Mathf.Round(addPlayerButtonOriginPosition.y) - 2*addPlayerButton.GetComponent<RectTransform>().rect.height * (Screen.height / 432.0f),
                addPlayerButton.transform.position.z);
        }

        // At four players the button is hidden; at any other count it is shown.
        if (MainMenu.numberPlayer == 4)
        {
            addPlayerButton.SetActive(false);
        } else
        {
            addPlayerButton.SetActive(true);
        }
        
    }

    public void AddPlayer()
    {
        // The panel is spawned at the add button's current position and parented to this object.
        GameObject sPlayerCreationCopy = Instantiate(newPlayerPrefab, addPlayerButton.transform.position,
            Quaternion.identity, transform);
        // childCount already includes the new panel. With three children, the panel is named
        // "PlayerPanel3", its dropdown is set to 2, and its name field reads "Player 3".
        sPlayerCreationCopy.name = "PlayerPanel" + transform.childCount.ToString();
        sPlayerCreationCopy.transform.GetChild(0).GetComponent<TMPro.TMP_Dropdown>().value = transform.childCount - 1;
        sPlayerCreationCopy.transform.GetChild(1).GetComponent<TMPro.TMP_InputField>().text = "Player " + transform.childCount.ToString();
        sPlayerCreationCopy.transform.GetChild(2).GetComponent<Toggle>().isOn = true;
        // The click sound plays through the shared SoundManager's GameplayBgm source.
        SoundManager.sfxInstance.GameplayBgm.PlayOneShot(SoundManager.sfxInstance.buttonClickFx);
        UpdatePlayerList();
    }

    public void DeletePlayer()
    {
        // Each registered panel found among playerList's children with deleteOrder set is removed
        // from the list, and its GameObject is destroyed.
        for (int i = 0; i < playerCreationsList.Count; i++)
        {
            for (int j = 0; j < playerList.transform.childCount; j++)
            {
                if (playerCreationsList[i] == playerList.transform.GetChild(j).GetComponent<PlayerCreation>())
                {
                    if (playerList.transform.GetChild(j).GetComponent<PlayerCreation>().deleteOrder == true)
                    {
                        playerCreationsList.Remove(playerList.transform.GetChild(j).GetComponent<PlayerCreation>());
                        Destroy(playerList.transform.GetChild(j).gameObject);
                    }
                    
                }
                
            }
            
        }

        // The list is refreshed even when nothing was deleted.
        UpdatePlayerList();
    }
}
