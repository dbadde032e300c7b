/*
 * Drives a unit's region choice through an ML-Agents policy on its player's turn. Each frame in
 * which the unit's player is current, Update reads the five job wages, records their minimum and
 * maximum, stores scaled wages and requests a decision. The policy's answer arrives in
 * OnActionReceived, which turns it into a region, rewards it by wage net of travel cost and scaled
 * by the wage range, confirms the move through Control and advances the turn. CollectObservations
 * supplies the inputs for each decision, and EndEpisodeUnit closes an episode with the player's
 * money as a running mean.
 */
using Unity.MLAgents;
using Unity.MLAgents.Sensors;
using Unity.MLAgents.Actuators;
using UnityEngine;

public class AgentUnit : Agent
{
    public GameManager gameManager;
    public Control control;
    public MarketPrice marketPriceClass;
    public Players playersClass;
    public Unit unit;
    public Regions jobRegions;
    float count;
    float sumReward;
    float[] wages = new float[5];
    float win;
    float lose;
    float max;
    float min;

    float X;
    float Z;
    int region;

    int region_0;
    int region_1;
    int region_2;
    int region_3;
    int region_4;
    int region_5;


    int max_id;

    private void Start()
    {

    }

    private void Update()
    {
        if (gameManager.GetCheckML())
        {
            if (unit.GetPlayerNo() == gameManager.GetCurrentPlayerNo())
            {
                wages[0] = marketPriceClass.GetJobWages(1);
                wages[1] = marketPriceClass.GetJobWages(2);
                wages[2] = marketPriceClass.GetJobWages(3);
                wages[3] = marketPriceClass.GetJobWages(4);
                wages[4] = marketPriceClass.GetJobWages(5);
                max = wages[0];
                min = wages[0];
                max_id = 0;
                // Both scans start from wages[0] and use <= and >=, so a tied top wage puts max_id
                // on the last such index, and all-equal wages leave min equal to max.
                for (int i = 0; i < wages.Length; i++)
                {
                    if (max <= wages[i])
                    {
                        max = wages[i];
                        max_id = i;
                    }

                    if (min >= wages[i])
                    {
                        min = wages[i];
                    }
                }
                // Observed wages are scaled by the top wage, not the range: with wages 10, 20, 30,
                // 40 and 50, region 3 observes (30 - 10) / 50 = 0.4.
                wages[0] = (marketPriceClass.GetJobWages(1) - min) / max;
                wages[1] = (marketPriceClass.GetJobWages(2) - min) / max;
                wages[2] = (marketPriceClass.GetJobWages(3) - min) / max;
                wages[3] = (marketPriceClass.GetJobWages(4) - min) / max;
                wages[4] = (marketPriceClass.GetJobWages(5) - min) / max;
                RequestDecision();
            }
        }
        else
        {
            // Outside ML mode, decisions are requested only while the round has not passed the
            // maximum turn.
            if (unit.GetPlayerNo() == gameManager.GetCurrentPlayerNo() && gameManager.GetRound() <= gameManager.GetMaxTurn())
            {
                wages[0] = marketPriceClass.GetJobWages(1);
                wages[1] = marketPriceClass.GetJobWages(2);
                wages[2] = marketPriceClass.GetJobWages(3);
                wages[3] = marketPriceClass.GetJobWages(4);
                wages[4] = marketPriceClass.GetJobWages(5);
                max = wages[0];
                min = wages[0];
                max_id = 0;
                for (int i = 0; i < wages.Length; i++)
                {
                    if (max <= wages[i])
                    {
                        max = wages[i];
                        max_id = i;
                    }

                    if (min >= wages[i])
                    {
                        min = wages[i];
                    }
                }
                wages[0] = (marketPriceClass.GetJobWages(1) - min) / max;
                wages[1] = (marketPriceClass.GetJobWages(2) - min) / max;
                wages[2] = (marketPriceClass.GetJobWages(3) - min) / max;
                wages[3] = (marketPriceClass.GetJobWages(4) - min) / max;
                wages[4] = (marketPriceClass.GetJobWages(5) - min) / max;
                RequestDecision();
            }
        }
    }

    public override void OnEpisodeBegin()
    {

    }

    /// <summary>
    /// Adds the owning player's money to a running total and logs the mean per episode; playerList
    /// is indexed from zero, so player number n is entry n - 1. After 1000 episodes both totals
    /// restart, so the log covers the current block.
    /// </summary>
    public void EndEpisodeUnit()
    {
        float Money = playersClass.playerList[unit.GetPlayerNo() - 1].GetComponent<Player>().GetMoney();
        sumReward += Money;
        count += 1;
        Debug.Log(unit.GetPlayerNo().ToString() + " --> " + (sumReward / count).ToString("0.00"));
        EndEpisode();
        if (count == 1000)
        {
            sumReward = 0;
            count = 0;
        }
    }

