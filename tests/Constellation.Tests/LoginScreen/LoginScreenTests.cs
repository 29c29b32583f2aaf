/*
 * Drives the login screen through GameSession as a player would, with "type" and "click" commands
 * aimed at named objects. It waits with Until for a view, a text or a condition, and with Frames
 * for a fixed number of frames. Results are checked in models resolved from the container, in the
 * fake server's Store, in PlayerPrefs or in captured console output. Says compares a field with
 * the translation of a term in the current language, so the checks hold in either language. Open
 * and Wait give each view 30 frames after it appears before the next input.
 */
using System;
using System.IO;
using System.Linq;
using Demo;
using Guest.Service;
using LoginScreen;
using LoginScreen.LanguageToggle;
using LoginScreen.LoginFlow;
using LoginScreen.UpdateIndicator;
using Remote.Family;
using TMPro;
using UnityEngine;
using Xunit;
using Zenject;
using Object = UnityEngine.Object;

namespace Constellation.Tests.LoginScreen
{
    /// <summary>The login screen's jobs, typed as a player types them.</summary>
    public class LoginScreenTests
    {
        /// <summary>
        /// Returns null when no active text has that name, which is what the error test relies on
        /// to show that no popup message appeared; when several active texts share the name, the
        /// last one found is used.
        /// </summary>
        private static string Text(string name) =>
            Object.FindObjectsOfType<TMP_Text>().LastOrDefault(t => t.name == name && t.gameObject.activeInHierarchy)?.text;

        /// <summary>
        /// Looks the term up in the current language, so expected texts follow a language switch
        /// made during a test.
        /// </summary>
        private static string Term(string term) => I2.Loc.LocalizationManager.GetTranslation(term);

        /// <summary>
        /// The popup model is bound in the LoginPopup's own GameObjectContext, so it is resolved
        /// from that subcontainer and not through game.Resolve.
        /// </summary>
        private static LoginPopupModel Popup => Object.FindObjectOfType<LoginPopup>().GetComponent<GameObjectContext>().Container.Resolve<LoginPopupModel>();

        private static void Says(GameSession game, string field, string term) =>
            game.Until(() => Text(field) == Term(term), "the message " + term);

        /// <summary>
        /// The 30 extra frames after the view first shows let it settle before the caller types or
        /// clicks into it.
        /// </summary>
        private static void Wait(GameSession game, string view)
        {
            game.Until(() => game.Shows(view), view);
            game.Frames(30);
        }

        /// <summary>
        /// The button gets its own wait plus 30 frames before the click, then the target view is
        /// awaited the same way.
        /// </summary>
        private static void Open(GameSession game, string button, string view)
        {
            Wait(game, button);
            game.Frames(30);
            game.Do("click " + button);
            Wait(game, view);
        }

        [Fact]
        public void StartMakesTheAppInitializerAndShowsTheLoginScreen()
        {
            // Setting -1 first means the 45 checked below can only come from the startup code.
            Application.targetFrameRate = -1;
            using var game = new GameSession();
            game.Until(() => game.Shows("usernameInput"), "the login fields");
            // The frame rate is checked only once the login fields are shown, by which point
            // startup has run.
            Assert.Equal(45, Application.targetFrameRate);
            Assert.True(game.Shows("LoginScreenCanvas"));
            Assert.False(EngineLoop.QuitRequested);
        }

        [Fact]
        public void MajorUpdateShowsTheIndicatorWhoseButtonQuits()
        {
            using var game = new GameSession();
            // The update check compares against the Store's client_version setting; with 2.0.0 the
            // indicator is shown in place of the login fields.
            game.Store.Settings["client_version"] = "2.0.0";
            game.Until(() => game.Shows("downloadBtn"), "the major-update indicator");
            Assert.False(game.Shows("usernameInput"));
            game.Do("click downloadBtn");
            // The indicator's button asks the engine loop to quit instead of continuing to the
            // login.
            Assert.True(EngineLoop.QuitRequested);
        }

