/*
 * Exposes an OAuth operation's grant type and the fault it produced.
 */
using hg.ApiWebKit.OAuthInterceptor.models;

namespace Remote.WAKExtensions.OAuth2.Operations
{
	public interface IOAuthFaultOperation
	{
		string GrantType { get; }
		OAuthFault Fault { get; }
	}
}
