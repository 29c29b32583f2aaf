/*
 * Runs a demo-mode login view. On the first Show it builds the view, wires slide completion and
 * the exit button, and fills the slide streamer with localized slide models. Later Show calls only
 * rewind to the first slide. When the slides finish, the demo start command runs, and the exit
 * button asks the shared popup model to go back.
 */
using System;
using LoginScreen.Command;
using RSG;
using I2.Loc;
using System.Collections.Generic;
using System.Linq;
using UI.Slides.Structs;
using UnityEngine;
using Zenject;
using UI.Slides;

namespace LoginScreen.LoginFlow.DemoMode
{
    public class DemoModeController : BaseLoginController<DemoModeView, BaseLoginView.Factory<DemoModeView>>, IPopupContentController
    {
        private readonly LoginPopupModel popupModel;
        private readonly StartDemoCommand startDemoCommand;

        private const string IMAGE_BUNDLE_PATH = @"local/demo/loginscreen";

        public DemoModeController(BaseLoginView.Factory<DemoModeView> viewFactory, StartDemoCommand startDemoCommand,
            LoginPopupModel popupModel) : base(viewFactory)
        {
            this.popupModel = popupModel;
            this.startDemoCommand = startDemoCommand;
        }

        public override IPromise Show()
        {
            // The view and its listeners are set up only once. Wiring them again on each Show
            // would add duplicate handlers, so a repeat Show only jumps back to slide 0.
            if (view == null)
            {
                CreateView();

                view.SlideStreamer.FinishedEvent += OnNavFinished;
                view.ExitBtn.onClick.AddListener(OnExitClicked);
                view.SlideStreamer.SlidesModels = GenerateSlideModels();
            }
            else
            {
                view.SlideStreamer.JumpToSlide(0);
            }

            return base.Show();
        }

        private List<SlideModel> GenerateSlideModels()
        {
            return view.SlideList.Select(slide =>
            {
                // Each text key is translated when the models are generated, which happens only on
                // the first Show. The slide text therefore keeps the language that was active at
                // that moment.
                return new SlideModel(LocalizationManager.GetTranslation(slide.textLocalizationKey),
                    slide.imageAssetName, IMAGE_BUNDLE_PATH);
            }).ToList();
        }

        private void OnExitClicked()
        {
            popupModel.GoBack();
        }

        private void OnNavFinished(object sender, EventArgs e)
        {
            startDemoCommand.Execute();
        }
    }
}
