/*
 * Blocker manager whose shield is a UiShield created with hideEverything set to true, which places
 * it on canvas sorting order 3 instead of 1.
 */
namespace UI.BlockUI
{
    public class UIShieldManager : BaseUIBlockerManager
    {
        private readonly UiShield.Factory uiShieldFactory;

        public UIShieldManager(UiShield.Factory uiShieldFactory, UIBlockerEventDispatcher eventDispatcher) : base(eventDispatcher)
        {
            this.uiShieldFactory = uiShieldFactory;
        }


        protected override IUIBlocker CreateShield()
        {
           return uiShieldFactory.Create(true);
        }
    }
}
