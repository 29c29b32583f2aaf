/*
 * Decides whether a tutorial phase's slides may be shown, opens them in a slides popup through the
 * factory and UI manager, and records the phase in the player's custom data. Subclasses supply the
 * public ShowTutorial and IsAvailable. They call the protected ShowTutorial to open a popup at
 * once, or AddSlides to get a phase's slides, or an empty list, without opening anything. The
 * player's TutorialPhases list is the state both paths read and write, and showOnce calls use it
 * to skip phases already seen.
 */
using System;
using System.Collections.Generic;
using Database.Rules;
using Installers;
using JetBrains.Annotations;
using UI.Behaviors;
using UI.Slides.Structs;
using UI.UIElements.Popup;
using UnityEngine;
using UnityEngine.UI;
using Users;
using Users.Interfaces;
using Zenject;

namespace UI.Slides.Managers
{
    public abstract class TutorialManager : ITutorialManager
    {
        protected readonly TutorialInstaller.BasicSettings Settings;
        private readonly IPlayer player;
        private readonly SlidesTutorialPopup.Factory slidesFactory;
        private readonly IUIManager uiManager;

        [Inject]
        protected TutorialManager(IUIManager uiManager, SlidesTutorialPopup.Factory slidesFactory, IPlayer player)
        {
            this.uiManager = uiManager;
            this.slidesFactory = slidesFactory;
            this.player = player;
        }


        public abstract void ShowTutorial(bool showOnce = false);

        public abstract bool IsAvailable();


        /// <summary>
        /// Returns early when condition is false, or when showOnce is set and the phase is already
        /// recorded; with showOnce false a seen phase is shown again. The phase is recorded only
        /// after the window opens, so an empty slide list leaves it unseen.
        /// </summary>
        protected void ShowTutorial(Tutorial.TutorialPhase tutorialPhase,
            List<LocalizedTextImageSlide> tutorialSlides, bool condition = true,
            bool showOnce = false)
        {
            //Already seen tutorial
            if (!condition || (HasPlayerSeenTutorial(tutorialPhase) & showOnce)) return;
            //No tutorial for this case
            if (tutorialSlides.Count == 0) return;

            var slidesTutorialPopup = slidesFactory.Create(tutorialSlides);
            uiManager.ShowWindow(slidesTutorialPopup.GetComponent<BaseUIWindow>());

            PlayerSawTutorial(tutorialPhase);
        }


        /// <summary>
        /// Uses the same gate as ShowTutorial but opens nothing; unlike ShowTutorial, it marks the
        /// phase seen even when tutorialSlides is empty, and it returns the caller's own list
        /// rather than a copy.
        /// </summary>
        protected List<LocalizedTextImageSlide> AddSlides(Tutorial.TutorialPhase tutorialPhase,
            List<LocalizedTextImageSlide> tutorialSlides, bool condition = true,
            bool showOnce = false)
        {
            //Already seen tutorial
            if (!condition || (HasPlayerSeenTutorial(tutorialPhase) & showOnce))
                return new List<LocalizedTextImageSlide>();

            PlayerSawTutorial(tutorialPhase);

            return tutorialSlides;
        }

        protected bool HasPlayerSeenTutorial(Tutorial.TutorialPhase tutorialPhase)
        {
            return player.CustomData.TutorialPhases.Contains(tutorialPhase);
        }

        /// <summary>
        /// The Contains check keeps TutorialPhases free of duplicates when a phase is shown
        /// repeatedly without showOnce.
        /// </summary>
        protected void PlayerSawTutorial(Tutorial.TutorialPhase tutorialPhase)
        {
            if (!player.CustomData.TutorialPhases.Contains(tutorialPhase))
                player.CustomData.TutorialPhases.Add(tutorialPhase);
        }
    }
}
