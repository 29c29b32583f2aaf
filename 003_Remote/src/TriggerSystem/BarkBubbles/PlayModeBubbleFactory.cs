/*
 * Picks the factory that builds a play-mode bubble. Callers resolve PlayModeBubbleFactory, and
 * PlayModeBubbleCustomFactory does the routing. Introduction and conclusion styles go to their own
 * view factories, which take only the text entry. Every other style goes to the bark bubble
 * factory, which also receives the style.
 */
using Remote.WebServices.Responses.DataModels;
using TriggerSystem.BarkBubbles.ConclusionBubble;
using TriggerSystem.BarkBubbles.IntroductionBubble;
using TriggerSystem.BarkBubbles.PlayBarkBubble;
using Zenject;

namespace TriggerSystem.BarkBubbles
{
    public class PlayModeBubbleFactory : PlaceholderFactory<PlayBubbleStyle, TextEntry, IPlayBubble>
    {
    }

    public class PlayModeBubbleCustomFactory : IFactory<PlayBubbleStyle, TextEntry, IPlayBubble>
    {
        private readonly PlayBarkBubbleFactory barkBubbleFactory;
        private readonly ConclusionBubbleView.Factory conclusionBubbleFactory;
        private readonly IntroductionBubbleView.Factory introductionBubbleFactory;

        public PlayModeBubbleCustomFactory(PlayBarkBubbleFactory barkBubbleFactory,
            IntroductionBubbleView.Factory introductionBubbleFactory, ConclusionBubbleView.Factory conclusionBubbleFactory)
        {
            this.barkBubbleFactory = barkBubbleFactory;
            this.introductionBubbleFactory = introductionBubbleFactory;
            this.conclusionBubbleFactory = conclusionBubbleFactory;
        }

        public IPlayBubble Create(PlayBubbleStyle style, TextEntry textEntry)
        {
            switch (style)
            {
                case PlayBubbleStyle.IntroductionBubble:
                    return introductionBubbleFactory.Create(textEntry);
                case PlayBubbleStyle.ConclusionBubble:
                    return conclusionBubbleFactory.Create(textEntry);
                // ObjectBubble and NpcBubble end up here, as would any style added later without
                // its own case.
                default:
                    return barkBubbleFactory.Create(style, textEntry);
            }
        }
    }
}
