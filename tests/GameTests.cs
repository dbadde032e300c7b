// Jobs 5 to 9 and 12 of the Game scene, through typed commands, and the rules they rest on.
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit makes a new instance, and so a new Session, for each test.
/// </summary>
public class GameTests
{
    readonly Session game = new Session();

    Vector3 Centre(int region) => game.Region(region).transform.position;

    /// <summary>
    /// A unit is inside when it lies within the x-z rectangle between the region's bottom-left and
    /// top-right corners, edges included. Height is ignored.
    /// </summary>
    bool Inside(Unit unit, int region)
    {
        Vector3 low = game.Region(region).SpecificGetCorner(Corner.BottomLeft), high = game.Region(region).SpecificGetCorner(Corner.TopRight);
        Vector3 p = unit.transform.position;
        return p.x >= low.x && p.x <= high.x && p.z >= low.z && p.z <= high.z;
    }

    [Fact]
    public void SetupBringsThePlayersWorkersHudAndSelectsTheFirstHuman()
    {
        // The added third player keeps its default name and joins as a bot. Difficulty 0 gives
        // each player 150 to start.
        game.StartGame("press Canvas/AddPlayer", "type Canvas/Players/PlayerPanel1/Name Ann", "choose Canvas/StartPanel/Difficulty 0");
        string hud = game.Look();

        Assert.Equal(new[] { "Ann", "Player 2", "Player 3" }, Enumerable.Range(1, 3).Select(n => game.Player(n).playerTitle));
        Assert.Equal(new[] { false, false, true }, Enumerable.Range(1, 3).Select(n => game.Player(n).GetBot()));
        Assert.All(Enumerable.Range(1, 3), n => Assert.Equal(150, game.Player(n).GetMoney()));
        Assert.Contains("PlayerBar (yellow player)", hud);
        Assert.Contains("Money: $ 150", hud);
        Assert.Equal(3, game.Control.unitList.Length);
        // Every worker starts in region 0.
        Assert.All(game.Control.unitList, unit => Assert.True(Inside(unit, 0)));
        Assert.NotNull(game.Unit(3).GetComponent<AgentUnit>());
        // Wages show the amount then $, while prices show $ then the amount.
        Assert.Contains("Wage1\n      Label: 10$", hud);
        Assert.Contains("Price5\n      Label: $ 50", hud);
        Assert.Contains("Label: Round 1", hud);
        Assert.Contains("SheriffMeter\n    Speed1\n", hud);
        Assert.Equal(3, game.Manager.GetComponent<Sheriff>().GetSheriffMaxStage());
        // Player 1 is the first human, so its worker is selected.
        Assert.Equal(game.Unit(1), game.Control.GetSelectedUnit());
        Assert.Contains("Move [button]", hud);
    }

    [Fact]
    public void MoveConfirmsCancelsUndoesAndSelectsOnlyOwnWorker()
    {
        game.StartGame();
        Unit unit = game.Unit(1);
        Vector3 start = unit.transform.position;

        // Alpha1 starts a move and the click picks a point in region 2. In round 1 no cost is
        // shown.
        game.Play("key Alpha1", "click 10 12");
        Assert.Contains("Cost: -", game.Look());
        // Escape cancels the move: position, region and the one action are kept, and the
        // confirmation panel goes away.
        game.Play("key Escape");
        Assert.Equal((start, 0, 1), (unit.transform.position, unit.GetCurrentRegion(), unit.GetAction()));
        Assert.DoesNotContain("MoveConfirmation", game.Look());

        game.ClickAt(start);
        game.Play("press Canvas/ActionPanel/Move", "click 10 12", "press Canvas/MoveConfirmation/Confirm");
        Assert.True(Inside(unit, 2));
        // Region 0 goes from 0 to -1 when the worker leaves, the value this test expects.
        Assert.Equal((2, 0, 1, -1), (unit.GetCurrentRegion(), unit.GetAction(), game.Region(2).GetAmountOfPeople(), game.Region(0).GetAmountOfPeople()));
        // Round-one moves are free, so player 1 keeps the 100 it started with.
        Assert.Equal(100, game.Player(1).GetMoney());

        game.ClickAt(unit.transform.position);
        // Alpha1 on a worker that has moved undoes the move, restoring its action and region 2's
        // count.
        game.Play("key Alpha1");
        Assert.Equal((start, 0, 1, 0), (unit.transform.position, unit.GetCurrentRegion(), unit.GetAction(), game.Region(2).GetAmountOfPeople()));

        game.Play("key Escape");
        // A click on player 2's worker selects nothing.
        game.ClickAt(game.Unit(2).transform.position);
        Assert.Null(game.Control.GetSelectedUnit());

        game.ClickAt(start);
        // A further click at 30 30 before Space raises no error, and the worker still ends in
        // region 2.
        Assert.DoesNotContain("Error", game.Play("key Alpha1", "click 10 12", "click 30 30", "key Space"));
        Assert.True(Inside(unit, 2));
    }

