/*
 * Command contract whose Execute returns a promise of an OAuth access token.
 */
using Remote.WAKExtensions.OAuth2.Models;
using RSG;

namespace Remote.WAKExtensions.OAuth2
{
    public interface IGetAccessTokenCommand
    {
        IPromise<OAuthAccessToken> Execute();
    }
}
