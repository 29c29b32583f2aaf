/*
 * Builds the decision context for a friendly NPC: a single hierarchical context made of an empty
 * NPC dictionary and a player dictionary holding only pointFive set to 1.
 */
using TenPN.DecisionFlex;
using System.Collections.Generic;
using Zenject;

namespace NPCs.Friendly
{
    public class FriendlyContextFactory : ContextFactory
    {
        [Inject]
        public void Construct()
        {
        }

        public override IList<IContext> AllContexts(Logging loggingSetting)
        {
            var output = new List<IContext>();

            // NPC data
            var npcData = new ContextDictionary();

            // Player data
            var playerData = new ContextDictionary();
            playerData.SetContext("pointFive", 1);

            // Player data goes first, in the same order as the pirate factory uses.
            var hierarchicalContext = new HierarchicalContext(playerData, npcData);
            output.Add(hierarchicalContext);

            return output;
        }
    }
}
