/*
 * Checks that NoInternetExceptionCommand holds back every caller: with the server stopped, two
 * Execute calls are made and neither promise settles while the no-internet popup shows for 60
 * frames.
 */
using Remote.ExceptionCommands;
using Xunit;

namespace Constellation.Tests.Web
{
    public class NoInternetTests
    {
        [Fact]
        public void EveryCallThatMeetsTheNoInternetPopupWaitsForTheConnection()
        {
            using var game = new GameSession();
            game.Until(() => game.Shows("usernameInput"), "the login screen");
            game.Server.StopAsync().Wait();
            var noInternet = game.Resolve<NoInternetExceptionCommand>();
            var settled = 0;
            noInternet.Execute().Then(() => settled++);
            noInternet.Execute().Then(() => settled++);
            game.Until(() => game.Shows("NoInternetPopup(Clone)"), "the no-internet popup");
            game.Frames(60);
            Assert.Equal(0, settled);
        }
    }
}
