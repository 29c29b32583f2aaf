/*
 * An action that reports the action points it spends through an event.
 */
using System;

namespace TurnManagement
{
    public interface ITurnBasedAction
    {
        event EventHandler<ActionPerformedArgs> ActionPerformedEventHandler;
    }
}
