/*
 * Runs the turn loop of a multiplayer wage game. Start reads the menu settings, sets up players
 * and units, and opens with a round announcement. Each NextTurn call settles the finishing
 * player's wages, moves region wages up or down, advances turn, player and round, updates the
 * sheriff stage and refreshes every panel. Announcements run as coroutines that set fade flags,
 * and Update turns those flags into alpha changes each frame. The turn announcement coroutine is
 * what re-enables control and the turn buttons after NextTurn disables them. Under ML training,
 * passing the round limit resets the world instead of ending the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{

	[Header("Game Management")]
	[SerializeField]
	private int turn = 1;
	[SerializeField]
	private int currentPlayerNo = 1;
	[SerializeField]
	private int numberPlayer = 4;
	[SerializeField]
	private int gameSpeed = 1;
	[SerializeField]
	private int gameDifficulty = 1;

	[Header("Import Classes")]
	[SerializeField]
	private Players playersClass;

	[SerializeField]
	private MarketPrice marketPriceClass;

	[SerializeField]
	private Control controlClass;

	[SerializeField]
	private Sheriff sheriffClass;

	[SerializeField]
	private GameObject resourceBar;

	[SerializeField]
	private AgentUnit[] agentList;

	[SerializeField]
	private GameOver gameOverClass;
	[SerializeField]
	private int maxTurn;

	[SerializeField]
	private int round;
	/// <summary>
	/// Counts rounds without anyone in the last job region; NextTurn uses it together with
	/// gameSpeed to decide in which of those rounds the sheriff stage drops.
	/// </summary>
	private int turnToReduceSheriffStage;

	[Header("UI")]
	[SerializeField]
	private GameObject nextTurnButton;
	[SerializeField]
	private GameObject nextUnitButton;
	[SerializeField]
	private GameObject roundPanel;
	[SerializeField]
	private GameObject mapOverlayPrice;
	[SerializeField]
	private GameObject sheriffStageOverlay;
	[SerializeField]
	private GameObject actionPanel;

	[Header("Annoucement")]
	[SerializeField]
	private GameObject roundAnnoucementMessage;
	[SerializeField]
	private CanvasGroup roundAnnoucementMessageCanvas;
	[SerializeField]
	private GameObject turnAnnoucementMessage;
	[SerializeField]
	private CanvasGroup turnAnnoucementMessageCanvas;
	[SerializeField]
	private GameObject sheriffStageAnnoucementOverlay;
	[SerializeField]
	private CanvasGroup sheriffStageAnnoucementCanvas;
	/// <summary>
	/// The turn, round and sheriff-stage flag pairs are set by announcement coroutines and cleared
	/// by their Fade methods once the canvas alpha reaches 1 or 0.
	/// </summary>
	private bool turnFadeIn;
	private bool turnFadeOut;
	private bool roundFadeIn;
	private bool roundFadeOut;
	private bool sheriffStageAnnoucementFadeIn;
	private bool sheriffStageAnnoucementFadeOut;
	private bool sheriffStarFadeIn;
	private bool sheriffStarFadeOut;

	/// <summary>
	/// originSheriffStage holds the stage last announced, and currentSheriffStage the stage
	/// snapshotted when a human player's turn begins; RoundDisplayAndDisappear shows the sheriff
	/// alert when they differ and then copies current into origin.
	/// </summary>
	public int originSheriffStage;
	public int currentSheriffStage;

	/// <summary>
	/// Set by SwitchNextTurnOrUnitUI to choose between the Next Unit and Next Turn buttons.
	/// </summary>
	private bool actionLeft;

	/// <summary>
	/// Puts the board back to its opening state so ML training can play another episode: money
	/// becomes 100 each, every unit returns to its start position in region 0 with one action,
	/// region head counts drop to 0 and the sheriff stage drops to 0.
	/// </summary>
	private void resetWorld()
	{
		// A human player's unit has no agent, so its slot is null.
		for (int i = 0; i < agentList.Length; i++)
		{
			if (agentList[i] != null)
			{
				agentList[i].EndEpisodeUnit();
			}
		}
		// Wage slots 1..5 are restored to their original values.
		for (int i = 1; i <= 5; i++)
		{
			marketPriceClass.SetJobWages(i, marketPriceClass.GetJobWagesOG(i));
		}
		for (int i = 0; i < numberPlayer; i++)
		{
			playersClass.playerList[i].GetComponent<Player>().SetMoney(100);
		}
		for (int i = 0; i < controlClass.unitList.Length; i++){
			Unit unit = controlClass.unitList[i];
			unit.transform.position = unit.startPosition;
			unit.SetAction(1);
			unit.ActivateAction(0);
			unit.SetCurrentRegion(0);
			unit.SetOriginPosition(unit.startPosition);
			unit.SetOriginRegion(0);
		}
		for (int i = 0;i<controlClass.jobRegions.locationRegion.Length;i++){
			controlClass.jobRegions.locationRegion[i].GetComponent<Region>().SetAmountOfPeople(0);
		}
		sheriffClass.SetSheriffStage(0);
	}
	public int GetMaxTurn()
	{
		return maxTurn;
	}
	public int GetTurn(){
		return turn;
	}
	/// <summary>
	/// Awake runs before any Start, so the player array exists, sized from the inspector value of
	/// numberPlayer, before Start replaces numberPlayer with the menu choice.
	/// </summary>
	void Awake()
	{
		playersClass.playerList = new GameObject[numberPlayer];
	}

	/// <summary>
	/// Input stays locked from here until the first turn announcement finishes and
	/// TurnDisplayAndDisappear unlocks it.
	/// </summary>
	void Start()
	{
		originSheriffStage = 0;

		nextTurnButton.GetComponent<Button>().interactable = false;
		nextUnitButton.GetComponent<Button>().interactable = false;
		actionPanel.SetActive(false);
		controlClass.allowsControl = false;
		numberPlayer = MainMenu.numberPlayer;
		gameDifficulty = MainMenu.gameDifficulty;
		// turn starts at 1, so the first round is round 1.
		round = turn; // in case change round

		
		// Speed 3 is the custom setting: the round limit comes from the menu, and gameSpeed keeps
		// its inspector value.
		if (MainMenu.gameSpeed == 3)
		{
			maxTurn = MainMenu.customMaxTurn;
		 	Debug.Log(MainMenu.customMaxTurn);
	 	}
		else 
		{
			gameSpeed = MainMenu.gameSpeed;
			// The round limit grows by 5 per speed step: speed 0 gives 10, speed 1 gives 15 and
			// speed 2 gives 20.
			maxTurn = gameSpeed * 5 + 10;
		}
		turnAnnoucementMessage.SetActive(false);
		roundAnnoucementMessage.SetActive(false);
		
		
		sheriffStageAnnoucementOverlay.SetActive(false);
		turnAnnoucementMessageCanvas.alpha = 0;
		roundAnnoucementMessageCanvas.alpha = 0;
		sheriffStageAnnoucementCanvas.alpha = 0;
		nextUnitButton.SetActive(false);

		playersClass.InitialPlayer(numberPlayer);
		playersClass.InitialPlayerBar(numberPlayer);

		// One slot per unit, in unitList order; units without an AgentUnit component get null,
		// which resetWorld skips.
		agentList = new AgentUnit[controlClass.unitList.Length];
		for (int i = 0; i < controlClass.unitList.Length; i++)
		{
			agentList[i] = controlClass.unitList[i].GetComponent<AgentUnit>();
		}

		// Speed 1 gives a maximum sheriff stage of 3; reaching the maximum triggers sheriffPenalty
		// in NextTurn.
		sheriffClass.SetSheriffMaxStage(gameSpeed + 2);

		// For a human first player, the round announcement chains into the sheriff alert and then
		// the turn announcement, which unlocks control.
		ShowRoundAnnoucementUI();
		UpdateRoundUI();
		UpdateResourceBarUI();
		UpdatePlayerBarTurnUI();
		UpdateMapPriceOverlayUI();
		InitialSheriffStageUI();
		InitialSheriffStageAnnoucementUI();
		UpdateUnitOutlineUI();
		UpdateUnitActionAlertUI();
		SwitchNextTurnOrUnitUI();
		turnToReduceSheriffStage = 0;
	}

	/// <summary>
	/// Fades advance every frame while their flags are set, independent of the coroutines'
	/// real-time waits.
	/// </summary>
	void Update()
	{
		FadeTurnAnnoucementUI();
		FadeRoundAnnoucementUI();
		FadeSheriffStageAnnoucementUI();
	}

	public int GetCurrentPlayerNo()
	{
		return currentPlayerNo;
	}

	public int GetRound()
	{
		return round;
	}

	public void SetRound(int i = 0)
	{
		round = i;
	}
	public void AddRound(int i = 1)
	{
		round += i;
	}

	public void SetGameDifficulty(int i = 1)
	{
		gameDifficulty = i;
	}
	public int GetGameDifficulty()
	{
		return gameDifficulty;
	}

	public bool GetCheckML()
    {
		return MainMenu.MlTraining;
    }

	/// <summary>
	/// Ends the current player's turn and starts the next; buttons and control stay disabled until
	/// the next human turn announcement completes.
	/// </summary>
	public void NextTurn()
	{

		// Runs before wages are settled, so each unit's origin position, region and action count
		// start from where it now stands.
		ResetUnit();
		nextTurnButton.GetComponent<Button>().interactable = false;
		nextUnitButton.GetComponent<Button>().interactable = false;
		actionPanel.SetActive(false);
		controlClass.allowsControl = false;

		// Distinct regions holding the current player's units. Duplicates are skipped because
		// PaidOut already pays once per unit, so adding a region twice would pay every unit there
		// twice.
		List<int> unitCurrentRegionList = new List<int>();
		for (int i = 0; i < controlClass.unitList.Length; i++){
			Unit unit = controlClass.unitList[i];
			if (unit.GetPlayerNo() == currentPlayerNo && !unitCurrentRegionList.Contains(unit.GetCurrentRegion())){
				unitCurrentRegionList.Add(unit.GetCurrentRegion());
			}
		}

		// Region 0 is skipped; it is where a reset places every unit.
		for (int i = 1; i < controlClass.jobRegions.locationRegion.Length; i++)
		{//Wages paid out (per unit or Dictator's)
			GameObject jobRegion = controlClass.jobRegions.locationRegion[i];
			int amountOfPeople = jobRegion.GetComponent<Region>().GetAmountOfPeople();
			int upPrice = jobRegion.GetComponent<Region>().GetUpPrice();
			int lowPrice = jobRegion.GetComponent<Region>().GetLowPrice();
			
			// An occupied region visited by the current player pays out and then drops. An
			// occupied region where only others stand drops by 1, except region 5, which stays. An
			// empty region rises.
			if (amountOfPeople >= 1)
			{
				if (unitCurrentRegionList.Contains(i))
				{
					PaidOut(i);
					// The wage is paid before this drop, so the player receives the old wage. The
					// factor is difficulty*0.5+0.5: difficulty 2 with lowPrice 3 gives (int)4.5 =
					// 4 per person, so 2 people lower the wage by 8.
					marketPriceClass.SetJobWages(i, marketPriceClass.GetJobWages(i) - amountOfPeople * (int)(lowPrice * (gameDifficulty * 0.5f + 0.5f)));
				}
				else if (i != 5 && controlClass.jobRegions.locationRegion[i].GetComponent<Region>().GetAmountOfPeople() >= 1)
				{
					marketPriceClass.SetJobWages(i, marketPriceClass.GetJobWages(i) - 1);
				}
				else if (i != 5)
				{
					marketPriceClass.SetJobWages(i, marketPriceClass.GetJobWages(i) + 1);
				}
				// Wages are clamped so they never go below zero after the drop or the loss of 1.
				if (marketPriceClass.GetJobWages(i) <= 0)
				{
					marketPriceClass.SetJobWages(i, 0);
				}
			}
			else
			{
				// The factor is 1.5 - difficulty*0.5: difficulty 1 adds the full upPrice,
				// difficulty 2 with upPrice 3 adds (int)1.5 = 1, and difficulty 3 adds nothing.
				marketPriceClass.SetJobWages(i, marketPriceClass.GetJobWages(i) + (int)(upPrice  * (1.5f - gameDifficulty * 0.5f)));
			}
		}

		turn++;
		// Players cycle 1..numberPlayer: with 4 players, turn 4 gives 0, which is mapped to player
		// 4, and turn 5 gives player 1.
		currentPlayerNo = turn % numberPlayer;
		if (currentPlayerNo == 0)
		{
			currentPlayerNo = numberPlayer;
		}
		

		// A remainder of 1 means player 1 is up again, which starts a new round.
		if (turn % numberPlayer == 1)
		{
			round++;

			// Any unit in the last region raises the stage this round; otherwise the counter
			// decides whether it falls.
			if (controlClass.jobRegions.locationRegion[controlClass.jobRegions.locationRegion.Length - 1].GetComponent<Region>().GetAmountOfPeople() >= 1)
			{
				sheriffClass.AddSheriffStage();
			}
			else if (turnToReduceSheriffStage >= 1)
			{
				// Traced with speed 1 from counter 0: the first empty round only raises the
				// counter to 1, the next drops the stage and sets the counter to 2, and the next
				// drops the stage and resets the counter to 0. So two of every three empty rounds
				// lower the stage; speed 0 alternates, and speed 2 drops in three of four.
				sheriffClass.SubSheriffStage();

				if (gameSpeed == 0)
				{
					turnToReduceSheriffStage = 0;
				}
				else if (gameSpeed == 1 && turnToReduceSheriffStage > 1)
				{
					turnToReduceSheriffStage = 0;
				}
				else if (gameSpeed == 2 && turnToReduceSheriffStage > 2)
				{
					turnToReduceSheriffStage = 0;
				}
				else
				{
					turnToReduceSheriffStage++;
				}
				
				// Keeps the stage from going below 0.
				if (sheriffClass.GetSheriffStage() <= 0)
				{
					sheriffClass.SetSheriffStage(0);
				}
			}
			else
			{
				turnToReduceSheriffStage++;
			}
			
			// The penalty applies at the start of the round in which the maximum is reached; the
			// stage itself goes back to 0 later, in RoundDisplayAndDisappear.
			if (sheriffClass.GetSheriffStage() == sheriffClass.GetSheriffMaxStage())
			{
				sheriffPenalty();
			}
			
			// Announcements and the sheriff snapshot only run when the new current player is
			// human.
			if (!playersClass.playerList[currentPlayerNo - 1].GetComponent<Player>().GetBot())
			{
				currentSheriffStage = sheriffClass.GetSheriffStage();
				ShowRoundAnnoucementUI();
			}
		}
		else
		{
			if (!playersClass.playerList[currentPlayerNo - 1].GetComponent<Player>().GetBot())
			{
				currentSheriffStage = sheriffClass.GetSheriffStage();
				ShowTurnAnnoucementUI();
			}
		}

		// round, not turn, is what gets checked against maxTurn.
		if (round > maxTurn && MainMenu.MlTraining)
		{
			Debug.Log("RESET____");
			resetWorld();
			round = 1;
		}

		else if (round > maxTurn && !MainMenu.MlTraining)
		{
			// Outside training, passing the round limit ends the game; the refreshes below still
			// run.
			gameOverClass.EndGameOver();
		}
		

		UpdateResourceBarUI();
		UpdatePlayerBarTurnUI();
		UpdateRoundUI();
		UpdateMapPriceOverlayUI();
		UpdateSheriffStageUI();
		UpdateUnitActionAlertUI();
		SwitchNextTurnOrUnitUI();
	}

	/// <summary>
	/// Selects the first unit in unitList that belongs to the current player, only if that player
	/// is human, and plays a selection sound.
	/// </summary>
	public void StartTurnUnit(){
		for (int i = 0; i < controlClass.unitList.Length; i++){
			if (controlClass.unitList[i].GetPlayerNo() == currentPlayerNo && !playersClass.playerList[controlClass.unitList[i].GetPlayerNo()-1].GetComponent<Player>().GetBot()){
				SoundManager.sfxInstance.GameplayBgm.PlayOneShot(SoundManager.sfxInstance.selectionFx);
				controlClass.SetSelectedUnit(controlClass.unitList[i]);
				controlClass.UpdateActionPanelUI();
				UpdateUnitOutlineUI();
				break;
			}
		}
	}
	/// <summary>
	/// Only human players' units are touched: the current player's outlines become fully opaque and
	/// the others transparent, while bot outlines keep their alpha. Child 0 of each unit carries
	/// the Outline.
	/// </summary>
	public void UpdateUnitOutlineUI()
	{
		for (int i = 0; i < controlClass.unitList.Length; i++)
		{
			if (controlClass.unitList[i].GetPlayerNo() != currentPlayerNo && !playersClass.playerList[controlClass.unitList[i].GetPlayerNo() - 1].GetComponent<Player>().GetBot())
			{
				controlClass.unitList[i].transform.GetChild(0).GetComponent<Outline>().outlineColor.a = 0;
				controlClass.unitList[i].transform.GetChild(0).GetComponent<Outline>().UpdateMaterialProperties();
			}
			else if (controlClass.unitList[i].GetPlayerNo() == currentPlayerNo && !playersClass.playerList[controlClass.unitList[i].GetPlayerNo() - 1].GetComponent<Player>().GetBot())
			{
				controlClass.unitList[i].transform.GetChild(0).GetComponent<Outline>().outlineColor.a = 1;
				controlClass.unitList[i].transform.GetChild(0).GetComponent<Outline>().UpdateMaterialProperties();
			}
		}
	}
	/// <summary>
	/// The current player gets region i's wage once for every unit they own in region i.
	/// </summary>
	public void PaidOut(int i = 0){
		for (int z = 0; z < controlClass.unitList.Length; z++){
			if (controlClass.unitList[z].GetPlayerNo() == currentPlayerNo && controlClass.unitList[z].GetCurrentRegion() == i){
				// The wage is read at call time, once per matching unit: two units in a region
				// earning 5 give 10.
				playersClass.playerList[currentPlayerNo - 1].GetComponent<Player>().AddMoney(marketPriceClass.GetJobWages(i));
			}
		}
	}
	
	/// <summary>
	/// Each unit in region 5 costs its owner 100, so a player with two units there loses 200.
	/// </summary>
	public void sheriffPenalty(int i = 0)
	{
		for (int z = 0; z < controlClass.unitList.Length; z++)
		{
			Unit unit = controlClass.unitList[z];
			if (unit.GetCurrentRegion() == 5){
				playersClass.playerList[unit.GetPlayerNo()-1].GetComponent<Player>().SubMoney(100);
			}
		}
	}

	/// <summary>
	/// Clears the selection and commits every unit's current position and region as its origin,
	/// restores its action count from GetOriginAction and clears action 0's activation.
	/// </summary>
	public void ResetUnit(){

		controlClass.SetSelectedUnit(null);
		controlClass.UpdateActionPanelUI();
		for (int i = 0; i < controlClass.unitList.Length; i++){
			Unit unit = controlClass.unitList[i];
			unit.SetOriginPosition(unit.transform.position);
			unit.SetAction(unit.GetOriginAction());
			unit.ActivateAction(0);
			unit.SetOriginRegion(unit.currentRegion);
		}
	}

	public int GetNumberPlayer()
	{
		return numberPlayer;
	}

	/// <summary>
	/// Child i of the resource bar shows the wage of region i+1.
	/// </summary>
	public void UpdateResourceBarUI()
	{
		for (int i = 0; i < resourceBar.transform.childCount; i++)
		{
			resourceBar.transform.GetChild(i).GetChild(0).GetComponent<TextMeshProUGUI>().text = (marketPriceClass.GetJobWages(i + 1)).ToString() + "$";
		}
	}

	/// <summary>
	/// Bar positions move relatively: the current player's bar slides right and the previous
	/// player's bar slides back, so each call must match exactly one turn change.
	/// </summary>
	public void UpdatePlayerBarTurnUI()
	{
		for (int i = 0; i < playersClass.playerBarsControl.transform.childCount; i++)
		{
			Transform button = playersClass.playerBarsControl.transform.GetChild(i);
			if (i + 1 == currentPlayerNo)
			{
				// Screen.width/737 is integer division: a 1474-pixel screen gives 2, so the shift
				// is 50, and below 737 pixels the shift is 0.
				button.position = new Vector3(button.position.x + 25 * (Screen.width/737), button.position.y, button.position.z);
			}
			else if (i + 2 <= numberPlayer)
			{
				// Bar i belongs to player i+1, so i+2 matching the current player means bar i is
				// the previous player's.
				if (i+2 == currentPlayerNo)
				{
					button.position = new Vector3(button.position.x - 25 * (Screen.width / 737), button.position.y, button.position.z);
				}
				else
				{
					button.position = new Vector3(button.position.x, button.position.y, button.position.z);
				}
			}
			else if (currentPlayerNo == 1 && i+2 > numberPlayer && turn != 1){
				button.position = new Vector3(button.position.x - 25 * (Screen.width / 737), button.position.y, button.position.z);
			}
			else
			{
				button.position = new Vector3(button.position.x, button.position.y, button.position.z);
			}
		}
		UpdatePlayerBarDataUI();
	}
	
	/// <summary>
	/// Bar i shows player i's title in child 1 and money in child 0, so the bar count must not
	/// exceed the length of the player list.
	/// </summary>
	public void UpdatePlayerBarDataUI()
	{
		for (int i = 0; i < playersClass.playerBarsControl.transform.childCount; i++)
		{
			Transform button = playersClass.playerBarsControl.transform.GetChild(i);
			button.GetChild(1).GetComponent<TextMeshProUGUI>().text = playersClass.playerList[i].GetComponent<Player>().playerTitle;
			button.GetChild(0).GetComponent<TextMeshProUGUI>().text = "$ " + (playersClass.playerList[i].GetComponent<Player>().GetMoney()).ToString();
		}
	}

	/// <summary>
	/// Shows the turn message for delay seconds of real time and fades it for another delay. It
	/// then hides the message and unlocks control and both buttons; the action panel and unit
	/// selection follow only if the game has not ended.
	/// </summary>
	IEnumerator TurnDisplayAndDisappear(float delay){
		turnAnnoucementMessage.SetActive(true);
		turnFadeIn = true;
		// WaitForSecondsRealtime ignores Time.timeScale.
		yield return new WaitForSecondsRealtime(delay);
		turnFadeOut = true;
		yield return new WaitForSecondsRealtime(delay);
		turnAnnoucementMessage.SetActive(false);
		controlClass.allowsControl = true;
		nextTurnButton.GetComponent<Button>().interactable = true;
		nextUnitButton.GetComponent<Button>().interactable = true;
		if (!gameOverClass.gameEnd)
		{
			actionPanel.SetActive(true);
			StartTurnUnit();
		}
	}

	/// <summary>
	/// Shows the round message, then the sheriff alert if one is needed, then chains into the turn
	/// announcement.
	/// </summary>
	IEnumerator RoundDisplayAndDisappear(float delay){
		roundAnnoucementMessage.SetActive(true);
		roundFadeIn = true;
		SoundManager.sfxInstance.GameplayBgm.PlayOneShot(SoundManager.sfxInstance.newTurnFx);
		yield return new WaitForSecondsRealtime(delay);
		roundFadeOut = true;
		yield return new WaitForSecondsRealtime(delay);
		roundAnnoucementMessage.SetActive(false);
		// The alert shows when the stage changed since the last announcement or anyone stands in
		// region 5; the extra second lets it play before the turn message.
		if (currentSheriffStage != originSheriffStage || controlClass.jobRegions.locationRegion[5].GetComponent<Region>().GetAmountOfPeople() >= 1)
		{
			ShowSheriffAlertUI();
			yield return new WaitForSecondsRealtime(1f);
		}
		originSheriffStage = currentSheriffStage;
		// A stage that hit the maximum, already penalised in NextTurn, restarts from 0 once
		// announced.
		if (sheriffClass.GetSheriffStage() == sheriffClass.GetSheriffMaxStage())
		{
			sheriffClass.SetSheriffStage(0);
			UpdateSheriffStageUI();
		}
		ShowTurnAnnoucementUI();
	}
	

	/// <summary>
	/// At 3 per second, the turn message takes about a third of a second to reach full alpha.
	/// </summary>
	private void FadeTurnAnnoucementUI(){
		if (turnFadeIn && turnAnnoucementMessageCanvas.alpha < 1)
		{
			turnAnnoucementMessageCanvas.alpha += Time.deltaTime * 3;
			if (turnAnnoucementMessageCanvas.alpha >= 1)
			{
				turnFadeIn = false;
			}
		}
		if (turnFadeOut && turnAnnoucementMessageCanvas.alpha >= 0)
		{
			turnAnnoucementMessageCanvas.alpha -= Time.deltaTime * 3;
			if (turnAnnoucementMessageCanvas.alpha == 0)
			{
				turnFadeOut = false;
			}
		}
	}

	/// <summary>
	/// At 2 per second, the round message takes about half a second to fade.
	/// </summary>
	private void FadeRoundAnnoucementUI()
	{
		if (roundFadeIn && roundAnnoucementMessageCanvas.alpha < 1)
		{
			roundAnnoucementMessageCanvas.alpha += Time.deltaTime * 2;
			if (roundAnnoucementMessageCanvas.alpha >= 1)
			{
				roundFadeIn = false;
			}
		}
		if (roundFadeOut && roundAnnoucementMessageCanvas.alpha >= 0)
		{
			roundAnnoucementMessageCanvas.alpha -= Time.deltaTime * 2;
			if (roundAnnoucementMessageCanvas.alpha == 0)
			{
				roundFadeOut = false;
			}
		}
	}

	/// <summary>
	/// Labels the message with the player's title and sets the player's material on it; bots get no
	/// announcement.
	/// </summary>
	private void ShowTurnAnnoucementUI()
	{
		if (!playersClass.playerList[currentPlayerNo - 1].GetComponent<Player>().GetBot()){
			turnAnnoucementMessage.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = playersClass.playerList[currentPlayerNo - 1].GetComponent<Player>().playerTitle + " Turn";
			turnAnnoucementMessage.GetComponent<Image>().material = playersClass.playerList[currentPlayerNo - 1].GetComponent<Player>().GetPlayerColor();
			
			StartCoroutine(TurnDisplayAndDisappear(0.75f));
			
		}
	}
	/// <summary>
	/// The text is set before the coroutine starts, so the message shows the new round number.
	/// </summary>
	private void ShowRoundAnnoucementUI(){
		UpdateRoundAnnoucementUI();
		StartCoroutine(RoundDisplayAndDisappear(1));
	}
	/// <summary>
	/// Fires only on a turn that opens a round.
	/// </summary>
	private void ShowSheriffAlertUI()
	{
		
		if (turn%numberPlayer == 1)
		{
			StartCoroutine(SheriffAlertAndDisappear(0.5f));
		}
	}

	private void UpdateRoundUI()
	{
		roundPanel.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "Round " + round.ToString();
	}

	private void UpdateRoundAnnoucementUI()
	{
		roundAnnoucementMessage.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "Round " + round.ToString();
	}

	/// <summary>
	/// Child i shows the wage of region i+1; the last child gets no text.
	/// </summary>
	public void UpdateMapPriceOverlayUI(){
		for (int i = 0; i < mapOverlayPrice.transform.childCount; i++){
			if (i != mapOverlayPrice.transform.childCount - 1)
			{
				mapOverlayPrice.transform.GetChild(i).GetChild(0).GetComponent<TextMeshProUGUI>().text = "$ " + (marketPriceClass.GetJobWages(i + 1)).ToString();
			}
		}
	}

	/// <summary>
	/// Child gameSpeed holds the sheriff icons for that speed's maximum stage, so only one set is
	/// switched on.
	/// </summary>
	public void InitialSheriffStageUI()
	{
		sheriffStageOverlay.transform.GetChild(gameSpeed).gameObject.SetActive(true);
	}

	public void InitialSheriffStageAnnoucementUI()
	{
		sheriffStageAnnoucementOverlay.transform.GetChild(gameSpeed).gameObject.SetActive(true);
	}

	/// <summary>
	/// Icon i is lit when stage-1 &gt;= i: stage 3 lights icons 0, 1 and 2, and stage 0 lights
	/// none.
	/// </summary>
	public void UpdateSheriffStageUI()
	{
		for (int i = 0; i < sheriffStageOverlay.transform.GetChild(gameSpeed).childCount; i++)
		{
			if (sheriffClass.GetSheriffStage()-1 >= i)
			{
				sheriffStageOverlay.transform.GetChild(gameSpeed).GetChild(i).gameObject.SetActive(true);
			}
            else
            {
				sheriffStageOverlay.transform.GetChild(gameSpeed).GetChild(i).gameObject.SetActive(false);
			}
		}	
	}

	/// <summary>
	/// Fade-in runs at 2 per second and fade-out at 1 per second.
	/// </summary>
	private void FadeSheriffStageAnnoucementUI()
	{
		if (sheriffStageAnnoucementFadeIn && sheriffStageAnnoucementCanvas.alpha < 1)
		{
			sheriffStageAnnoucementCanvas.alpha += Time.deltaTime * 2;
			if (sheriffStageAnnoucementCanvas.alpha >= 1)
			{
				sheriffStageAnnoucementFadeIn = false;
			}
		}
		if (sheriffStageAnnoucementFadeOut && sheriffStageAnnoucementCanvas.alpha >= 0)
		{
			sheriffStageAnnoucementCanvas.alpha -= Time.deltaTime;
			if (sheriffStageAnnoucementCanvas.alpha == 0)
			{
				sheriffStageAnnoucementFadeOut = false;
			}
		}
	}

	

	/// <summary>
	/// Refreshes the stars, shows the overlay for delay seconds, starts the fade, and hides the
	/// overlay after a second delay.
	/// </summary>
	IEnumerator SheriffAlertAndDisappear(float delay)
	{
		UpdateSheriffStarAnnoucement();
		sheriffStageAnnoucementOverlay.SetActive(true);
		sheriffStageAnnoucementFadeIn = true;
		yield return new WaitForSecondsRealtime(delay);
		sheriffStageAnnoucementFadeOut = true;
		yield return new WaitForSecondsRealtime(delay);
		sheriffStageAnnoucementOverlay.SetActive(false);
		
	}

	public void UpdateSheriffStarAnnoucement()
	{
		for (int i = 0; i < sheriffStageAnnoucementOverlay.transform.GetChild(gameSpeed).childCount; i++)
		{
			if (sheriffClass.GetSheriffStage()-1 >= i)
			{
				sheriffStageAnnoucementOverlay.transform.GetChild(gameSpeed).GetChild(i).gameObject.SetActive(true);
			}
			else
			{
				sheriffStageAnnoucementOverlay.transform.GetChild(gameSpeed).GetChild(i).gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// For the current human player's units, the child 2/0 alert shows when the unit has at least
	/// one action and action 0 is not active. Other human units hide it, and bot units are left
	/// alone.
	/// </summary>
	public void UpdateUnitActionAlertUI(){
		for (int i = 0; i < controlClass.unitList.Length; i++){
			if (!playersClass.playerList[controlClass.unitList[i].GetPlayerNo() - 1].GetComponent<Player>().GetBot())
			{
				if (controlClass.unitList[i].GetPlayerNo() == currentPlayerNo)
				{
					if (controlClass.unitList[i].GetAction() >= 1 && controlClass.unitList[i].GetActivateAction(0) == 0)
					{
						controlClass.unitList[i].transform.GetChild(2).GetChild(0).gameObject.SetActive(true);
					}
					else
					{
						controlClass.unitList[i].transform.GetChild(2).GetChild(0).gameObject.SetActive(false);
					}
				}
				else
				{
					controlClass.unitList[i].transform.GetChild(2).GetChild(0).gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Next Turn appears as soon as one unit of the current human player has 0 actions; otherwise,
	/// including on a bot's turn, Next Unit shows.
	/// </summary>
	public void SwitchNextTurnOrUnitUI()
	{
		for (int i = 0; i < controlClass.unitList.Length; i++)
		{
			if (controlClass.unitList[i].GetPlayerNo() == currentPlayerNo && controlClass.unitList[i].GetAction() == 0 && !playersClass.playerList[controlClass.unitList[i].GetPlayerNo()-1].GetComponent<Player>().GetBot())
			{
				actionLeft = false;
				break;
			}
			// Set back to true on each non-matching unit; with an empty unitList, the previous
			// value stays.
			actionLeft = true;
		}

		if (actionLeft)
		{
			nextTurnButton.SetActive(false);
			nextUnitButton.SetActive(true);
		}
        else
        {
			nextTurnButton.SetActive(true);
			nextUnitButton.SetActive(false);
		}

	}

	
}
