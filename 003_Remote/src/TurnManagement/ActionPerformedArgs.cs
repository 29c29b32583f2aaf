/*
 * Event data for a performed action: the points it spent and whether it completed.
 */
using System;

namespace TurnManagement
{
    public class ActionPerformedArgs : EventArgs
    {
        public readonly int ActionPoints;
        public readonly bool Completed;

        public ActionPerformedArgs(int actionPoints, bool completed)
        {
            ActionPoints = actionPoints;
            Completed = completed;
        }
    }
}
