/*
 * Holds one settable flag telling whether the language is initialized.
 */
namespace App { 
    public class LanguageModel { 
        public bool IsLanguageInitialized { get; set; }
    }
}