    [Fact]
    public void MoveCostIsChargedRefundedOnUndoAndRefusedWhenUnaffordable()
    {
        game.StartGame();
        // From round 2 moves cost money: region 0 to region 2 costs 10, so 100 becomes 90 on
        // confirming.
        game.Manager.SetRound(2);
        Unit unit = game.Unit(1);
        game.Play("key Alpha1", "click 10 12");
        Assert.Contains("Cost: 10", game.Look());
        game.Play("key KeypadEnter");
        Assert.Equal(90, game.Player(1).GetMoney());

        game.ClickAt(unit.transform.position);
        // Cancel on the moved worker refunds the 10 and returns it to region 0.
        game.Play("press Canvas/ActionPanel/Cancel");
        Assert.Equal((100, 0), (game.Player(1).GetMoney(), unit.GetCurrentRegion()));

        // With 9 against a cost of 10 the move is refused and nothing changes.
        game.Player(1).SetMoney(9);
        game.Play("press Canvas/ActionPanel/Move", "click 10 12", "key Space");
        Assert.Equal((9, 0, 1, 0), (game.Player(1).GetMoney(), unit.GetCurrentRegion(), unit.GetAction(), game.Region(2).GetAmountOfPeople()));
        Assert.DoesNotContain("MoveConfirmation", game.Look());
    }

    [Fact]
    public void RouteCostFollowsTheRouteKindAndDifficulty()
    {
        game.StartGame();
        Control control = game.Control;
        // In round 1, staying in region 2 and any route from region 0 cost nothing. Other routes
        // cost from 8 to 20 at the default difficulty.
        Assert.Equal(new[] { 0, 8, 12, 16, 12, 20, 0 },
            new[] { (2, 2), (1, 2), (1, 3), (1, 4), (5, 1), (5, 2), (0, 3) }.Select(r => control.RouteCostCheck(r.Item1, r.Item2)));
        // From round 2, routes from region 0 cost too: 10 to region 3 and 24 to region 5.
        game.Manager.SetRound(2);
        Assert.Equal((10, 24), (control.RouteCostCheck(0, 3), control.RouteCostCheck(0, 5)));
        // Difficulty 2 scales costs by 1.5, so 24 becomes 36, and difficulty 0 halves them, so 8
        // becomes 4.
        game.Manager.SetGameDifficulty(2);
        Assert.Equal((12, 36), (control.RouteCostCheck(3, 4), control.RouteCostCheck(0, 5)));
        game.Manager.SetGameDifficulty(0);
        Assert.Equal(4, control.RouteCostCheck(1, 2));
    }

