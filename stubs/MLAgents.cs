// Stand-in for ML-Agents, in place of its trainer and of a trained model, neither of which is in
// this project: each frame, before the Updates, an agent that requested a decision is asked for its
// observations and gets an action drawn at random on its one discrete branch.
using System.Collections.Generic;
using Unity.MLAgents.Actuators;
using Unity.MLAgents.Sensors;
using UnityEngine;

namespace Unity.MLAgents
{
    public class Agent : MonoBehaviour
    {
        // The size of the one discrete branch, as the agent's object sets it.
        public int discreteBranchSize = 1;
        float reward;

        public int CompletedEpisodes { get; private set; }

        public void RequestDecision()
        {
            if (!Engine.decisions.Contains(this)) Engine.decisions.Add(this);
        }

        public void AddReward(float increment) => reward += increment;

        public float GetCumulativeReward() => reward;

        public void EndEpisode()
        {
            CompletedEpisodes++;
            reward = 0;
            OnEpisodeBegin();
        }

        public virtual void OnEpisodeBegin() { }

        public virtual void CollectObservations(VectorSensor sensor) { }

        public virtual void OnActionReceived(ActionBuffers actions) { }

        internal void Decide()
        {
            CollectObservations(new VectorSensor());
            OnActionReceived(new ActionBuffers(new[] { UnityEngine.Random.Range(0, discreteBranchSize) }));
        }
    }
}

namespace Unity.MLAgents.Sensors
{
    public class VectorSensor
    {
        public readonly List<float> observations = new List<float>();

        public void AddObservation(float observation) => observations.Add(observation);
    }
}

namespace Unity.MLAgents.Actuators
{
    public readonly struct ActionBuffers
    {
        public ActionBuffers(int[] discreteActions) => DiscreteActions = discreteActions;

        public int[] DiscreteActions { get; }
    }
}
