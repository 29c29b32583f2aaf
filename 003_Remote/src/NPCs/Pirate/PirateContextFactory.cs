/*
 * Builds the decision context a pirate NPC scores its actions against. Each call of AllContexts
 * puts the action points left on this object's TurnBasedActor into the NPC dictionary, and the
 * player character plus its distance from the parent IsoObject into the player dictionary, under
 * names set in the inspector. Both dictionaries go into one hierarchical context, player data
 * first, and a fresh list is returned each time.
 */
using TenPN.DecisionFlex;
using IsoTools;
using TurnManagement;
using UnityEngine;
using WorldObject.Player;
using Zenject;

namespace NPCs.Pirate
{
    public class PirateContextFactory : ContextFactory
    {
        [SerializeField]
        private string playerDistanceContextName = "PlayerDistance";
        [SerializeField]
        private string playerObjectContextName = "Player";

        private IsoObject parentIsoObjectCache;

        private TurnBasedActor parentTurnBasedActorCache;

        private IPlayerCharacter playerCharacter;

        private IsoObject ParentIsoObject
        {
            get
            {
                // Looked up on the parent transform on first use and cached; the parent must carry
                // an IsoObject.
                return parentIsoObjectCache ?? (parentIsoObjectCache = transform.parent.GetComponent<IsoObject>());
            }
        }

        private TurnBasedActor ParentTurnBasedActor
        {
            get
            {
                // Unlike the IsoObject, read from this object itself rather than its parent.
                return parentTurnBasedActorCache ?? (parentTurnBasedActorCache = transform.GetComponent<TurnBasedActor>());
            }
        }

        [Inject]
        public void Construct(IPlayerCharacter playerCharacter)
        {
            this.playerCharacter = playerCharacter;
        }

        public override System.Collections.Generic.IList<IContext> AllContexts(Logging loggingSetting)
        {
            var output = new System.Collections.Generic.List<IContext>();
           
            // NPC data
            var npcData = new ContextDictionary();
            npcData.SetContext("ActionPointsRemaining", ParentTurnBasedActor.AvailableActionPoints);

            // Player data
            var playerData = new ContextDictionary();
            float distance = Vector3.Distance(ParentIsoObject.position, playerCharacter.Position);
            playerData.SetContext(playerObjectContextName, playerCharacter);
            playerData.SetContext(playerDistanceContextName, distance);

            var hierarchicalContext = new HierarchicalContext(playerData, npcData);
            output.Add(hierarchicalContext);

            return output;
        }
    }
}
