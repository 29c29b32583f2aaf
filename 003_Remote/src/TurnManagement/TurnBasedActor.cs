/*
 * Counts the action points spent by child actions, including inactive ones, which Start finds
 * once, and reports what is left of the budget. NextTurn clears the count. Example: with 1 point
 * per turn, an action that spends 1 leaves 0 available.
 */
using UnityEngine;

namespace TurnManagement
{
    public class TurnBasedActor : MonoBehaviour, ITurnBasedActor
    {
        public int ActionPointsPerTurn = 1;

        public int ActionPointsUsed { get; private set; }

        public int AvailableActionPoints => ActionPointsPerTurn - ActionPointsUsed;

        private void Start()
        {
            foreach (var action in GetComponentsInChildren<ITurnBasedAction>(true))
            {
                action.ActionPerformedEventHandler += (sender, args) => ActionPointsUsed += args.ActionPoints;
            }
        }

        public void NextTurn()
        {
            ActionPointsUsed = 0;
        }
    }
}
