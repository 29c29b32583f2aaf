/*
 * Blocker manager whose shield is a StillLoader from the Zenject factory, so unblocking fades the
 * loader out before it is destroyed.
 */
namespace UI.BlockUI
{
    public class StillLoaderManager : BaseUIBlockerManager
    {
        private readonly StillLoader.Factory stillLoaderFactory;

        public StillLoaderManager(StillLoader.Factory stillLoaderFactory, UIBlockerEventDispatcher eventDispatcher) : base(eventDispatcher)
        {
            this.stillLoaderFactory = stillLoaderFactory;
        }

        protected override IUIBlocker CreateShield()
        {
           return stillLoaderFactory.Create();
        }
    }
}
