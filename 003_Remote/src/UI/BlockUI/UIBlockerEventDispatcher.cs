/*
 * Relay that raises UIBlockedEvent or UIUnblockedEvent when a blocker manager calls UIBlocked or
 * UIUnblocked; with no subscribers, nothing happens.
 */
using System;

namespace UI.BlockUI
{
    public class UIBlockerEventDispatcher
    {
        public event EventHandler UIBlockedEvent;
        public event EventHandler UIUnblockedEvent;

        public void UIBlocked()
        {
            UIBlockedEvent?.Invoke(this, EventArgs.Empty);
        }

        public void UIUnblocked()
        {
            UIUnblockedEvent?.Invoke(this, EventArgs.Empty);
        }
    }
}
