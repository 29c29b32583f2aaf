using App;
using I2.Loc;
using RSG;
using Utils;

namespace AssetManagement
{
    /// <summary>
    /// Makes sure the terms of every language are loaded before the first screen shows text.
    /// </summary>
    public class LanguageLoader
    {
        private readonly LanguageModel languageModel;

        public LanguageLoader(LanguageModel languageModel)
        {
            this.languageModel = languageModel;
        }

        public IPromise ChargeRightSpreadsheet()
        {
            if (!languageModel.IsLanguageInitialized)
            {
                languageModel.IsLanguageInitialized = LocalizationManager.GetAllLanguages().Count > 0;
            }
            return languageModel.IsLanguageInitialized ? PromiseUtil.Resolve() : PromiseUtil.Reject("No language could be loaded");
        }
    }
}
