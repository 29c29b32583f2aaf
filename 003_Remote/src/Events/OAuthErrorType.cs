/*
 * Kinds of OAuth token, credential and client failures, plus Generic.
 */
namespace Events
{
	public enum OAuthErrorType
	{
		TokenRevoked,
		TokenExpired,
		TokenInvalid,
		InvalidCredentials,
		InvalidClient,
		MissingToken,
		Generic
	}
}
