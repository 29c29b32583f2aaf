/*
 * View contract: a close button, an open flag, and Open and Close that return promises.
 */
using RSG;
using UnityEngine.UI;

namespace TriggerSystem.BarkBubbles.PlayBarkBubble
{
    public interface IPlayBubbleView
    {
        Button CloseButton { get; }
        bool IsOpen { get; }

        IPromise Open();
        IPromise Close();
    }
}
