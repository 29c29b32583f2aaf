/*
 * Serializable pair of a slide's text localization key and its image asset name, stored exactly as
 * the constructor receives them.
 */
using System;

namespace UI.Slides.Structs
{
    [Serializable]
    public struct TextImageSlide
    {
        public string textLocalizationKey;
        public string imageAssetName;

        public TextImageSlide(string textLocalizationKey, string imageAssetName)
        {
            this.textLocalizationKey = textLocalizationKey;
            this.imageAssetName = imageAssetName;
        }
    }
}
