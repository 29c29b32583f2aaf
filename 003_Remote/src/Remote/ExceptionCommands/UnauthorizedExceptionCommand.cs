/*
 * Handles 401 responses by showing a localized unauthorized message and then logging the user out.
 * The caller's buttons value is ignored because the dialog always offers Logout. After the dialog
 * resolves, the UI is unblocked, logout runs, and the returned promise is rejected.
 */
using Events;
using UI;
using RSG;
using static I2.Loc.LocalizationManager;
using static Utils.PromiseUtil;

namespace Remote.ExceptionCommands
{
    public class UnauthorizedExceptionCommand : IWebExceptionCommand
    {
        private readonly ILoginManager            loginManager;
        private readonly UI.BlockUI.StillLoaderManager stillLoaderManager;
        private readonly IUIManager               uiManager;

        public UnauthorizedExceptionCommand(IUIManager uiManager, ILoginManager loginManager, UI.BlockUI.StillLoaderManager stillLoaderManager)
        {
            this.uiManager    = uiManager;
            this.loginManager = loginManager;
            this.stillLoaderManager = stillLoaderManager;
        }

        public bool ShouldDisplay(WebRequestException ex) => (int)ex.StatusCode == 401;

        public IPromise Execute(WebRequestException ex,
            WebExceptionButtons buttons = WebExceptionButtons.Quit)
        {
            var message = GetTranslation("UnauthorizedErrorMessage", true, 0, true, false);
            return uiManager.ShowErrorMessage(message, WebExceptionButtons.Logout)
                .Then(() =>
                {
                    stillLoaderManager.UnblockUi(destroyMainShield: false);
                    loginManager.Logout();
                    // Throwing inside Then rejects the chained promise with UserDenyException, so
                    // callers waiting on Execute see a failure even though logout completed.
                    throw new UserDenyException();
                });
        }
    }
}
