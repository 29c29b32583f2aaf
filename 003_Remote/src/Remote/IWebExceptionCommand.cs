/*
 * Decides whether a web request exception should be displayed and runs its handling with chosen
 * buttons.
 */
using RSG;
using Events;
using UI;

namespace Remote
{
	public interface IWebExceptionCommand
	{
		bool ShouldDisplay(WebRequestException ex);
		IPromise Execute(WebRequestException ex, WebExceptionButtons buttons = WebExceptionButtons.Close);
	}
}
