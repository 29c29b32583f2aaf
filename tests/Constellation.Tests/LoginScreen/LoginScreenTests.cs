using System.Linq;
using App;
using LoginScreen.UpdateIndicator;
using TMPro;
using UnityEngine;
using Xunit;

namespace Constellation.Tests.LoginScreen
{
    public class LoginScreenTests
    {
        private static string Text(string name) =>
            Object.FindObjectsOfType<TMP_Text>().FirstOrDefault(t => t.name == name && t.gameObject.activeInHierarchy)?.text;

        [Fact]
        public void WrongPasswordShowsTheInvalidCredentialsMessage()
        {
            using var game = new GameSession();
            game.LogIn("lea", "nope");
            game.Until(() => game.Shows("PopupText"), "the error message");
            Assert.Equal(I2.Loc.LocalizationManager.GetTranslation("Error_InvalidCredentials"), Text("PopupText"));
        }
    }
}
