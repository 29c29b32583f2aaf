/*
 * Calls the login layer directly instead of through clicks. Each returned promise is settled while
 * the game keeps running frames, and the outcome is then checked on the resolved login manager and
 * classroom cache.
 */
using System;
using Events;
using LoginScreen.Command;
using Remote;
using RSG;
using Users;
using Xunit;

namespace Constellation.Tests.Web
{
    public class LoginManagerTests
    {
        /// <summary>
        /// Then and Catch record whichever outcome arrives, and Until keeps frames running until
        /// one does. A promise that never settles fails the test at that wait, and on rejection the
        /// returned value stays default.
        /// </summary>
        private static T Settle<T>(GameSession game, IPromise<T> promise, out Exception rejection)
        {
            T value = default;
            Exception error = null;
            var settled = false;
            promise.Then(v => { value = v; settled = true; }).Catch(e => { error = e; settled = true; });
            game.Until(() => settled, "the login to settle");
            rejection = error;
            return value;
        }

        [Fact]
        public void StudentLogsInWithPasswordGrantLoginTokenHerUserAndClassrooms()
        {
            using var game = new GameSession();
            game.Until(() => game.Shows("usernameInput"), "the login screen");
            game.Frames(60);
            var login = game.Resolve<LoginCommand>();
            login.UserName = "lea";
            login.Password = "lea123";

            var player = Settle(game, login.Execute(), out var error);

            Assert.Null(error);
            Assert.Equal(2, player.ID);
            Assert.False(player.IsManager);
            var loginManager = game.Resolve<ILoginManager>();
            Assert.True(loginManager.LoggedIn);
            Assert.False(string.IsNullOrEmpty(loginManager.LoginToken));
            Assert.Equal(10, game.Resolve<ClassroomCache>().CurrentClassroom.ID);
        }

        [Fact]
        public void WrongPasswordIsRefusedAsInvalidCredentials()
        {
            using var game = new GameSession();
            var loginManager = game.Resolve<ILoginManager>();

            Settle(game, loginManager.AuthenticateUser("lea", "wrong"), out var error);

            // The rejection must be an OAuthException with the invalid-credentials type, not just
            // any failure.
            Assert.Equal(OAuthErrorType.InvalidCredentials, Assert.IsType<OAuthException>(error).OAuthErrorType);
            Assert.False(loginManager.LoggedIn);
        }
    }
}