    public override void OnActionReceived(ActionBuffers actions)
    {
        // Action index i selects region i + 1.
        int action = actions.DiscreteActions[0];
        region = action + 1;
        // Region 5 at the sheriff stage one below the maximum is redrawn from 1 to 5 at most
        // twice, so region 5 can still result.
        if (region == 5 && gameManager.GetComponent<Sheriff>().GetSheriffStage() == gameManager.GetComponent<Sheriff>().GetSheriffMaxStage() - 1)
        {
            region = Random.Range(1, 6);
            if (region == 5)
            {
                region = Random.Range(1, 6);
            }
        }

        if (win + lose >= 1000)
        {
            win = 0;
            lose = 0;
        }
        float Reward;
        if (gameManager.GetRound() == 1)
        {
            // Round 1 charges no travel cost. When all wages are equal the range is taken as 1.
            Reward = (marketPriceClass.GetJobWages(region) - min) / (max == min ? 1 : max - min);
        }
        else
        {
            // Travel cost is divided by 24 before it is subtracted: with wages 10 to 50, target
            // wage 30 and route cost 12, the reward is (30 - 0.5 - 10) / 40 = 0.4875.
            Reward = (marketPriceClass.GetJobWages(region) - (control.RouteCostCheck(unit.GetCurrentRegion(), region) / 24f) - min) / (max == min ? 1 : max - min);
        }

        // Whether region 5 was chosen or redrawn, it still scores -1 at that sheriff stage.
        if (region == 5 && gameManager.GetComponent<Sheriff>().GetSheriffStage() == gameManager.GetComponent<Sheriff>().GetSheriffMaxStage() - 1)
        {

            Reward = -1;
        }

        AddReward(Reward);
        // Region and unit are set on Control before ConfirmMove, which acts on the current
        // selection, and only then does the turn pass on.
        control.SetSelectedRegion(region);
        control.SetSelectedUnit(unit);
        control.ConfirmMove();
        gameManager.NextTurn();
    }

    /// <summary>
    /// Sends 22 values in a fixed order: 5 wages, 6 region fields, 5 route costs, the sheriff stage
    /// and 5 crowd shares; the order and count must match the vector size the behaviour expects.
    /// </summary>
    public override void CollectObservations(VectorSensor sensor)
    {
        sensor.AddObservation(wages[0]);
        sensor.AddObservation(wages[1]);
        sensor.AddObservation(wages[2]);
        sensor.AddObservation(wages[3]);
        sensor.AddObservation(wages[4]);


        sensor.AddObservation(region_0);
        sensor.AddObservation(region_1);
        sensor.AddObservation(region_2);
        sensor.AddObservation(region_3);
        sensor.AddObservation(region_4);
        sensor.AddObservation(region_5);

        // Route costs from the current region use the same division by 24 as the reward.
        sensor.AddObservation(control.RouteCostCheck(unit.GetCurrentRegion(), 1) / 24f);
        sensor.AddObservation(control.RouteCostCheck(unit.GetCurrentRegion(), 2) / 24f);
        sensor.AddObservation(control.RouteCostCheck(unit.GetCurrentRegion(), 3) / 24f);
        sensor.AddObservation(control.RouteCostCheck(unit.GetCurrentRegion(), 4) / 24f);
        sensor.AddObservation(control.RouteCostCheck(unit.GetCurrentRegion(), 5) / 24f);


        // Dividing by the maximum stage plus one keeps this value below 1 while the stage does not
        // exceed the maximum.
        sensor.AddObservation((gameManager.GetComponent<Sheriff>().GetSheriffStage() / (gameManager.GetComponent<Sheriff>().GetSheriffMaxStage() + 1f)));
        // The number of people in each job region, as a share of the player count.
        sensor.AddObservation((jobRegions.locationRegion[0].GetComponent<Region>().GetAmountOfPeople() / (float)gameManager.GetNumberPlayer()));
        sensor.AddObservation((jobRegions.locationRegion[1].GetComponent<Region>().GetAmountOfPeople() / (float)gameManager.GetNumberPlayer()));
        sensor.AddObservation((jobRegions.locationRegion[2].GetComponent<Region>().GetAmountOfPeople() / (float)gameManager.GetNumberPlayer()));
        sensor.AddObservation((jobRegions.locationRegion[3].GetComponent<Region>().GetAmountOfPeople() / (float)gameManager.GetNumberPlayer()));
        sensor.AddObservation((jobRegions.locationRegion[4].GetComponent<Region>().GetAmountOfPeople() / (float)gameManager.GetNumberPlayer()));
    }
}
