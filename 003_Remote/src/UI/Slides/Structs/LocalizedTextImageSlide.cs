/*
 * Serializable slide holding the localization keys for its text, image and bundle name.
 */
using System;

namespace UI.Slides.Structs
{
    [Serializable]
    public struct LocalizedTextImageSlide
    {
        public string TextLocalizationKey;
        public string ImageLocalizationKey;
        public string BundleNameLocalizationKey;
    }
}
