/*
 * Lists the bubble styles; None is the zero value and the default.
 */
namespace TriggerSystem.BarkBubbles
{
    public enum BubbleStyle
    {
        None,
        UniqueBubble,
        DecorationBubble,
        NpcBubble
    }
}
