/*
 * Serializable text, image asset name and bundle name for one slide; an empty image makes
 * SlidesStreamer show text only.
 */
using System;

namespace UI.Slides.Structs
{
    [Serializable]
    public struct SlideModel
    {
        public string text;
        public string image;
        public string bundleName;

        public SlideModel(string text, string image, string bundleName)
        {
            this.text = text;
            this.image = image;
            this.bundleName = bundleName;
        }
    }
}