        [Fact]
        public void MinorUpdateStillOpensTheLogin()
        {
            using var game = new GameSession();
            game.Store.Settings["client_version"] = "1.1.0";
            game.Until(() => game.Shows("usernameInput"), "the login fields");
            // With 1.1.0 the login still opens, and the update manager records the update as
            // MINOR.
            Assert.Equal(ClientUpdateManager.UpdateType.MINOR, game.Resolve<ClientUpdateManager>().Update.UpdateType);
        }

        [Fact]
        public void TheLoginScreenOpensDuringASeasonalEvent()
        {
            // The remote settings JSON turns the halloween flag on, and the event manager is
            // expected to pick it as the current event.
            using var game = new GameSession(remoteSettings: "{\"event.halloween\": true}");
            game.Until(() => game.Shows("usernameInput"), "the login fields");
            Assert.Equal(ScheduledEvent.ScheduledEvent.Halloween, game.Resolve<ScheduledEvent.ScheduledEventManager>().CurrentEvent);
        }

        [Fact]
        public void TeacherLogsInAndEntersTheMainMenu()
        {
            using var game = new GameSession();
            game.LogIn("prof", "prof123");
            game.Until(() => game.Shows("doneBtn"), "the news");
            Assert.True(game.Resolve<LoginScreenModel>().LoggedInUser.IsManager);
            game.Do("click doneBtn");
            game.Until(() => game.Scene == "MainMenu", "the main menu");
        }

        [Fact]
        public void LoginErrorsGiveTheirMessages()
        {
            using var game = new GameSession();
            // With an empty password, 30 frames pass with no popup text and no logged-in user;
            // only the wrong password typed next produces Error_InvalidCredentials.
            game.LogIn("lea", "");
            game.Frames(30);
            Assert.Null(Text("PopupText"));
            Assert.Null(game.Resolve<LoginScreenModel>().LoggedInUser);

            game.Do("type passwordInput nope");
            game.Do("click confirmButton");
            Says(game, "PopupText", "Error_InvalidCredentials");
            Assert.Null(game.Resolve<LoginScreenModel>().LoggedInUser);
        }

        [Fact]
        public void ForgotPasswordShowsItsInfoAndGoesBack()
        {
            using var game = new GameSession();
            Open(game, "forgotPasswordBtn", "ForgotPasswordPrefab(Clone)");
            Assert.Equal(LoginPopupModel.LoginPopupState.ForgotPassword, Popup.CurrentState);
            game.Do("click backBtn");
            Assert.Equal(LoginPopupModel.LoginPopupState.LoginStart, Popup.CurrentState);
        }

        [Fact]
        public void StudentJoinsAClassWithItsCodeAfterLogin()
        {
            using var game = new GameSession();
            game.LogIn("lea", "lea123");
            game.Until(() => game.Shows("doneBtn"), "the news");
            // The state is set directly on the popup model to reach the class-code panel after
            // login without going through the news.
            Popup.CurrentState = LoginPopupModel.LoginPopupState.NoClassroomAvailable;
            Wait(game, "studentPanel");
            // The not-found message is awaited after typing alone, with no click, so the code is
            // checked as it is typed.
            game.Do("type textInput NOPE42");
            Says(game, "PopupText", "create_account_classroom_not_found");
            game.Do("type textInput PRIVE7");
            game.Frames(30);
            game.Do("click confirmBtn");
            // StatusIn returns non-null once user 2 has any status in class 11, the class this
            // test expects code PRIVE7 to join.
            game.Until(() => game.Store.StatusIn(game.Store.Classrooms.Single(c => (int)c["id"] == 11), 2) != null, "Léa in class 11");
        }

