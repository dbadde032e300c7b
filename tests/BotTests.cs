// Jobs 10 and 11, bots and ML training through the ML-Agents stand-in, and the rules they rest on.
using System.Linq;
using System.Text.RegularExpressions;
using Unity.MLAgents.Actuators;
using Unity.MLAgents.Sensors;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit builds a new instance for each test, so each test gets its own Session.
/// </summary>
public class BotTests
{
    readonly Session game = new Session();

    AgentUnit Agent(int playerNo) => game.Unit(playerNo).GetComponent<AgentUnit>();

    // Mode 1 with every player a bot; the game scene is loaded and started, no Update has run.
    void StartTraining(int players, string maxTurns)
    {
        // Players 1 and 2 exist from the start, so the loop adds players 3 up to players, one
        // press each. The setup test shows an added player joins as a bot, so only the first two
        // panels need toggling.
        for (int i = 3; i <= players; i++) game.Play("press Canvas/AddPlayer");
        game.Play("toggle Canvas/Players/PlayerPanel1/Bot on", "toggle Canvas/Players/PlayerPanel2/Bot on", "press Canvas/Start",
            "choose Canvas/StartPanel/Mode 1", "type Canvas/StartPanel/MaxTurns " + maxTurns, "press Canvas/StartPanel/Play");
    }

    [Fact]
    public void BotAndHumanPassTheTurnToEachOther()
    {
        game.StartGame("toggle Canvas/Players/PlayerPanel1/Bot on");
        Unit bot = game.Unit(1);
        Assert.InRange(bot.GetCurrentRegion(), 1, 5);
        // The bot, as player 1, has already moved. Its round-one reward is its region's opening
        // wage less 10, over 40, since opening wages run from 10 to 50; for example, region 3 at
        // 30 gives 0.5.
        Assert.Equal((game.Market.GetJobWagesOG(bot.GetCurrentRegion()) - 10) / 40f, Agent(1).GetCumulativeReward(), 3);
        // The turn has passed to player 2, the human, whose worker is selected.
        Assert.Equal(2, game.Manager.GetCurrentPlayerNo());
        Assert.Equal(game.Unit(2), game.Control.GetSelectedUnit());

        // Player 2's turn closes round 1, and player 2 being current again in round 2 shows the
        // bot has already played and handed back.
        game.Play("key Alpha2", "press Canvas/NextTurnPanel/NextTurn", "wait 0.1");
        Assert.Equal((2, 2), (game.Manager.GetCurrentPlayerNo(), game.Manager.GetRound()));
    }

    [Fact]
    public void BotsAloneRunToGameOver()
    {
        game.StartGame("toggle Canvas/Players/PlayerPanel1/Bot on", "toggle Canvas/Players/PlayerPanel2/Bot on", "choose Canvas/StartPanel/Speed 0");
        string end = game.Look();
        // Play stops after ten rounds, so the round reads 11, and each of the two players gets one
        // Rank entry.
        Assert.Equal(11, game.Manager.GetRound());
        Assert.Contains("Title: Game Over", end);
        Assert.Equal(2, Regex.Matches(end, "Rank\n").Count);
    }

    [Fact]
    public void RewardIsTheWageInItsRangeLessTheRouteCostAfterRoundOne()
    {
        game.Play("toggle Canvas/Players/PlayerPanel1/Bot on", "press Canvas/Start", "press Canvas/StartPanel/Play", "wait 0.02");
        AgentUnit agent = Agent(1);
        // Discrete action 3 sends the worker to region 4. In round one no route cost applies, so
        // the reward is (40 - 10) / 40 = 0.75.
        agent.OnActionReceived(new ActionBuffers(new[] { 3 }));
        Assert.Equal(0.75f, agent.GetCumulativeReward(), 4);
        Assert.Equal(4, game.Unit(1).GetCurrentRegion());

        // From round 2 the route cost, 12 from region 4 to region 2, enters the reward divided by
        // 24 before the wage's low end of 10 and range of 40 are applied.
        game.Manager.SetRound(2);
        float wage = game.Market.GetJobWages(2);
        agent.OnActionReceived(new ActionBuffers(new[] { 1 }));
        Assert.Equal(0.75f + (wage - 12 / 24f - 10) / 40f, agent.GetCumulativeReward(), 4);

        // One stage below the sheriff's maximum, region 5 is drawn again among regions 1 to 5.
        Sheriff sheriff = game.Manager.GetComponent<Sheriff>();
        // The redraw is random, so the move is tried ten times, with the stage put back before
        // each try.
        for (int i = 0; i < 10; i++)
        {
            sheriff.SetSheriffStage(sheriff.GetSheriffMaxStage() - 1);
            agent.OnActionReceived(new ActionBuffers(new[] { 4 }));
            Assert.InRange(game.Unit(1).GetCurrentRegion(), 1, 5);
        }

        // Equal wages: the reward's range of 0 counts as 1.
        game.Play("wait 0.02");
        game.Manager.NextTurn();
        // All five wages are set to 30, so the lowest and highest are the same.
        foreach (int region in Enumerable.Range(1, 5)) game.Market.SetJobWages(region, 30);
        game.Play("wait 0.02");
        // Round 1 keeps the route cost out, so the reward is (30 - 30) / 1 = 0 and the total stays
        // as it was.
        game.Manager.SetRound(1);
        float reward = agent.GetCumulativeReward();
        agent.OnActionReceived(new ActionBuffers(new[] { 0 }));
        Assert.Equal(reward, agent.GetCumulativeReward());
    }

