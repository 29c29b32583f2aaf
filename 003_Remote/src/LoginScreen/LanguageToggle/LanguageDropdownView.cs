/*
 * Fills a TMP_Dropdown with the language manager's available languages and switches the app
 * language when the user picks one, saving the choice in PlayerPrefs under "player_lang". Options
 * are added in list order, so a dropdown index is also an index into AvailableLanguages.
 */
using UnityEngine;
using System;
using Zenject;
using App;
using TMPro;
using UnityEngine.UI;

namespace LoginScreen.LanguageToggle {
    [RequireComponent(typeof(TMP_Dropdown))]
    public class LanguageDropdownView : MonoBehaviour {

        private TMP_Dropdown dropdown;
        private ILanguageManager languageManager;

        [Inject]
        public void Construct(ILanguageManager languageManager) {
            this.languageManager = languageManager;
            this.dropdown = GetComponent<TMP_Dropdown>();
            
            dropdown.options.Clear();

            foreach (var lang in languageManager.AvailableLanguages) {
                TMP_Dropdown.OptionData optionData = new TMP_Dropdown.OptionData(lang);
                dropdown.options.Add(optionData);
            }
            // Set before the listener is added, so the initial selection does not trigger
            // OnValueChanged or rewrite the saved preference.
            dropdown.value = languageManager.AvailableLanguages.IndexOf (languageManager.Language); // Depends on the display of the language code
            dropdown.onValueChanged.AddListener (OnValueChanged);
        }

        private void OnValueChanged(int index){
            // The index maps straight to the list because the options were built in the same
            // order.
            var langCode = languageManager.AvailableLanguages [index]; // Get language code, display value could be anything
            languageManager.Language =  langCode;
            PlayerPrefs.SetString ("player_lang", langCode);
        }
    }
}
