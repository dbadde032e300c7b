/*
 * Turns mouse and keyboard input from the current human player into unit selection, actions and
 * moves, and pans the camera every frame whoever's turn it is. A click on the land mesh selects
 * one of the current player's units. Once that unit is in move mode (activated action 2), the next
 * click goes to MoveAction, which finds the clicked region, prices the trip with RouteCostCheck
 * and opens the confirmation panel. ConfirmMove then charges the player, relocates the unit and
 * shifts region headcounts, while UndoAction and CancelMove roll changes back. selectedUnit,
 * selectedRegion and confirmationing carry state between these steps.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Control : MonoBehaviour
{
    [Header("Import Camera")]
    public Camera mainCamera;
    [Header("Import Classes")]
    public GameManager gameManager;
    public Players players;
    public Regions jobRegions;
    public GameObject actionPanel, moveConfirmationPanel;

    [Header("Main Land")]
    public MeshCollider meshCollider;

    [Header("Units Control")]
    public Unit[] unitList;
    [Header("Control")]
    public bool allowsControl = true;
    public bool cameraControl = true;
    public float cameraSpeed = 0.5f;
    public bool confirmationing;
    [SerializeField]
    private Unit selectedUnit;
    [SerializeField]
    private int selectedRegion;

    [Header("Camera")]
    public Vector3 cameraPosition;

    private void Start() {
        // cameraPosition is the pan target that CameraControl adds to and writes back every frame,
        // so it starts from the camera's scene position; moving the camera from elsewhere would be
        // undone on the next frame.
        cameraPosition = mainCamera.transform.position;
        actionPanel.SetActive(false);
        moveConfirmationPanel.SetActive(false);
    }

    private void Update() {
        // Player numbers are 1-based, so the list index is one less; bot turns get no mouse or
        // keyboard handling, but the camera below still pans.
        if (allowsControl == true && players.playerList[gameManager.GetCurrentPlayerNo() - 1].GetComponent<Player>().GetBot() == false) {
            MouseControl();
            KeyboardControl();
        }
        if (cameraControl == true) {
            CameraControl();
        }
    }

    // Setter
    public void SetSelectedRegion(int region) {
        selectedRegion = region;
    }

    public void SetSelectedUnit(Unit unit) {
        selectedUnit = unit;
    }

    // Getter
    public Unit GetSelectedUnit() {
        return selectedUnit;
    }

    // Interface Actions
    public void SetMoveConfirmationPanel(bool i = false) {
        moveConfirmationPanel.SetActive(i);
    }

    public void SetConfirmationing(bool i = false) {
        confirmationing = i;
    }

    public void SetActivateAction(int action) {
        // Every action except 2 is spent at once; action 2 is the move mode that MouseControl
        // checks, and its cost is only taken by ConfirmMove once a destination is accepted.
        selectedUnit.ActivateAction(action);
        // Sub action if not moving
        if (selectedUnit.GetActivateAction(0) != 2) {
            selectedUnit.SubAction(1);
        }
    }

    private Vector3 GetWorldPos() {
        Ray _ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit _hit;
        // Only the land mesh is tested, up to 1000 units along the ray; a miss yields the world
        // origin.
        if (meshCollider.Raycast(_ray, out _hit, 1000.0f)) {
            return _hit.point;
        }
        return Vector3.zero;
    }

    // Mouse control
    private void MouseControl() {
        if (Input.GetMouseButtonDown(0)) {
            // Clicks that land on UI are ignored so pressing a panel button does not also select
            // or deselect a unit.
            if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject()) return;

            Vector3 _worldPos = GetWorldPos();

            // With nothing selected, the loop picks the first unit of the current player within 1
            // unit of the click point; units of other players are skipped even when they are
            // nearer.
            for (int i = 0; i < unitList.Length; i++) {
                // Select unit
                if (selectedUnit == null) {
                    if (Vector3.Distance(unitList[i].transform.position, _worldPos) <= 1.0f) {
                        if (unitList[i].GetPlayerNo() != gameManager.GetCurrentPlayerNo()) {
                            continue;
                        }
                        selectedUnit = unitList[i];
                        SoundManager.sfxInstance.GameplayBgm.PlayOneShot(SoundManager.sfxInstance.selectionFx);
                        break;
                    }
                    else {
                        selectedUnit = null;
                    }
                }
                else if (selectedUnit.GetActivateAction(0) != 2) {
                    // With a unit selected but not in move mode, the first unit not near the click
                    // clears the selection, so later iterations fall into the branch above and
                    // pick afresh; a click away from every own unit leaves nothing selected.
                    if (Vector3.Distance(unitList[i].transform.position, _worldPos) <= 1.0f) {
                        if (unitList[i].GetPlayerNo() != gameManager.GetCurrentPlayerNo()) {
                            continue;
                        }
                        selectedUnit = unitList[i];
                        break;
                    }
                    else {
                        selectedUnit = null;
                    }
                }
                // Move Action
                else if (selectedUnit.GetActivateAction(0) == 2) {
                    // In move mode the click is a destination handed to MoveAction, which may
                    // clear selectedUnit so that later iterations treat the click as a fresh
                    // selection.
                    MoveAction();
                }
            }
            // The panel is refreshed after every handled click so it reflects the new selection,
            // or hides when none remains.
            UpdateActionPanelUI();
        }
    }

    // Keyboard control
    public void KeyboardControl() {
        // Action 1
        if (Input.GetKeyDown(KeyCode.Alpha1)) {
            // doneAction decides what key 1 means: while false it starts an action, while true it
            // undoes the one already taken.
            if (!actionPanel.GetComponent<ActionPanel>().doneAction) {
                if (actionPanel.activeSelf) {
                    // Key 1 puts the unit into move mode (action 2), so no action is deducted yet;
                    // the next map click picks the destination.
                    SetActivateAction(2);
                    actionPanel.GetComponent<ActionPanel>().DoneAction(true);
                    gameManager.UpdateUnitActionAlertUI();
                    OnButtonClick();
                }
                else if (!actionPanel.activeSelf && moveConfirmationPanel.activeSelf) {
                    ConfirmMove();
                    SetConfirmationing(false);
                    OnButtonClick();
                }

            }
            // Undo the action
            else if (actionPanel.GetComponent<ActionPanel>().doneAction) {
                if (actionPanel.activeSelf == true) {
                    // Any action SetActivateAction subtracts here is overwritten, because
                    // UndoAction then restores the count from GetOriginAction and reverts a
                    // completed move.
                    SetActivateAction(0);
                    UndoAction();
                    actionPanel.GetComponent<ActionPanel>().DoneAction(false);
                    gameManager.UpdateUnitActionAlertUI();
                    gameManager.SwitchNextTurnOrUnitUI();
                    OnButtonClick();
                }
                else if (!actionPanel.activeSelf && moveConfirmationPanel.activeSelf) {
                    ConfirmMove();
                    SetConfirmationing(false);
                    OnButtonClick();
                }
            }
        }

        // Action 2
        if (Input.GetKeyDown(KeyCode.Alpha2)) {
            if (!actionPanel.GetComponent<ActionPanel>().doneAction) {
                if (actionPanel.activeSelf == true) {
                    // Key 2 activates action 1, which is spent immediately and marks the panel as
                    // done.
                    SetActivateAction(1);
                    actionPanel.GetComponent<ActionPanel>().DoneAction(true);
                    gameManager.UpdateUnitActionAlertUI();
                    gameManager.SwitchNextTurnOrUnitUI();
                    OnButtonClick();
                }
            }
            else if (!actionPanel.activeSelf && moveConfirmationPanel.activeSelf) {
                // This branch pairs with the doneAction check, so key 2 cancels a pending move
                // only while doneAction is true; cancelling clears the activation and the done
                // flag and restores the action count.
                SetMoveConfirmationPanel(false);
                SetActivateAction(0);

                actionPanel.GetComponent<ActionPanel>().DoneAction(false);
                CancelMove();
                SetConfirmationing(false);
                OnButtonClick();
            }
        }

        // Confirm
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.KeypadEnter)) {
            if (!actionPanel.activeSelf && moveConfirmationPanel.activeSelf) {
                ConfirmMove();
                SetConfirmationing(false);
                OnButtonClick();
            }
        }

        // Cancel
        if (Input.GetKeyDown(KeyCode.Escape)) {
            // Escape cancels a pending move the same way as key 2; with no confirmation open it
            // just drops the selection and hides the action panel.
            if (!actionPanel.activeSelf && moveConfirmationPanel.activeSelf) {
                SetMoveConfirmationPanel(false);
                SetActivateAction(0);
                actionPanel.GetComponent<ActionPanel>().DoneAction(false);
                CancelMove();
                SetConfirmationing(false);
                OnButtonClick();
            }
            else {
                selectedUnit = null;
                UpdateActionPanelUI();
            }
        }
    }

    // Camera Control
    public void CameraControl() {
        // Axis values are not scaled by frame time, so the pan distance is per frame and depends
        // on frame rate.
        float horizontal = Input.GetAxis("Horizontal");
        float vertical = Input.GetAxis("Vertical");

        // Run
        if(Input.GetButtonDown("Fire3"))
        {
            // Holding Fire3 switches to the 0.2 step and releasing it drops to 0.1; until the
            // first press the inspector value of cameraSpeed applies.
            cameraSpeed = 0.2f;
        }
        else if(Input.GetButtonUp("Fire3"))
        {
            cameraSpeed = 0.1f;
        }

        // Check the distance between camera and boundaries - x
        if(mainCamera.transform.position.x <= -24.5f)
        {
            // The camera is held within x -24.5 to 30.5 and z -40 to 15 by zeroing only input that
            // points further out: at x = -24.6 a left input of -1 becomes 0 while +1 still moves
            // it back, so it can pass a bound by at most one step.
            if(horizontal <= 0)
            {
                horizontal = 0;
            }
        }
        else if(mainCamera.transform.position.x >= 30.5f)
        {
            if(horizontal >= 0)
            {
                horizontal = 0;
            }
        }

        // Check the distance between camera and boundaries - z
        if(mainCamera.transform.position.z <= -40.0f)
        {
            if(vertical <= 0)
            {
                vertical = 0;
            }
        }
        else if(mainCamera.transform.position.z >= 15.0f)
        {
            if(vertical >= 0)
            {
                vertical = 0;
            }
        }

        // Move the camera
        cameraPosition.x += cameraSpeed * horizontal;
        // Only x and z change; the height stays as captured in Start.
        cameraPosition.z += cameraSpeed * vertical;
        mainCamera.transform.position = cameraPosition;
    }

    // Unit's Action
    private void MoveAction() {
        Vector3 _worldPos = GetWorldPos();

        // Select a region for move action, except without any actions
        if (selectedUnit.GetAction() >= 1) {
            // Index 0 is skipped, so the starting region can never be a destination; each region
            // is a rectangle in x and z given by its bottom-left and top-right corners.
            for (int i = 1; i < jobRegions.locationRegion.Length; i++) {
                // Check a location of a region
                Vector3 _locationCornerBottomLeft = jobRegions.GetCorner(jobRegions.locationRegion[i], Corner.BottomLeft);
                Vector3 _locationCornerTopRight = jobRegions.GetCorner(jobRegions.locationRegion[i], Corner.TopRight);
                if (_worldPos.x >= _locationCornerBottomLeft.x && _worldPos.x <= _locationCornerTopRight.x && _worldPos.z >= _locationCornerBottomLeft.z && _worldPos.z <= _locationCornerTopRight.z) {
                    selectedRegion = i;
                    // Not the same region
                    if (selectedUnit.currentRegion != selectedRegion) {
                        SoundManager.sfxInstance.GameplayBgm.PlayOneShot(SoundManager.sfxInstance.newTurnFx);

                        // Check the route cost
                        int _routeCost = RouteCostCheck(selectedUnit.currentRegion, selectedRegion);
                        // A zero cost is shown as "-" instead of 0, which covers free routes such
                        // as leaving region 0 in round 1.
                        if (_routeCost == 0) {
                            moveConfirmationPanel.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = "-";
                        }
                        else {
                            moveConfirmationPanel.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = _routeCost.ToString();
                        }
                        
                        // Confirmation can start
                        confirmationing = true;
                        moveConfirmationPanel.SetActive(true);

                    }
                // The first region containing the point ends the search, and clicking the unit's
                // own region returns without opening the confirmation panel.
                return;
                }
            }
        }
        // A click outside every region, or a unit with no actions left, ends the move attempt by
        // clearing the selection, unless a move is waiting on confirmation.
        if (!confirmationing) {
            selectedUnit = null;
        }
    }

    /// <summary>
    /// The cost is recomputed from the unit's current region and selectedRegion, so both must still
    /// hold the values MoveAction saw when the panel opened.
    /// </summary>
    public void ConfirmMove() {

        // Get current player's data
        GameObject _currentPlayer = players.playerList[gameManager.GetCurrentPlayerNo() - 1];

        // Check the route cost
        int _routeCost = RouteCostCheck(selectedUnit.currentRegion, selectedRegion);

        // Enough of player's money
        if (_currentPlayer.GetComponent<Player>().GetMoney() >= _routeCost) {
            // Move the unit to the new region
            Vector3 _locationCornerBottomLeft = jobRegions.GetCorner(jobRegions.locationRegion[selectedRegion], Corner.BottomLeft);
            // The unit lands at a random point inside the target rectangle, keeping its own
            // height, with its rotation reset.
            Vector3 _locationCornerTopRight = jobRegions.GetCorner(jobRegions.locationRegion[selectedRegion], Corner.TopRight);
            selectedUnit.transform.position = new Vector3(Random.Range(_locationCornerBottomLeft.x, _locationCornerTopRight.x), selectedUnit.transform.position.y, Random.Range(_locationCornerBottomLeft.z, _locationCornerTopRight.z));
            selectedUnit.transform.rotation = Quaternion.identity;

            // Headcounts move from the unit's origin region, not necessarily the region it stood
            // in before this move, so the origin value decides which count drops.
            selectedUnit.currentRegion = selectedRegion;

            // Add amount of people on new region
            jobRegions.locationRegion[selectedRegion].GetComponent<Region>().AddAmountOfPeople(1);
            // Sub amount of people from original region
            jobRegions.locationRegion[selectedUnit.GetOriginRegion()].GetComponent<Region>().SubAmountOfPeople(1);

            // Deduct money from player and save travel cost
            _currentPlayer.GetComponent<Player>().SubMoney(_routeCost);
            // The stored travel cost is what UndoAction later refunds.
            selectedUnit.SetTravelCost(_routeCost);

            // Sub action
            selectedUnit.SubAction(1);

            // Reset
            selectedRegion = 0;
            // After a successful move, the region, cost text, panel and selection are reset so the
            // next click starts a new selection.
            moveConfirmationPanel.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = 0.ToString();
            moveConfirmationPanel.SetActive(false);
            selectedUnit = null;

            SoundManager.sfxInstance.GameplayBgm.PlayOneShot(SoundManager.sfxInstance.completeMovementFx);

            gameManager.UpdatePlayerBarDataUI();
            gameManager.UpdateUnitActionAlertUI();
            gameManager.SwitchNextTurnOrUnitUI();
        }
        else {
            // When the player cannot pay, only the panel closes; the unit stays put, no action is
            // spent and the selection is kept.
            moveConfirmationPanel.SetActive(false);

            gameManager.UpdateUnitActionAlertUI();
            gameManager.SwitchNextTurnOrUnitUI();
        }
    }

    /// <summary>
    /// The action count is always restored; the rest runs only when the unit stands away from its
    /// origin position, which is how a completed move is detected.
    /// </summary>
    public void UndoAction() {
        // Reset Action
        selectedUnit.SetAction(selectedUnit.GetOriginAction());
        // If unit moved to another region
        if (selectedUnit.transform.position != selectedUnit.GetOriginPosition()) {
            // Sub amount of people from new region
            jobRegions.locationRegion[selectedUnit.currentRegion].GetComponent<Region>().SubAmountOfPeople(1);
            // Add amount of people on old region
            jobRegions.locationRegion[selectedUnit.GetOriginRegion()].GetComponent<Region>().AddAmountOfPeople(1);

            // Refund money to player
            players.playerList[gameManager.GetCurrentPlayerNo() - 1].GetComponent<Player>().AddMoney(selectedUnit.GetTravelCost());

            // Reset things
            selectedUnit.SetTravelCost(0);
            // Activation 0 takes the unit out of move mode before it is put back in its origin
            // region and position.
            selectedUnit.ActivateAction(0);
            selectedUnit.currentRegion = selectedUnit.GetOriginRegion();
            selectedUnit.transform.position = selectedUnit.GetOriginPosition();

            gameManager.UpdatePlayerBarDataUI();
            gameManager.UpdateUnitActionAlertUI();
            gameManager.SwitchNextTurnOrUnitUI();
        }
    }

    public void CancelMove() {
        // Reset Action
        selectedUnit.SetAction(selectedUnit.GetOriginAction());
    }

    /// <summary>
    /// Regions 1 to 4 pair up as short (1-2, 3-4), long (1-3, 2-4) or diagonal (1-4, 2-3) routes;
    /// region 5 links by a special short route to 1 or 4 and a special diagonal to 2 or 3.
    /// </summary>
    public int RouteCostCheck(int _currentRegion = 0, int _selectedRegion = 0) {
        // Same region
        if (_currentRegion == _selectedRegion) {
            // Same region costs nothing and is handled first, so the checks below only see
            // distinct regions.
            return 0;
        }

        // Short route cost
        if ((_currentRegion == 1 || _currentRegion == 2) && (_selectedRegion == 1 || _selectedRegion == 2)
        || ((_currentRegion == 3 || _currentRegion == 4) && (_selectedRegion == 3 || _selectedRegion == 4)) && (_selectedRegion != _currentRegion)) {
            // Each base cost is scaled by difficulty × 0.5 + 0.5 and truncated: difficulty 1 keeps
            // it, difficulty 3 doubles it, and a base of 15 at difficulty 2 gives 22.5, returned
            // as 22.
            return (int)(jobRegions.shortRoute * (gameManager.GetGameDifficulty() * 0.5f + 0.5f));
        }
        // Long route cost
        else if ((_currentRegion == 1 || _currentRegion == 3) && (_selectedRegion == 1 || _selectedRegion == 3)
        || ((_currentRegion == 2 || _currentRegion == 4) && (_selectedRegion == 2 || _selectedRegion == 4)) && (_selectedRegion != _currentRegion)) {
            return (int)(jobRegions.longRoute * (gameManager.GetGameDifficulty() * 0.5f + 0.5f));
        }
        // Diagonal route cost
        else if ((_currentRegion == 1 || _currentRegion == 4) && (_selectedRegion == 1 || _selectedRegion == 4)
        || ((_currentRegion == 2 || _currentRegion == 3) && (_selectedRegion == 2 || _selectedRegion == 3)) && (_selectedRegion != _currentRegion)) {
            return (int)(jobRegions.diagonalRoute * (gameManager.GetGameDifficulty() * 0.5f + 0.5f));
        }
        // Special short route cost
        else if ((_currentRegion == 5 || _currentRegion == 1) && (_selectedRegion == 5 || _selectedRegion == 1)
        || ((_currentRegion == 5 || _currentRegion == 4) && (_selectedRegion == 5 || _selectedRegion == 4)) && (_selectedRegion != _currentRegion)) {
            return (int)(jobRegions.specialShortRoute * (gameManager.GetGameDifficulty() * 0.5f + 0.5f));
        }
        // Special diagonal route cost
        else if ((_currentRegion == 5 || _currentRegion == 2) && (_selectedRegion == 5 || _selectedRegion == 2)
        || ((_currentRegion == 5 || _currentRegion == 3) && (_selectedRegion == 5 || _selectedRegion == 3)) && (_selectedRegion != _currentRegion)) {
            return (int)(jobRegions.specialDiagonalRoute * (gameManager.GetGameDifficulty() * 0.5f + 0.5f));
        }
        // Starter short route cost
        else if ((_currentRegion == 0 && _selectedRegion != 5 && gameManager.GetRound() != 1)) {
            // From region 0 a move costs the starter short rate, or the starter special rate into
            // region 5, except in round 1 when it is free; any pair not listed, such as moving
            // into region 0, also costs 0.
            return (int)(jobRegions.starterShortRoute * (gameManager.GetGameDifficulty() * 0.5f + 0.5f));
        }
        // Starter special route cost
        else if ((_currentRegion == 0 && _selectedRegion == 5 && gameManager.GetRound() != 1)) {
            return (int)(jobRegions.starterSpecialRoute * (gameManager.GetGameDifficulty() * 0.5f + 0.5f));
        }

        // No route cost
        return 0;
    }

    // UI
    public void UpdateActionPanelUI() {
        // While a move awaits confirmation the action panel stays hidden whatever unit is
        // selected.
        if (selectedUnit != null) {
            // Keep confirmation panel visible, no matter what unit is selected while confirming
            if (confirmationing == true) {
                actionPanel.SetActive(false);
            }
            else {
                // doneAction is set when the unit has no actions left, which turns key 1 into undo
                // for it.
                if (selectedUnit.GetAction() >= 1) {
                    actionPanel.GetComponent<ActionPanel>().DoneAction(false);
                }
                else {
                    actionPanel.GetComponent<ActionPanel>().DoneAction(true);
                }
                actionPanel.SetActive(true);
            }
        }
        else {
            actionPanel.SetActive(false);
        }
    }

    public void OnButtonClick()
    {
        // PlayOneShot lets the click clip overlap whatever that audio source is already playing.
        SoundManager.sfxInstance.GameplayBgm.PlayOneShot(SoundManager.sfxInstance.buttonClickFx);
    }
}
