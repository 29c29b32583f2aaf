/*
 * Zenject installer for an introduction bubble's sub-container. It binds the root Transform, the
 * TextEntry, the controller under its interfaces and the root view component, with the controller
 * and view as single instances. In Revision play mode the revision decorator installer is added to
 * the same container after these bindings.
 */
using PlayMode;
using Remote.WebServices.Responses.DataModels;
using TriggerSystem.BarkBubbles.PlayBarkBubble;
using TriggerSystem.BarkBubbles.RevisionBarkBubble;
using Zenject;

namespace TriggerSystem.BarkBubbles.IntroductionBubble
{
    public class IntroductionBubbleInstaller : Installer<IntroductionBubbleInstaller>
    {
        private readonly PlayModeState playModeState;
        private readonly TextEntry text;

        public IntroductionBubbleInstaller(TextEntry text, PlayModeState playModeState)
        {
            this.text = text;
            this.playModeState = playModeState;
        }

        public override void InstallBindings()
        {
            Container.Bind<UnityEngine.Transform>().FromComponentOnRoot();

            Container.BindInstance(text);

            Container.BindInterfacesTo<IntroductionBubbleController>().AsSingle();
            // The view is taken from the context's root GameObject rather than being instantiated.
            Container.BindInterfacesAndSelfTo<IntroductionBubbleView>().FromComponentOnRoot().AsSingle();

            if (playModeState == PlayModeState.Revision)
            {
                RevisionBubbleDecoratorInstaller.Install(Container);
            }
        }
    }
}
