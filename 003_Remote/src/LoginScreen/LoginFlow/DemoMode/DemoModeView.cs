/*
 * Shows demo-mode slides inside a fixed 590 by 370 container and exposes the slide list, streamer
 * and exit button to outside code. For each slide the streamer shows, it toggles the image
 * background and adjusts the text padding, giving text without an image a fixed inset.
 */
using System.Collections.Generic;
using TMPro;
using UI.Slides;
using UI.Slides.Structs;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Zenject;

namespace LoginScreen.LoginFlow.DemoMode
{
    public class DemoModeView : BaseLoginView
    {
        [SerializeField] private Button exitBtn;
        [SerializeField] private GameObject imageBackground;
        [SerializeField] private List<TextImageSlide> slideList = new List<TextImageSlide>();
        [SerializeField] private SlidesStreamer slideStreamer;
        [SerializeField] private TextMeshProUGUI textField;
        private float defaultTextPadding;
        public List<TextImageSlide> SlideList => slideList;
        public SlidesStreamer SlideStreamer => slideStreamer;
        public Button ExitBtn => exitBtn;
        protected override Vector2 ContainerSize => new Vector2(590f, 370f);
        private void Start()
        {
            slideStreamer.ShowSlideEvent += OnShowSlide;
            // Captures the inspector-set left offset once, to be reused for slides that have an
            // image.
            defaultTextPadding = textField.rectTransform.offsetMin.x;
        }

        private void OnDestroy()
        {
            slideStreamer.ShowSlideEvent -= OnShowSlide;
        }

        private void OnShowSlide(object sender, SlideModel e)
        {
            var hasImage = !string.IsNullOrEmpty(e.image);
            imageBackground.SetActive(hasImage);
            // A slide with a null or empty image passes 55 to SetAllSides; a slide with an image
            // passes the saved offset instead.
            textField.rectTransform.SetAllSides(hasImage ? defaultTextPadding : 55f);
        }
    }
}