        [Fact]
        public void StudentCreatesAnAccountThroughAllSteps()
        {
            using var game = new GameSession();
            Open(game, "createAccountBtn", "studentBtn");
            game.Do("click studentBtn");
            Open(game, "noBtn", "codeInput");
            game.Do("type textInput OURS24");
            game.Frames(30);
            game.Do("click confirmBtn");
            Wait(game, "createStudentDisplayNamePrefab(Clone)");
            // "Nina" is refused, since the text field stays on screen after confirm; "Ninette" is
            // accepted and moves on to the username step.
            game.Do("type textField Nina");
            game.Do("click confirmBtn");
            Assert.True(game.Shows("textField"));
            game.Do("type textField Ninette");
            game.Do("click confirmBtn");
            Wait(game, "createStudentUsernamePrefab(Clone)");
            // A hyphen in "Nina-26" must raise formError_username_alphanumeric; "ninette" then
            // passes.
            game.Do("type textInput Nina-26");
            game.Do("click confirmBtn");
            Says(game, "PopupText", "formError_username_alphanumeric");
            game.Do("type textInput ninette");
            game.Frames(30);
            game.Do("click confirmBtn");
            Open(game, "generatePasswordButton", "passwordField");
            // The password is generated asynchronously, so the test waits for the field to be
            // non-empty before confirming.
            game.Until(() => Object.FindObjectsOfType<TMP_InputField>().Any(f => f.name == "passwordField" && f.text != ""), "the generated password");
            Open(game, "confirmBtn", "createStudentSaveCredentialsPrefab(Clone)");
            game.Do("click doneBtn");
            game.Until(() => game.Shows("loginBtn"), "the finish step");
            var user = game.Store.UserNamed("ninette");
            Assert.Equal("Ninette", (string)user["displayName"]);
            // The account must carry the display name from the second step and be CONFIRMED in
            // class 10, the class reached with code OURS24.
            Assert.Equal("CONFIRMED", game.Store.StatusIn(game.Store.Classrooms.Single(c => (int)c["id"] == 10), (int)user["id"]));
        }

        [Fact]
        public void TeacherAccountLinkOpensTheSignupPage()
        {
            using var game = new GameSession();
            Open(game, "createAccountBtn", "teacherBtn");
            Open(game, "teacherBtn", "teacherPlatformButton");
            // The link opening writes an "OpenURL: " line to the console, so output is captured
            // here and restored in finally even if the click throws.
            var output = Console.Out;
            var opened = new StringWriter();
            Console.SetOut(opened);
            try { game.Do("click teacherPlatformButton"); } finally { Console.SetOut(output); }
            // The expected address is itself a localized term, so it is compared with the
            // translation for the current language.
            Assert.Equal("OpenURL: " + Term("create_teacheraccount_url"), opened.ToString().Trim());
        }

        [Fact]
        public void GuestJoinsAPublicClassButNotAPrivateOrUnknownOne()
        {
            using var game = new GameSession();
            Open(game, "guestBtn", "accessCodeInput");
            // PRIVE7 is expected to be refused as private and NOPE42 as unknown; each error popup
            // is closed with ConfirmButton before the next try.
            game.Do("type accessCodeInput PRIVE7");
            game.Do("click confirmBtn");
            Says(game, "MainTextField", "login_screen_error_private_class");
            game.Do("click ConfirmButton");
            game.Do("type accessCodeInput NOPE42");
            game.Do("click confirmBtn");
            Says(game, "MainTextField", "login_screen_error_invalid_class_code");
            game.Do("click ConfirmButton");
            // The lower-case "ours24" is accepted, so the guest's code is expected to match
            // regardless of case.
            game.Do("type accessCodeInput ours24");
            game.Do("click confirmBtn");
            game.Until(() => game.Scene == "MainMenu", "the main menu");
            // Passes only if the container has a GuestUser bound after a guest enters the main
            // menu.
            Assert.IsType<GuestUser>(game.Resolve<GuestUser>());
        }

