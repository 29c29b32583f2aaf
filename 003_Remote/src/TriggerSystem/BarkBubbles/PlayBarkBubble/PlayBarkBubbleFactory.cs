/*
 * Zenject placeholder factory that builds an IPlayBubble from a style and a text entry.
 */
using Remote.WebServices.Responses.DataModels;
using Zenject;

namespace TriggerSystem.BarkBubbles.PlayBarkBubble
{
    public class PlayBarkBubbleFactory : PlaceholderFactory<PlayBubbleStyle, TextEntry, IPlayBubble>
    {
    }
}
