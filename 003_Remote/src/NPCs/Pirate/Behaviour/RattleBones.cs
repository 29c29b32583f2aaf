/*
 * Turn-based pirate action that does nothing but report itself done, raising
 * ActionPerformedEventHandler with arguments 1 and true.
 */
using TenPN.DecisionFlex;
using System;
using TurnManagement;
using Action = TenPN.DecisionFlex.Action;

namespace NPCs.Pirate.Behaviour {
    public class RattleBones : Action, ITurnBasedAction
    {
        public override void Perform(IContext context)
        {
            // Raising is skipped when no handler is attached.
            if (ActionPerformedEventHandler != null)
            {
                ActionPerformedEventHandler(this, new ActionPerformedArgs(1, true));
            }
        }

        public event EventHandler<ActionPerformedArgs> ActionPerformedEventHandler;
    }
}