        [Fact]
        public void DemoSlidesLeadToTheMainMenuInDemoMode()
        {
            using var game = new GameSession();
            Open(game, "demoBtn", "finishBtn");
            // The slides must include the localized demo slide text before finish leads on in demo
            // mode.
            Assert.Contains(Object.FindObjectsOfType<TMP_Text>(), t => t.text == Term("login_screen_demo_slide"));
            game.Do("click finishBtn");
            game.Until(() => game.Scene == "MainMenu", "the main menu");
            Assert.True(game.Resolve<DemoManager>().DemoMode);
        }

        [Fact]
        public void FamilyModeActivatesAddsPicksRemovesAndDeactivates()
        {
            using var game = new GameSession();
            // prof's credentials connect family mode, which is then activated without requiring
            // passwords; the list then holds only prof.
            Open(game, "toggleFamilyBtn", "familyConnectPrefab(Clone)");
            game.Do("type usernameInput prof");
            game.Do("type passwordInput prof123");
            game.Do("click confirmButton");
            Open(game, "activateBtn", "dontRequirePasswordBtn");
            game.Do("click dontRequirePasswordBtn");
            Open(game, "backToMenuBtn", "newUserBtn");
            var family = game.Resolve<FamilyModeModel>();
            Assert.True(family.Enabled);
            Assert.Equal("prof", family.FamilyUsers.Single().Username);

            Open(game, "newUserBtn", "usernameInput");
            game.Do("type usernameInput lea");
            game.Do("type passwordInput lea123");
            game.Do("click confirmButton");
            game.Until(() => family.FamilyUsers.Count == 2, "Léa added");
            // The family list is persisted under the FamilyMode-Model key, and it must contain
            // Léa's display name once she is added.
            Assert.Contains("Léa", PlayerPrefs.GetString("FamilyMode-Model"));

            // A wrong password on the chosen family member gives the invalid-credentials message;
            // prof123 then logs in user 1.
            game.Do("click familyUserBtnPrefab(Clone)");
            Wait(game, "inputPassField");
            game.Do("type inputPassField nope");
            game.Do("click confirmPasswordBtn");
            Says(game, "PopupText", "Error_InvalidCredentials");
            game.Do("type inputPassField prof123");
            game.Do("click confirmPasswordBtn");
            game.Until(() => game.Shows("doneBtn"), "the news after the family login");
            Assert.Equal(1, game.Resolve<LoginScreenModel>().LoggedInUser.ID);

            var controller = game.Resolve<FamilyModeController>();
            // Removal here takes the username and an empty string, leaving just one member.
            controller.RemoveUser("lea", "");
            Assert.Single(family.FamilyUsers);
            controller.DisableFamilyMode();
            Assert.False(family.Enabled);
            // The enabled flag is persisted as the string "False", not as a number.
            Assert.Equal("False", PlayerPrefs.GetString("FamilyMode-Enabled"));
        }

        [Fact]
        public void NewsShowTheRemoteTextThenTheNewsBundlePopupAndRememberBoth()
        {
            using var game = new GameSession();
            // The content is written to RemoteSettings.json and ForceUpdate reloads it, so the
            // news text comes from this file.
            File.WriteAllText(Path.Combine(EngineLoop.DataRoot, "RemoteSettings.json"), "{\"newspopup.content-EN\": \"Hello\", \"newspopup.content-FR\": \"Salut\"}");
            RemoteSettings.ForceUpdate();
            // A news bundle at version 2 makes a second popup follow the text news, and that
            // version is stored as LastSeenPopupVersion.
            game.Store.Settings["initial_asset_bundle_versions"] = Newtonsoft.Json.Linq.JArray.Parse("[{\"name\": \"news\", \"version\": 2}]");
            game.LogIn("lea", "lea123");
            game.Until(() => game.Shows("doneBtn"), "the news");
            var content = game.Resolve<App.ILanguageManager>().Language == "English" ? "Hello" : "Salut";
            Assert.Equal(content, Text("contentTextField"));
            var data = game.Store.UserNamed("lea")["data"];
            // The stored GenericNewsContentHash must equal the fixed value given for the text that
            // was shown, which depends on the current language.
            game.Until(() => (int)data["GenericNewsContentHash"] == (content == "Hello" ? 1402542731 : 468668335), "the news hash saved");
            game.Do("click doneBtn");
            game.Until(() => game.Shows("closeNewsBtn"), "the news bundle popup");
            game.Until(() => (int)game.Store.UserNamed("lea")["data"]["LastSeenPopupVersion"] == 2, "the news version saved");
            game.Do("click closeNewsBtn");
            game.Until(() => game.Scene == "MainMenu", "the main menu");
        }

