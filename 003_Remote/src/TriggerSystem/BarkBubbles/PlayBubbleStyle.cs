/*
 * Styles of play-mode bubble; introduction and conclusion styles have their own factories.
 */
namespace TriggerSystem.BarkBubbles
{
    public enum PlayBubbleStyle
    {
        ObjectBubble,
        NpcBubble,
        IntroductionBubble,
        ConclusionBubble
    }
}