    [Fact]
    public void StaySpendsTheActionAndShowsNextTurn()
    {
        game.StartGame();
        // Stay uses up the action without moving the worker. With no action left, the NextTurn
        // button shows in place of NextUnit, and Cancel stays.
        game.Play("press Canvas/ActionPanel/Stay");
        string hud = game.Look();
        Assert.Equal(0, game.Unit(1).GetAction());
        Assert.Contains("NextTurn [button]", hud);
        Assert.DoesNotContain("NextUnit", hud);
        Assert.Contains("Cancel [button]", hud);
    }

    [Fact]
    public void NextTurnPaysWagesAndPassesTurnAndRound()
    {
        game.StartGame();
        // Player 1 moves to region 1 and ends the turn, earning region 1's wage of 10, so 100
        // becomes 110.
        game.Play("key Alpha1", "click -10 12", "key Space", "press Canvas/NextTurnPanel/NextTurn");
        Assert.Equal(110, game.Player(1).GetMoney());
        // Region 1, worked by one worker, falls from 10 to 6. The empty regions rise: regions 2 to
        // 4 by 2 each and region 5 by 5.
        Assert.Equal(new[] { 6, 22, 32, 42, 55 }, Enumerable.Range(1, 5).Select(game.Market.GetJobWages));
        Assert.Equal((2, 1), (game.Manager.GetCurrentPlayerNo(), game.Manager.GetRound()));
        string turn = game.Look();
        // The announcement carries the next player's colour.
        Assert.Contains("TurnAnnouncement (blue player)\n    Label: Player 2 Turn", turn);
        Assert.Contains("Wage1\n      Label: 6$", turn);

        // Player 2 ending the round drops region 1 again, from 6 to 5, and round 2 opens with
        // player 1.
        game.Play("wait 2", "key Alpha2", "press Canvas/NextTurnPanel/NextTurn");
        Assert.Equal(5, game.Market.GetJobWages(1));
        Assert.Equal((1, 2), (game.Manager.GetCurrentPlayerNo(), game.Manager.GetRound()));
        Assert.Contains("RoundAnnouncement\n    Label: Round 2", game.Look());
    }

    [Fact]
    public void WagesDropByHeadsAndDifficultyRiseWhenEmptyAndStayAtLeastZero()
    {
        // At difficulty 2, regions 1, 2 and 4 hold 2, 1 and 1 workers, with region 1 set to 14 and
        // region 4 to 0.
        game.StartGame("choose Canvas/StartPanel/Difficulty 2");
        game.Unit(1).SetCurrentRegion(1);
        game.Unit(2).SetCurrentRegion(2);
        game.Region(1).SetAmountOfPeople(2);
        game.Region(2).SetAmountOfPeople(1);
        game.Region(4).SetAmountOfPeople(1);
        game.Market.SetJobWages(1, 14);
        game.Market.SetJobWages(4, 0);

        game.Manager.NextTurn();

        Assert.Equal(64, game.Player(1).GetMoney());
        // Region 1 with two workers falls from 14 to 2 and region 2 with one from 20 to 19. Region
        // 4 stays at 0, and the empty regions 3 and 5 rise by 1 and 2.
        Assert.Equal(new[] { 2, 19, 31, 0, 52 }, Enumerable.Range(1, 5).Select(game.Market.GetJobWages));
        game.Market.SetJobWages(2, 5);
        // A second turn takes region 1 from 2 to 1 and region 2 from 5 to 0, never below it.
        game.Manager.NextTurn();
        Assert.Equal(new[] { 1, 0 }, new[] { 1, 2 }.Select(game.Market.GetJobWages));
    }

