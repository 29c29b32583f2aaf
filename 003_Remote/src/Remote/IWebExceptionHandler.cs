/*
 * Displays a web request exception with given buttons and optional custom commands, as a promise.
 */
using RSG;
using Events;
using UI;

namespace Remote
{
	public interface IWebExceptionHandler
	{
		IPromise DisplayWebRequestException(WebRequestException ex, WebExceptionButtons buttons, params IWebExceptionCommand[] customCommands);
	}
}
