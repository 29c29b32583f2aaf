/*
 * Round-robin turn driver: on each tick, once the current actor has no points left, it moves to
 * the next actor and resets that actor's spending.
 */
using System.Collections.Generic;
using Zenject;

namespace TurnManagement
{
    public class TurnManager : ITickable
    {
        private readonly List<ITurnBasedActor> actors = new List<ITurnBasedActor>();
        private int current;

        public void AddActor(ITurnBasedActor actor, bool isCurrent)
        {
            actors.Add(actor);
            if (isCurrent)
            {
                // Passing isCurrent makes this actor the current one and starts its turn fresh.
                current = actors.Count - 1;
                actor.NextTurn();
            }
        }

        public void Tick()
        {
            if (actors.Count == 0 || actors[current].AvailableActionPoints > 0)
            {
                return;
            }

            // With three actors and current at 2, the index wraps to (2+1)%3 = 0.
            current = (current + 1) % actors.Count;
            actors[current].NextTurn();
        }
    }
}
