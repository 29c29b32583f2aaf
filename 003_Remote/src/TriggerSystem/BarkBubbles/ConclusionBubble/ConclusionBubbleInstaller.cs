/*
 * Zenject installer for a conclusion bubble's sub-container. It binds the root Transform, the
 * TextEntry to show, the controller under its interfaces and the view component found on the root,
 * with the controller and view as single instances. In Revision play mode it then runs the
 * revision decorator installer on the same container, after these bindings are in place.
 */
using PlayMode;
using Remote.WebServices.Responses.DataModels;
using TriggerSystem.BarkBubbles.PlayBarkBubble;
using TriggerSystem.BarkBubbles.RevisionBarkBubble;
using Zenject;

namespace TriggerSystem.BarkBubbles.ConclusionBubble
{
    public class ConclusionBubbleInstaller : Installer<ConclusionBubbleInstaller>
    {
        private readonly PlayModeState playModeState;
        private readonly TextEntry text;

        public ConclusionBubbleInstaller(TextEntry text, PlayModeState playModeState)
        {
            this.text = text;
            this.playModeState = playModeState;
        }

        public override void InstallBindings()
        {
            Container.Bind<UnityEngine.Transform>().FromComponentOnRoot();

            Container.BindInstance(text);

            Container.BindInterfacesTo<ConclusionBubbleController>().AsSingle();
            Container.BindInterfacesAndSelfTo<ConclusionBubbleView>().FromComponentOnRoot().AsSingle();

            if (playModeState == PlayModeState.Revision)
            {
                RevisionBubbleDecoratorInstaller.Install(Container);
            }
        }
    }
}
