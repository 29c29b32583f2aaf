/*
 * Fills the subcontainer of one play bubble. It binds the root Transform, the chosen style and
 * text, a FullScreenBubbleController behind its interfaces, and the PlayBarkBubbleView found on
 * the root. In revision play mode it also runs the revision decorator installer.
 */
using PlayMode;
using Remote.WebServices.Responses.DataModels;
using TriggerSystem.BarkBubbles.RevisionBarkBubble;
using Zenject;

namespace TriggerSystem.BarkBubbles.PlayBarkBubble
{
    public class PlayBarkBubbleInstaller : Installer<PlayBarkBubbleInstaller>
    {
        private readonly PlayModeState playModeState;
        private readonly PlayBubbleStyle style;
        private readonly TextEntry text;

        public PlayBarkBubbleInstaller(PlayBubbleStyle style, TextEntry text, PlayModeState playModeState)
        {
            this.style = style;
            this.text = text;
            this.playModeState = playModeState;
        }

        public override void InstallBindings()
        {
            Container.Bind<UnityEngine.Transform>().FromComponentOnRoot();

            Container.BindInstance(style);
            Container.BindInstance(text);

            Container.BindInterfacesTo<FullScreenBubbleController>().AsSingle();
            Container.BindInterfacesAndSelfTo<PlayBarkBubbleView>().FromComponentOnRoot().AsSingle();

            // This comes after the Transform binding because the decorator installer injects that
            // Transform to parent its panel.
            if (playModeState == PlayModeState.Revision)
            {
                RevisionBubbleDecoratorInstaller.Install(Container);
            }
        }
    }
}
