/*
 * Signal raised for an invalid login token. RefreshTokenRevoked is true only when the wrapped
 * exception's Message contains "revoked", and the null-conditional makes it false when the signal
 * was built without one.
 */
using Events;

namespace Remote.WAKExtensions.OAuth2.Signals
{
    public class LoginTokenInvalidSignal
    {
        private readonly WebRequestException webRequestException;

        public LoginTokenInvalidSignal(WebRequestException webRequestException)
        {
            this.webRequestException = webRequestException;
        }

        public LoginTokenInvalidSignal()
        {
        }

        public bool RefreshTokenRevoked => webRequestException?.Message.Contains("revoked") ?? false;
    }
}