        [Fact]
        public void NewsReadInAnEarlierRunAreNotShownAgain()
        {
            using var game = new GameSession();
            // Both languages get the same text, so the seeded hash matches whichever language is
            // active and the news is skipped on login.
            File.WriteAllText(Path.Combine(EngineLoop.DataRoot, "RemoteSettings.json"), "{\"newspopup.content-EN\": \"Hello\", \"newspopup.content-FR\": \"Hello\"}");
            RemoteSettings.ForceUpdate();
            game.Store.UserNamed("lea")["data"]["GenericNewsContentHash"] = 1402542731;
            game.LogIn("lea", "lea123");
            game.Until(() => game.Scene == "MainMenu", "the main menu with no news");
        }

        [Fact]
        public void DebugConsoleCommandsRunOnTheLoginScreenButSupportLoginIsRejected()
        {
            using var game = new GameSession();
            game.Until(() => game.Shows("usernameInput"), "the login fields");
            // The support login must not log anyone in, even after 30 frames, while the other
            // console commands below still take effect.
            game.Do("console SupportUserLogin prof prof123 lea");
            game.Frames(30);
            Assert.Null(game.Resolve<LoginScreenModel>().LoggedInUser);
            game.Do("console SetHttpDebugLevel Verbose");
            Assert.Equal(hg.ApiWebKit.LogSeverity.Verbose, game.Resolve<Remote.WebServices.WebServiceInitializer>().HttpLogLevel);
            var language = game.Resolve<App.ILanguageManager>();
            // Switching to the language that is not current makes the change visible whatever the
            // starting language is.
            var other = language.LanguageCode == "fr" ? "en" : "fr";
            game.Do("console ChangeLanguage " + other);
            Assert.Equal(other, language.LanguageCode);
            // A known key is set first, so its absence afterwards shows that ClearLocalData
            // removed it.
            PlayerPrefs.SetString("player_lang", "x");
            game.Do("console ClearLocalData");
            Assert.False(PlayerPrefs.HasKey("player_lang"));
            game.Do("console Login lea lea123");
            game.Until(() => game.Scene == "MainMenu", "the main menu");
        }

        [Fact]
        public void LanguageDropdownSwitchesTheTextsAndRemembersTheChoice()
        {
            using var game = new GameSession();
            game.Until(() => game.Shows("toggleBtnLabel"), "the family panel");
            // Option labels are read from the dropdown itself; French is the first option starting
            // with "Fr".
            var options = Object.FindObjectOfType<LanguageDropdownView>().GetComponent<TMP_Dropdown>().options.Select(o => o.text).ToArray();
            var french = options.First(o => o.StartsWith("Fr"));
            game.Do("type languageDropdown " + french);
            Assert.Equal("Activer", Text("toggleBtnLabel"));
            Assert.Equal(french, PlayerPrefs.GetString("player_lang"));
            // Choosing the first non-French option is expected to bring back the English label
            // "Turn on".
            game.Do("type languageDropdown " + options.First(o => o != french));
            Assert.Equal("Turn on", Text("toggleBtnLabel"));
        }
    }
}
