/*
 * Keeps at most one blocker on screen at a time, reports each block and unblock through the shared
 * dispatcher, and leaves CreateShield to subclasses. A block that is flagged as the main shield
 * ignores later UnblockUi calls unless they pass destroyMainShield.
 */
namespace UI.BlockUI
{
    public abstract class BaseUIBlockerManager
    {
        public bool IsShieldActive { get; private set; }
        public IUIBlocker UIBlocker { get; private set; }

        private readonly UIBlockerEventDispatcher eventDispatcher;

        private bool mainShieldShown;

        protected BaseUIBlockerManager(UIBlockerEventDispatcher eventDispatcher)
        {
            this.eventDispatcher = eventDispatcher;
        }

        public void BlockUi(bool isMainShield = false)
        {
            mainShieldShown = isMainShield || mainShieldShown;

            // A second call while already blocked only upgrades the flag: BlockUi() followed by
            // BlockUi(true) keeps one blocker, which a plain UnblockUi() leaves in place.
            if (IsShieldActive)
            {
                return;
            }

            IsShieldActive = true;
            mainShieldShown = isMainShield;

            // Any previous blocker is hidden before a new one is created and stored.
            UIBlocker?.Hide();
            eventDispatcher.UIBlocked();
            UIBlocker = CreateShield();
        }

        protected abstract IUIBlocker CreateShield();

        public void UnblockUi(bool destroyMainShield = false)
        {
            if (mainShieldShown && !destroyMainShield)
            {
                return;
            }

            IsShieldActive = false;
            mainShieldShown = false;

            eventDispatcher.UIUnblocked();
            UIBlocker?.Hide();
            UIBlocker = null;
        }
    }
}
