/*
 * Keeps the I2 Localization language in step with the session. At construction and on logout it
 * applies the language saved in PlayerPrefs, or the device language if none is saved. On login it
 * applies the player's language. Both setters write straight to LocalizationManager and raise
 * LanguageChangeEvent only when the value actually changes. Dispose removes the login and logout
 * subscriptions made in the constructor.
 */
using System;
using Events;
using JetBrains.Annotations;
using Remote;
using Remote.WebServices.Responses.DataModels;
using UnityEngine;
using Utils;
using Zenject;

namespace App { 
    public class LanguageManager : ILanguageManager, IDisposable { 
        public const string PLAYER_PREFS_LANG_KEY = "player_lang";

        public const string LANGUAGE_FR = "Français";
        public const string LANGUAGE_EN = "English";
        private readonly ILoginManager loginManager;

        [Inject]
        public LanguageManager([NotNull] ILoginManager loginManager) { 
            this.loginManager = loginManager;
            this.loginManager.OnLogin += OnLogin;
            this.loginManager.OnLogout += OnLogout;

            SetAsSystemLanguage();
        }

        public void Dispose() { 
            loginManager.OnLogin -= OnLogin;
            loginManager.OnLogout -= OnLogout;
        }

        public string Language {
            get => I2.Loc.LocalizationManager.CurrentLanguage;
            set {
                // Setting the current language, or a name LocalizationManager does not have, does
                // nothing and raises no event.
                if (value == I2.Loc.LocalizationManager.CurrentLanguage) {
                    return;
                }

                if (!I2.Loc.LocalizationManager.HasLanguage(value)) {
                    return;
                }

                I2.Loc.LocalizationManager.CurrentLanguage = value;
                LanguageChangeEvent?.Invoke(this, value);
            }
        }

        public string LanguageCode {
            get => I2.Loc.LocalizationManager.CurrentLanguageCode;
            set {
                // Unlike Language, this setter does not check that the code exists before applying
                // it and raising the event.
                if (value == I2.Loc.LocalizationManager.CurrentLanguageCode) {
                    return;
                }

                I2.Loc.LocalizationManager.CurrentLanguageCode = value;
                LanguageChangeEvent?.Invoke(this, value);
            }
        }

        public System.Collections.Generic.IList<string> AvailableLanguages => I2.Loc.LocalizationManager.GetAllLanguages();
        public event EventHandler<string> LanguageChangeEvent;

        public void SetLanguage(LanguageEntity userLanguage) {
            // The tag is preferred: a non-empty tag sets the language code, and only an empty or
            // null tag falls back to setting Language from the name.
            if (!string.IsNullOrEmpty(userLanguage.Tag)) {
                LanguageCode = userLanguage.Tag;
                return;
            }

            Language = userLanguage.Name;
        }

        private void OnLogout(object sender, EventArgs e) {
            SetAsSystemLanguage();
        }

        private void OnLogin(object sender, EventArgs<Users.Interfaces.IPlayer> e) {
            // A player without a language leaves the current language unchanged.
            if (e.Content?.Language != null) {
                SetLanguage(e.Content.Language);
            }
        }

        private void SetAsSystemLanguage() {
            // set the language to what's in the PlayerPrefs
            var playerLang = PlayerPrefs.GetString(PLAYER_PREFS_LANG_KEY, "");
            // An empty saved value counts as unset and falls through to the device language.
            if (!string.IsNullOrEmpty(playerLang)) {
                Language = playerLang;
                return;
            }

            // otherwise get it from the OS
            Language = TranslateLanguageName(I2.Loc.LocalizationManager.GetCurrentDeviceLanguage(false));
        }

        /// <summary>
        /// Only on Windows are device language names mapped: "English" stays English, "French"
        /// becomes "Français", and any other name also becomes English. On other platforms the name
        /// is returned unchanged.
        /// </summary>
        private static string TranslateLanguageName(string languageName) {
            if (Application.platform != RuntimePlatform.WindowsPlayer && Application.platform != RuntimePlatform.WindowsEditor) {
                return languageName;
            }

            switch (languageName) {
                case LANGUAGE_EN:
                    return LANGUAGE_EN;
                case "French":
                    return LANGUAGE_FR;
                default:
                    return LANGUAGE_EN;
            }
        }
    }
}
