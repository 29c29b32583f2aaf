/*
 * Turns token-failure signals into an error dialog followed by a logout. The constructor
 * subscribes one handler per signal type on the SignalBus, and Dispose removes both, so the
 * handlers react only between construction and disposal. Each handler shows a localized message
 * with a Close button and calls Logout once the dialog's promise resolves.
 */
using System;
using Remote.WAKExtensions.OAuth2.Signals;
using UI;
using Zenject;

namespace Remote.WAKExtensions.OAuth2
{
    public class AccessTokenRevokedHandler : IDisposable
    {
        private readonly ILoginManager loginManager;
        private readonly SignalBus signalBus;
        private readonly IUIManager uiManager;

        public AccessTokenRevokedHandler(SignalBus signalBus, IUIManager uiManager, ILoginManager loginManager)
        {
            this.signalBus = signalBus;
            this.uiManager = uiManager;
            this.loginManager = loginManager;

            this.signalBus.Subscribe<AccessTokenFailedSignal>(OnAccessTokenRevoked);
            this.signalBus.Subscribe<LoginTokenInvalidSignal>(OnLoginTokenFailed);
        }

        public void Dispose()
        {
            // TryUnsubscribe does not throw when the handler is not subscribed, so disposing twice
            // is harmless.
            signalBus.TryUnsubscribe<AccessTokenFailedSignal>(OnAccessTokenRevoked);
            signalBus.TryUnsubscribe<LoginTokenInvalidSignal>(OnLoginTokenFailed);
        }

        private void OnLoginTokenFailed(LoginTokenInvalidSignal obj)
        {
            // A login-token failure always shows the revoked-token text, with no other choice of
            // message.
            uiManager.ShowErrorMessage(I2.Loc.LocalizationManager.GetTranslation("AccessTokenRevokedError"), WebExceptionButtons.Close).Then(() => { loginManager.Logout(); });
        }

        private void OnAccessTokenRevoked(AccessTokenFailedSignal signal)
        {
            // The text depends on RefreshTokenRevoked: true picks the revoked-token key, false the
            // generic one, and the logout follows in both cases.
            uiManager.ShowErrorMessage(
                    signal.RefreshTokenRevoked
                        ? I2.Loc.LocalizationManager.GetTranslation("AccessTokenRevokedError")
                        : I2.Loc.LocalizationManager.GetTranslation("GenericAccessTokenError"), WebExceptionButtons.Close)
                .Then(() => { loginManager.Logout(); });
        }
    }
}
