/*
 * A bubble that reports whether it is open, exposes its transform, and opens through a promise.
 */
using RSG;
using UnityEngine;

namespace TriggerSystem.BarkBubbles
{
    public interface IPlayBubble
    {
        bool IsOpen { get; }
        Transform Transform { get; }

        IPromise Open();
    }
}