    [Fact]
    public void SheriffRisesWhileRegionFiveIsHeldFinesAtTheTopAndFalls()
    {
        game.StartGame("choose Canvas/StartPanel/Speed 0");
        Sheriff sheriff = game.Manager.GetComponent<Sheriff>();
        // Player 1's worker holds region 5 while the two players take turns.
        game.Unit(1).SetCurrentRegion(5);
        game.Region(5).SetAmountOfPeople(1);
        game.Manager.NextTurn();
        game.Manager.NextTurn();
        // After one full round the stage is 1, and the meter shows one star.
        Assert.Equal(1, sheriff.GetSheriffStage());
        Assert.Contains("Speed0\n      Star: *\n", game.Look());

        game.Manager.NextTurn();
        int money = game.Player(1).GetMoney();
        // The next round brings stage 2, the top at speed 0, and fines player 1, who holds region
        // 5, 100. Player 2 keeps its 100.
        game.Manager.NextTurn();
        Assert.Equal((2, money - 100, 100), (sheriff.GetSheriffStage(), game.Player(1).GetMoney(), game.Player(2).GetMoney()));

        game.Region(5).SetAmountOfPeople(0);
        game.Unit(1).SetCurrentRegion(1);
        // With region 5 empty, two rounds bring the stage down by one.
        for (int i = 0; i < 4; i++) game.Manager.NextTurn();
        Assert.Equal(1, sheriff.GetSheriffStage());
    }

    [Fact]
    public void CameraPansWithinItsBoundsAndFire3ChangesSpeed()
    {
        game.StartGame();
        Transform camera = Camera.main.transform;
        // Two seconds of full Horizontal input leave x between 30.5 and 31, at its bound.
        game.Play("hold Horizontal 1", "wait 2");
        Assert.InRange(camera.position.x, 30.5f, 31f);
        // Holding Fire3 doubles the speed from 0.1 to 0.2, and releasing it brings the speed back.
        game.Play("hold Horizontal 0", "button Fire3 down");
        Assert.Equal(0.2f, game.Control.cameraSpeed);
        // Ten seconds of Vertical -1 run z down to its bound near -40.
        game.Play("button Fire3 up", "hold Vertical -1", "wait 10");
        Assert.Equal(0.1f, game.Control.cameraSpeed);
        Assert.InRange(camera.position.z, -40.1f, -40f);
        // The HUD reports the camera's x position.
        Assert.Contains("camera at x 30.5", game.Look());
    }

    [Fact]
    public void GameOverRanksThePlayersAndReturnsToAFreshMenu()
    {
        game.StartGame("choose Canvas/StartPanel/Speed 0");
        // With the round at 10 and player 2 at 180, two NextTurns end the last round and show the
        // ranks.
        game.Manager.SetRound(10);
        game.Player(2).SetMoney(180);
        string end = game.Play("key Alpha2", "press Canvas/NextTurnPanel/NextTurn", "wait 2", "key Alpha2", "press Canvas/NextTurnPanel/NextTurn", "wait 1");
        string ranks = game.Look();
        Assert.Contains("[sound] effect game over", end);
        // Ranks go by money: player 2 with 180 is first with a crown, and player 1 with 100 is
        // second.
        Assert.Contains("Rank\n        Title: Player 2\n        Money: 180 $\n        Crown: 1st\n      Rank\n        Title: Player 1\n        Money: 100 $\n        Place: 2nd", ranks);
        // None of the in-game panels remain.
        foreach (string hidden in new[] { "PlayerBars", "Wages", "ActionPanel", "NextTurnPanel", "RoundPanel", "SheriffMeter" }) Assert.DoesNotContain(hidden, ranks);

        // The connector is looked up while it is still active, before the menu loads.
        GameObject connector = GameObject.Find("PlayerSceneConnector");
        game.Play("press Canvas/GameOverPanel/MainMenu");
        Assert.Equal("MainMenu", Engine.SceneName);
        // Here == is Object's operator, under which a destroyed object equals null. Assert.Null
        // would still see the live reference.
        Assert.True(connector == null);
        // Exactly one MainMenuConnector exists after the return.
        Assert.Single(Engine.Objects(), o => o.name == "MainMenuConnector");
        // The menu is fresh, with player 2's name field holding its default.
        Assert.Contains("Name [input \"Player 2\"]", game.Look());
        // A new game starts again at round 1.
        Assert.Contains("Label: Round 1", game.StartGame() + game.Look());
    }
}
