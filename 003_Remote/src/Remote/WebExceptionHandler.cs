/*
 * Chooses one command to show a failed web request and returns that command's promise. OAuth
 * errors resolve at once with nothing shown. Otherwise the checks run in a fixed order, and the
 * first command whose ShouldDisplay accepts the exception runs: no internet, unauthorized,
 * forbidden, the caller's custom commands in array order, a server-provided message, and finally
 * the fallback, which needs no check.
 */
using Events;
using Remote.ExceptionCommands;
using RSG;
using UI;
using Utils;
using Zenject;

namespace Remote
{
	public class WebExceptionHandler : IWebExceptionHandler
	{
		private readonly FallbackExceptionCommand fallback;
		private readonly ForbiddenExceptionCommand forbidden;
		private readonly NoInternetExceptionCommand noInternet;
		private readonly UnauthorizedExceptionCommand unauthorized;
		private readonly ServerProvidedMessageCommand serverProvidedMessage;

		public WebExceptionHandler([InjectOptional] UnauthorizedExceptionCommand unauthorized,
		                           ForbiddenExceptionCommand forbidden,
		                           NoInternetExceptionCommand noInternet,
		                           ServerProvidedMessageCommand serverProvidedMessage,
		                           FallbackExceptionCommand fallback)
		{
			this.unauthorized = unauthorized;
			this.forbidden = forbidden;
			this.noInternet = noInternet;
			this.serverProvidedMessage = serverProvidedMessage;
			this.fallback = fallback;
		}

		public IPromise DisplayWebRequestException(WebRequestException ex,
		                                           WebExceptionButtons buttons,
		                                           params IWebExceptionCommand[] customCommands)
		{
			if (ex is OAuthException)
			{
				return PromiseUtil.Resolve();
			}

			// The no-internet command is run without the exception or the buttons.
			if (noInternet.ShouldDisplay(ex))
				return noInternet.Execute();
			if (unauthorized.ShouldDisplay(ex))
				return unauthorized.Execute(ex, buttons);
			if (forbidden.ShouldDisplay(ex))
				return forbidden.Execute(ex, buttons);

			// Custom commands rank below the built-in connection and access checks but above the
			// server message.
			foreach (var c in customCommands)
			{
				if (c.ShouldDisplay(ex))
				{
					return c.Execute(ex, buttons);
				}
			}

			if (serverProvidedMessage.ShouldDisplay(ex))
				return serverProvidedMessage.Execute(ex, buttons);

			return fallback.Execute(ex, buttons);
		}
	}
}
