/*
 * Signal for a failed access-token request. RefreshTokenRevoked is true only when the wrapped
 * exception's Hint contains "revoked", and it is false when the signal was built without an
 * exception.
 */
using Events;

namespace Remote.WAKExtensions.OAuth2.Signals
{
    public class AccessTokenFailedSignal
    {
        private readonly OAuthException oAuthException;

        public AccessTokenFailedSignal(OAuthException oAuthException)
        {
            this.oAuthException = oAuthException;
        }

        public AccessTokenFailedSignal()
        {
        }

        public bool RefreshTokenRevoked => oAuthException?.Hint.Contains("revoked") ?? false;
    }
}