    [Fact]
    public void ObservationsAreTwentyTwoWithWagesScaledByTheHighest()
    {
        game.Play("toggle Canvas/Players/PlayerPanel1/Bot on", "press Canvas/Start", "press Canvas/StartPanel/Play", "wait 0.02");
        game.Manager.SetRound(2);
        var sensor = new VectorSensor();
        Agent(1).CollectObservations(sensor);
        // There are 22 values in all, and the first five step by 0.2 from 0.
        Assert.Equal(22, sensor.observations.Count);
        Assert.Equal(new[] { 0f, 0.2f, 0.4f, 0.6f, 0.8f }, sensor.observations.Take(5));
        // The values at 11 and 15 are round-two figures divided by 24, so 24 itself gives 1.
        Assert.Equal(10 / 24f, sensor.observations[11]);
        Assert.Equal(24 / 24f, sensor.observations[15]);
    }

    [Fact]
    public void TrainingResetsTheWorldEpisodeAfterEpisode()
    {
        StartTraining(3, "3");
        string log = game.Play("wait 1");
        // With at most three turns per episode, one second of frames yields at least three resets,
        // each logging a RESET line.
        Assert.True(Regex.Matches(log, "RESET____").Count >= 3);
        // On each reset, every player's line gives its number and its money with two decimals, at
        // the start of a line.
        foreach (int player in new[] { 1, 2, 3 }) Assert.Matches($"(?m)^{player} --> \\d+\\.\\d\\d$", log);
        Assert.True(Agent(1).CompletedEpisodes >= 3);
    }

    [Fact]
    public void TrainingWithAHumanPlayerResetsToo()
    {
        // Player 1 is human and player 2 a bot, with one turn per episode.
        game.StartGame("toggle Canvas/Players/PlayerPanel2/Bot on", "choose Canvas/StartPanel/Mode 1", "type Canvas/StartPanel/MaxTurns 1");
        string log = game.Play("key Alpha2", "press Canvas/NextTurnPanel/NextTurn", "wait 1");
        Assert.DoesNotContain("Error", log);
        Assert.Contains("2 --> ", log);
        // After the human ends the turn the episode resets, so the round is 1 again and player 2
        // is back at 100.
        Assert.Equal((1, 100), (game.Manager.GetRound(), game.Player(2).GetMoney()));
    }

    [Fact]
    public void ResetRestoresWagesMoneyWorkersHeadCountsAndSheriff()
    {
        StartTraining(2, "1");
        Unit unit = game.Unit(1);
        // Each line below upsets one thing the reset must restore: position, region, a head count,
        // money, a wage and the sheriff's stage.
        unit.transform.position = new Vector3(-10, 1, -12);
        unit.SetCurrentRegion(3);
        game.Region(3).SetAmountOfPeople(1);
        game.Player(2).SetMoney(7);
        game.Market.SetJobWages(5, 3);
        game.Manager.GetComponent<Sheriff>().SetSheriffStage(2);

        game.Play();
        game.Manager.NextTurn();
        // With one turn per episode, the two players' turns end the episode and trigger the reset.
        game.Manager.NextTurn();
        string log = game.Play();

        Assert.Contains("1 --> ", log);
        // Money is logged before the reset, so player 2's 7 shows as 7.00.
        Assert.Contains("2 --> 7.00", log);
        Assert.Equal(new[] { 10, 20, 30, 40, 50 }, Enumerable.Range(1, 5).Select(game.Market.GetJobWages));
        Assert.Equal((100, 100), (game.Player(1).GetMoney(), game.Player(2).GetMoney()));
        // The worker is back at its start position, in region 0, with its one action.
        Assert.Equal((unit.startPosition, 0, 1), (unit.transform.position, unit.GetCurrentRegion(), unit.GetAction()));
        // The head counts of regions 0 to 5 are all 0 again.
        Assert.All(Enumerable.Range(0, 6), id => Assert.Equal(0, game.Region(id).GetAmountOfPeople()));
        Assert.Equal((0, 1), (game.Manager.GetComponent<Sheriff>().GetSheriffStage(), game.Manager.GetRound()));
        // Each agent has ended exactly one episode.
        Assert.Equal((1, 1), (Agent(1).CompletedEpisodes, Agent(2).CompletedEpisodes));
    }
}
