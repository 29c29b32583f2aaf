/*
 * A popup window that receives localized slide definitions by injection. It blocks the UI for
 * tutorialDelay seconds, then translates each slide's keys into SlideModels and hands them to its
 * SlidesStreamer. When a play-timer pause command factory is bound, one is created for this window
 * and executed. On destroy, the logged-in player, whose tutorial phases may just have been
 * recorded, is sent through loginManager.UpdateUser. Instances come from the nested Factory, with
 * the slide list as its parameter.
 */
using System.Collections.Generic;
using System.Linq;
using Commands;
using I2.Loc;
using JetBrains.Annotations;
using Remote;
using UI.Behaviors;
using UI.BlockUI;
using UI.Slides.Structs;
using UI.UIElements;
using UI.UIElements.Buttons;
using UI.UIElements.Popup;
using UnityEngine;
using UnityEngine.UI;
using Users.Interfaces;
using Utils.Timer;
using Zenject;

namespace UI.Slides
{
    public class SlidesTutorialPopup : SingleUseUIWindow
    {
        [SerializeField] private float tutorialDelay = 1.5f;

        [SerializeField] private SlidesStreamer slidesStreamer;
        private IPlayer loggedInUser;
        private ILoginManager loginManager;
        private List<LocalizedTextImageSlide> slidesData;
        private ITimer timer;
        private UIShieldManager uiShieldManager;

        [Inject]
        public void Construct(List<LocalizedTextImageSlide> slidesData, ITimer timer, ILoginManager loginManager,
            IPlayer loggedInUser, UIShieldManager uiShieldManager,
            [InjectOptional] PausePlayTimerWhileWindowOpenCommand.Factory stopTimerCommand)
        {
            this.slidesData = slidesData;
            this.timer = timer;
            this.loginManager = loginManager;
            this.loggedInUser = loggedInUser;
            this.uiShieldManager = uiShieldManager;

            stopTimerCommand?.Create(this).Execute();

            Initialize();
        }

        [PublicAPI]
        public SlidesStreamer SlidesStreamer => slidesStreamer;


        /// <summary>
        /// The streamer stays inactive and the UI stays blocked until the delay ends. The streamer
        /// is activated before SlidesModels is set, so its layout-rebuild coroutine can start on
        /// the first slide. Errors from the timer are only logged.
        /// </summary>
        private void Initialize()
        {
            slidesStreamer.gameObject.SetActive(false);

            uiShieldManager.BlockUi(true);

            timer.WaitFor(tutorialDelay).Then(() =>
            {
                uiShieldManager.UnblockUi(true);

                slidesStreamer.gameObject.SetActive(true);

                slidesStreamer.SlidesModels = GenerateSlideModels();
            }).Catch(Debug.LogException);
        }


        /// <summary>
        /// Text, image and bundle are all looked up through localization, so each can differ per
        /// language. The bundle gets a "local/" prefix: a key that translates to "intro" yields the
        /// bundle "local/intro".
        /// </summary>
        private List<SlideModel> GenerateSlideModels()
        {
            var slides = slidesData.Select(
                slide =>
                    new SlideModel(LocalizationManager.GetTranslation(slide.TextLocalizationKey),
                        LocalizationManager.GetTranslation(slide.ImageLocalizationKey),
                        "local/" + LocalizationManager.GetTranslation(slide.BundleNameLocalizationKey)));

            return slides.ToList();
        }


        /// <summary>
        /// Sends the player only while logged in; a failed update is logged.
        /// </summary>
        private void OnDestroy()
        {
            if (loginManager.LoggedIn)
                loginManager.UpdateUser(loggedInUser).Catch(ex => { Debug.LogException(ex); });
        }


        public class Factory : PlaceholderFactory<List<LocalizedTextImageSlide>, SlidesTutorialPopup>
        {
        }
    }
}
