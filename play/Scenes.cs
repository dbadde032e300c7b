// The MainMenu and Game scenes and their prefabs, built in C# with the objects, child order and
// field values that the scripts read, as the scene files would hold them.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Index i of both material lists built from this is the same colour, so one colour index names
    /// a matching player and unit material.
    /// </summary>
    static readonly string[] Colours = { "red", "blue", "yellow", "green", "orange", "purple" };

    public static void Register()
    {
        Engine.AddScene("MainMenu", MainMenuScene);
        Engine.AddScene("Game", GameScene);
    }

    static void MainMenuScene()
    {
        var sound = Node("SoundManager", null, typeof(SoundManager)).GetComponent<SoundManager>();
        sound.mainMenuBgm = Music("MenuMusic", sound.gameObject, "menu music");
        sound.GameplayBgm = Music("GameplayMusic", sound.gameObject, "gameplay music");
        sound.loadCompleteFx = new AudioClip("load complete");
        sound.buttonClickFx = new AudioClip("button click");
        sound.newTurnFx = new AudioClip("new turn");
        sound.gameOverFx = new AudioClip("game over");
        sound.completeMovementFx = new AudioClip("complete movement");
        sound.selectionFx = new AudioClip("selection");

        var menu = Node("MainMenuConnector", null, typeof(MainMenu)).GetComponent<MainMenu>();
        menu.playerSceneConnectorClass = Node("PlayerSceneConnector", null, typeof(PlayerSceneConnector));
        Node("EventSystem", null, typeof(EventSystem));
        var canvas = Node("Canvas", null);

        var players = Node("Players", canvas, typeof(PlayersControl)).GetComponent<PlayersControl>();
        // The list is the Players node itself, whose children are the player panels.
        players.playerList = players.gameObject;
        // Two panels to start, with colours 0 and 1 so they differ.
        for (int i = 1; i <= 2; i++)
        {
            var panel = PlayerPanel("Player " + i, i - 1);
            // Renamed after building, so paths such as Canvas/Players/PlayerPanel1 tell the two
            // apart.
            panel.name = "PlayerPanel" + i;
            panel.transform.SetParent(players.transform, false);
        }
        // Panels added later start with an empty title and colour 0.
        players.newPlayerPrefab = Engine.Prefab(() => PlayerPanel("", 0));
        players.addPlayerButton = Button("AddPlayer", canvas, players.AddPlayer);
        players.addPlayerButton.GetComponent<RectTransform>().rect = new Rect(300, 30);
        menu.playersControlClass = players;

        var startPanel = Node("StartPanel", canvas);
        // Listeners run in the order added: the mode is stored before the speed panel is updated.
        Dropdown("Mode", startPanel, 0, menu.ModeHandleInputData, value => menu.UpdateGameSpeedPanel());
        menu.gameSpeedPanel = Dropdown("Speed", startPanel, 1, menu.GameSpeedHandleInputData);
        Dropdown("Difficulty", startPanel, 1, menu.GameDifficultyHandleInputData);
        // Starts from the static MainMenu.customMaxTurn; only onEndEdit feeds an edit back.
        menu.customMaxTurnPanel = InputField("MaxTurns", startPanel, MainMenu.customMaxTurn.ToString());
        menu.customMaxTurnPanel.GetComponent<TMP_InputField>().onEndEdit.AddListener(menu.GameCustomTurnHandleInputData);
        // Each menu button plays the click effect before its action.
        Button("Play", startPanel, Click, menu.StartGame);
        menu.Set("startGamePanel", startPanel);
        Button("Start", canvas, Click, () => startPanel.SetActive(true));
        Button("Quit", canvas, Click, menu.QuitGame);
    }

    // Player panel prefab: colour dropdown, name field, bot toggle, delete button.
    static GameObject PlayerPanel(string title, int colour)
    {
        // title and colorCode are set before the controls, matching the values the dropdown and
        // name field start with.
        var panel = Node("PlayerPanel", null, typeof(PlayerCreation));
        panel.GetComponent<RectTransform>().rect = new Rect(300, 60);
        var creation = panel.GetComponent<PlayerCreation>();
        creation.title = title;
        creation.colorCode = colour;
        creation.colorDropDown = Dropdown("Colour", panel, colour, creation.SetColorCode);
        InputField("Name", panel, title).GetComponent<TMP_InputField>().onValueChanged.AddListener(creation.SetTitle);
        Node("Bot", panel, typeof(Toggle)).GetComponent<Toggle>().onValueChanged.AddListener(creation.SetIsBot);
        Button("Delete", panel, creation.DeleteButton, creation.PlayerCreationOnButtonClick);
        return panel;
    }

    static void GameScene()
    {
        // The Sheriff shares the GameManager object; sheriffClass is read from it below.
        var manager = Node("GameManager", null, typeof(GameManager), typeof(Sheriff)).GetComponent<GameManager>();
        // Wages rise by 10 from the first job to the fourth, then 50 for turtleWages.
        var market = Node("MarketPrice", null, typeof(MarketPrice)).GetComponent<MarketPrice>()
            .Set("firstJobWages", 10).Set("secondJobWages", 20).Set("thirdJobWages", 30).Set("fourthJobWages", 40).Set("turtleWages", 50);
        var control = Node("Control", null, typeof(Control)).GetComponent<Control>();
        var players = Node("Players", null, typeof(Players)).GetComponent<Players>();

        // Start region below a 2 x 2 block of job regions 1 to 4, with the special region 5 in its middle.
        var regions = Node("Regions", null, typeof(Regions)).GetComponent<Regions>();
        // Array index equals regionId, and index 0, the start region, becomes spawningGrounds. Job
        // region 1 spans x -14..-6, z 8..16; the start spans x -6..6, z -29..-23.
        regions.locationRegion = new[]
        {
            Region(regions, 0, 0, -26, 12, 6, 0, 0),
            Region(regions, 1, -10, 12, 8, 8, 2, 4),
            Region(regions, 2, 10, 12, 8, 8, 2, 4),
            Region(regions, 3, -10, -12, 8, 8, 2, 4),
            Region(regions, 4, 10, -12, 8, 8, 2, 4),
            Region(regions, 5, 0, 0, 6, 6, 5, 10),
        };
        regions.shortRoute = 8;
        regions.longRoute = 12;
        regions.diagonalRoute = 16;
        regions.specialShortRoute = 12;
        regions.specialDiagonalRoute = 20;
        regions.starterShortRoute = 10;
        regions.starterSpecialRoute = 24;

        var land = Node("Land", null, typeof(MeshCollider)).GetComponent<MeshCollider>();
        // The top face is at y 1 (0.5 + 1 / 2), where Host clicks land; x and z run -40..40,
        // covering every region.
        land.bounds = new Bounds(new Vector3(0, 0.5f, 0), new Vector3(80, 1, 80));
        var camera = Node("Main Camera", null, typeof(Camera)).GetComponent<Camera>();
        // With orthographicSize 30 on a 1280 x 720 screen, a pixel is 1/12 unit and the view spans
        // x -53.3..53.3 and z -35..25, which holds every region.
        camera.transform.position = new Vector3(0, 40, -5);
        var units = Node("Units", null);
        var gameOver = Node("GameOver", null, typeof(GameOver)).GetComponent<GameOver>();
        Node("EventSystem", null, typeof(EventSystem));

        var canvas = Node("Canvas", null);
        var bars = Node("PlayerBars", canvas);
        var wages = Node("Wages", canvas);
        var prices = Node("MapPrices", canvas);
        for (int i = 1; i <= 5; i++)
        {
            // Wage1..5 and Price1..5 each hold one Label child whose text starts empty.
            Label("Label", Node("Wage" + i, wages), "");
            Label("Label", Node("Price" + i, prices), "");
        }
        Label("Start", prices, "start");
        var round = Node("RoundPanel", canvas);
        Label("Label", round, "");
        var meter = Stars("SheriffMeter", canvas);
        // The same star rows as the meter, plus a CanvasGroup handed to the manager as
        // sheriffStageAnnoucementCanvas.
        var alert = Stars("SheriffAlert", canvas, typeof(CanvasGroup));
        var roundMessage = Node("RoundAnnouncement", canvas, typeof(CanvasGroup));
        Label("Label", roundMessage, "");
        var turnMessage = Node("TurnAnnouncement", canvas, typeof(CanvasGroup), typeof(Image));
        Label("Label", turnMessage, "");

        // The buttons do what keys 1 and 2 do in Control.KeyboardControl.
        var actions = Node("ActionPanel", canvas, typeof(ActionPanel));
        var actionPanel = actions.GetComponent<ActionPanel>();
        // Listeners run in the order given. Only Stay and Cancel also call SwitchNextTurnOrUnitUI,
        // and Cancel calls UndoAction before DoneAction(false).
        actionPanel.moveActionButton = Button("Move", actions, () => control.SetActivateAction(2), () => actionPanel.DoneAction(true),
            manager.UpdateUnitActionAlertUI, control.OnButtonClick);
        actionPanel.stayActionButton = Button("Stay", actions, () => control.SetActivateAction(1), () => actionPanel.DoneAction(true),
            manager.UpdateUnitActionAlertUI, manager.SwitchNextTurnOrUnitUI, control.OnButtonClick);
        actionPanel.cancelActionbutton = Button("Cancel", actions, () => control.SetActivateAction(0), control.UndoAction,
            () => actionPanel.DoneAction(false), manager.UpdateUnitActionAlertUI, manager.SwitchNextTurnOrUnitUI, control.OnButtonClick);

        // The buttons do what Space and Escape do.
        var confirmation = Node("MoveConfirmation", canvas);
        Label("Title", confirmation, "travel cost");
        Label("Cost", confirmation, "0");
        Button("Confirm", confirmation, control.ConfirmMove, () => control.SetConfirmationing(false), control.OnButtonClick);
        Button("Cancel", confirmation, () => control.SetMoveConfirmationPanel(false), () => control.SetActivateAction(0),
            () => actionPanel.DoneAction(false), control.CancelMove, () => control.SetConfirmationing(false), control.OnButtonClick);

        var next = Node("NextTurnPanel", canvas);
        var nextTurn = Button("NextTurn", next, control.OnButtonClick, manager.NextTurn);
        var nextUnit = Button("NextUnit", next, control.OnButtonClick, manager.StartTurnUnit);

        var overPanel = Node("GameOverPanel", canvas, typeof(CanvasGroup));
        Label("Title", overPanel, "Game Over");
        gameOver.playerRanksPanel = Node("Ranks", overPanel);
        Button("MainMenu", overPanel, control.OnButtonClick, gameOver.ReturnToMainMenu);
        gameOver.playerRankPrefabs = Engine.Prefab(RankRow);
        gameOver.gameManagerClass = manager;
        gameOver.playersClass = players;
        gameOver.Set("ActionPanel", actions).Set("MoveConfirmationPanel", confirmation).Set("ResourceBar", wages)
            .Set("PlayerBarsControl", bars).Set("NextTurnPanel", next).Set("PlayerTurnCanvas", turnMessage).Set("RoundPanel", round)
            .Set("RoundCanvas", roundMessage).Set("SheriffStageCanvas", meter)
            .Set("GameOverPanel", overPanel).Set("GameOverCanvas", overPanel.GetComponent<CanvasGroup>());

        manager.Set("playersClass", players).Set("marketPriceClass", market).Set("controlClass", control)
            .Set("sheriffClass", manager.GetComponent<Sheriff>()).Set("resourceBar", wages).Set("gameOverClass", gameOver)
            .Set("nextTurnButton", nextTurn).Set("nextUnitButton", nextUnit).Set("roundPanel", round).Set("mapOverlayPrice", prices)
            .Set("sheriffStageOverlay", meter).Set("actionPanel", actions)
            .Set("roundAnnoucementMessage", roundMessage).Set("roundAnnoucementMessageCanvas", roundMessage.GetComponent<CanvasGroup>())
            .Set("turnAnnoucementMessage", turnMessage).Set("turnAnnoucementMessageCanvas", turnMessage.GetComponent<CanvasGroup>())
            .Set("sheriffStageAnnoucementOverlay", alert).Set("sheriffStageAnnoucementCanvas", alert.GetComponent<CanvasGroup>());

        control.mainCamera = camera;
        control.gameManager = manager;
        control.players = players;
        control.jobRegions = regions;
        control.actionPanel = actions;
        control.moveConfirmationPanel = confirmation;
        control.meshCollider = land;

        players.gameManager = manager;
        players.controlClass = control;
        players.marketPriceClass = market;
        players.jobRegions = regions;
        players.playerBarsControl = bars;
        players.unitList = units;
        // Workers start in region 0, the start region below the job block.
        players.spawningGrounds = regions.locationRegion[0];
        players.resourceBarPanel = wages;
        // Materials are named placeholders such as "red player" and "red unit".
        players.playerColorList = Colours.Select(c => new Material(c + " player")).ToArray();
        players.unitColorList = Colours.Select(c => new Material(c + " unit")).ToArray();
        players.playerPrefab = Engine.Prefab(() => Node("Player", null, typeof(Player)));
        players.playerBarPrefab = Engine.Prefab(PlayerBar);
        // Bot workers differ only by an extra AgentUnit.
        players.workerPrefab = Engine.Prefab(() => Worker(false));
        players.workerBotPrefab = Engine.Prefab(() => Worker(true));
    }

    static GameObject Region(Regions regions, int id, float x, float z, float width, float depth, int upPrice, int lowPrice)
    {
        var region = Node("Region" + id, regions.gameObject, typeof(Region), typeof(MeshRenderer));
        region.transform.position = new Vector3(x, 0, z);
        // Bounds are centred on the region with zero height: a width of 8 gives an x extent of 4
        // either side.
        region.GetComponent<MeshRenderer>().bounds = new Bounds(region.transform.position, new Vector3(width, 0, depth));
        region.GetComponent<Region>().Set("regionId", id).Set("upPrice", upPrice).Set("lowPrice", lowPrice);
        return region;
    }

    // One hidden child a speed, 0 to 2, holding speed + 2 hidden stars.
    static GameObject Stars(string name, GameObject canvas, params Type[] components)
    {
        var stars = Node(name, canvas, components);
        for (int speed = 0; speed <= 2; speed++)
        {
            var row = Node("Speed" + speed, stars);
            // Speed 0 holds 2 stars and speed 2 holds 4. Rows and stars both start hidden, so
            // nothing shows until the scripts activate them.
            for (int i = 0; i < speed + 2; i++) Label("Star", row, "*").gameObject.SetActive(false);
            row.SetActive(false);
        }
        return stars;
    }

    static GameObject PlayerBar()
    {
        var bar = Node("PlayerBar", null, typeof(Image));
        bar.GetComponent<RectTransform>().rect = new Rect(200, 30);
        Label("Money", bar, "");
        Label("Title", bar, "");
        return bar;
    }

    static GameObject Worker(bool bot)
    {
        var worker = Node("Worker", null, bot ? new[] { typeof(Unit), typeof(AgentUnit) } : new[] { typeof(Unit) });
        // Child order is read by index: Host takes child 0 for the Outline and child 2's first
        // child for the alert.
        Node("Outline", worker, typeof(Outline));
        Node("Body", worker, typeof(MeshRenderer));
        // Only ActionAlert starts hidden; its Alert parent stays active.
        Node("ActionAlert", Node("Alert", worker)).SetActive(false);
        if (bot) worker.GetComponent<AgentUnit>().discreteBranchSize = 5;
        return worker;
    }

    static GameObject RankRow()
    {
        var row = Node("Rank", null);
        row.GetComponent<RectTransform>().rect = new Rect(300, 40);
        Label("Title", row, "");
        Label("Money", row, "");
        Label("Place", row, "");
        Label("Crown", row, "1st").gameObject.SetActive(false);
        return row;
    }

    static GameObject Node(string name, GameObject parent, params Type[] components)
    {
        // Every node gets a RectTransform as its transform, so any node's rect can be set. The
        // GameObject constructor skips RectTransform when adding the rest, so a caller that lists
        // it too gets no second one.
        var node = new GameObject(name, components.Append(typeof(RectTransform)).ToArray());
        if (parent != null) node.transform.SetParent(parent.transform, false);
        return node;
    }

    static TextMeshProUGUI Label(string name, GameObject parent, string text)
    {
        var label = Node(name, parent, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    static GameObject Button(string name, GameObject parent, params UnityAction[] calls)
    {
        var button = Node(name, parent, typeof(Button));
        // Listeners are added, and so run, in the order passed.
        foreach (UnityAction call in calls) button.GetComponent<Button>().onClick.AddListener(call);
        return button;
    }

    static GameObject Dropdown(string name, GameObject parent, int value, params UnityAction<int>[] calls)
    {
        var dropdown = Node(name, parent, typeof(TMP_Dropdown));
        // The starting value is set before any listener is added, so no listener is called for it.
        dropdown.GetComponent<TMP_Dropdown>().value = value;
        foreach (UnityAction<int> call in calls) dropdown.GetComponent<TMP_Dropdown>().onValueChanged.AddListener(call);
        return dropdown;
    }

    static GameObject InputField(string name, GameObject parent, string text)
    {
        var field = Node(name, parent, typeof(TMP_InputField));
        // Callers add their listeners after this, so the starting text reaches none of them.
        field.GetComponent<TMP_InputField>().text = text;
        return field;
    }

    static AudioSource Music(string name, GameObject parent, string clip)
    {
        var source = Node(name, parent, typeof(AudioSource)).GetComponent<AudioSource>();
        source.clip = new AudioClip(clip);
        return source;
    }

    // The menu buttons' click effect, as SoundManager.MainMenuOnButtonClick plays it.
    static void Click() => SoundManager.sfxInstance.MainMenuOnButtonClick();
}
