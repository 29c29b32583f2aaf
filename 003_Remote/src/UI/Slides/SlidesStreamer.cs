/*
 * Shows a sequence of slides, each with text and an optional sprite loaded from an asset bundle,
 * and steps through them with a LinearNavControl. Assigning SlidesModels once records the distinct
 * bundle names and initializes the nav control. After that, each nav position change sets
 * CurrentSlideId, which redraws the slide. A redraw hides the content, raises ShowSlideEvent,
 * waits for any image load, then shows the text and nav and fades the canvas in the first time.
 * Every bundle collected is unloaded when the object is destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AssetManagement;
using DG.Tweening;
using TMPro;
using UI.Slides.Structs;
using UI.UIElements;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace UI.Slides
{
    public class SlidesStreamer : MonoBehaviour
    {
        [SerializeField] private GameObject contentPanel;
        [SerializeField] private CanvasGroup fadeCanvas;
        [SerializeField] private Image image;
        [SerializeField] private LinearNavControl navControl;
        [SerializeField] private RectTransform textContainer;
        [SerializeField] private TextMeshProUGUI textField;
        private readonly List<string> bundleNames = new List<string>();
        private int currentSlideId;
        private bool isInit;
        private List<SlideModel> slidesModels;
        private StreamingAssetManager streamingManager;

        [Inject]
        private void Construct(StreamingAssetManager streamingManager)
        {
            this.streamingManager = streamingManager;

            // Starting at zero alpha is what lets ShowTextAndNav fade in the first slide shown.
            if (fadeCanvas != null) fadeCanvas.alpha = 0;
        }

        public GameObject ContentPanel => contentPanel;

        /// <summary>
        /// The property has a setter only. A second assignment after initialization is logged and
        /// ignored, so the slide list and bundle list stay as they were first set.
        /// </summary>
        public List<SlideModel> SlidesModels
        {
            set
            {
                if (isInit)
                {
                    Debug.LogException(new Exception("SlidesStreamer cannot change its slides once initialized."));
                    return;
                }

                slidesModels = value;

                // Collects each bundle name once, even when several slides share a bundle, so
                // OnDestroy unloads each bundle a single time.
                foreach (var slideModel in slidesModels)
                    if (!bundleNames.Contains(slideModel.bundleName))
                        bundleNames.Add(slideModel.bundleName);

                if (!isInit) Initialize();
            }
        }

        /// <summary>
        /// The setter ignores a repeat of the current value, so a nav event for the position
        /// already shown does not reload the slide.
        /// </summary>
        private int CurrentSlideId
        {
            get => currentSlideId;
            set
            {
                if (value == currentSlideId) return;

                currentSlideId = value;

                ShowCurrentSlide();
            }
        }

        public event EventHandler<SlideModel> ShowSlideEvent;

        public void JumpToSlide(int slideId)
        {
            navControl.JumpToPos(slideId);
        }

        private void Initialize()
        {
            isInit = true;

            contentPanel.SetActive(true);

            navControl.NavLength = slidesModels.Count;
            navControl.PosChangedEvent += OnNavPosChanged;
            navControl.Init();

            // Called explicitly because currentSlideId starts at 0 and the CurrentSlideId setter
            // would ignore a nav event for position 0.
            ShowCurrentSlide();
        }

        /// <summary>
        /// Subscriptions go straight to navControl's FinishClickedEvent; this class keeps no
        /// handlers of its own.
        /// </summary>
        public event EventHandler FinishedEvent
        {
            add => navControl.FinishClickedEvent += value;
            remove => navControl.FinishClickedEvent -= value;
        }

        private void OnNavPosChanged(object sender, int e)
        {
            CurrentSlideId = e;
        }

        /// <summary>
        /// Image, nav and text are hidden before the load, so the previous slide's sprite is not
        /// seen while the next one loads. The success path and the failure path both end in
        /// ShowTextAndNav, so the nav comes back even when the image fails. An empty image name
        /// skips the load entirely.
        /// </summary>
        private void ShowCurrentSlide()
        {
            image.gameObject.SetActive(false);
            navControl.gameObject.SetActive(false);
            textContainer.gameObject.SetActive(false);

            var currentSlide = slidesModels[CurrentSlideId];

            contentPanel.SetActive(false);
            ShowSlideEvent?.Invoke(this, currentSlide);

            if (string.IsNullOrEmpty(currentSlide.image))
            {
                ShowTextAndNav(currentSlide);
                return;
            }

            streamingManager.Load<GameObject>(currentSlide.bundleName, currentSlide.image).Then(gameob =>
            {
                image.gameObject.SetActive(true);
                // Resets the tint to opaque white so the sprite shows in its own colors.
                image.color = new Color32(255, 255, 255, 255);
                image.sprite = gameob.GetComponent<SpriteRenderer>().sprite;

                ShowTextAndNav(currentSlide);
            }).Catch(ex =>
            {
                Debug.LogException(ex);
                ShowTextAndNav(currentSlide);
            });
        }

        private void ShowTextAndNav(SlideModel slide)
        {
            navControl.gameObject.SetActive(true);
            textContainer.gameObject.SetActive(true);
            textField.text = slide.text;

            contentPanel.SetActive(true);

            // The fade runs only while alpha is near zero, in practice on the first slide shown:
            // it tweens alpha from 0 to 1 over 0.4 seconds. Later slides appear without a fade.
            if (fadeCanvas != null && Math.Abs(fadeCanvas.alpha) < .1f)
                DOTween.To(() => fadeCanvas.alpha, x => fadeCanvas.alpha = x, 1f, 0.4f).SetEase(Ease.Unset);

            // StartCoroutine needs an active object. The rebuild waits one fixed update, then
            // forces the layout so the container fits the new text.
            if (gameObject.activeInHierarchy)
                StartCoroutine(RebuildLayout());
        }

        private void OnDestroy()
        {
            // Releases the bundles collected when SlidesModels was set.
            streamingManager.Unload(bundleNames, true);
            bundleNames.Clear();
        }

        private IEnumerator RebuildLayout()
        {
            yield return new WaitForFixedUpdate();
            LayoutRebuilder.ForceRebuildLayoutImmediate(textContainer);
        }
    }
}
