/*
 * A challenge UI world block: its transform, plus display-updated and disposed events.
 */
using System;
using UnityEngine;

namespace UI.UIElements.Challenges
{
    public interface IWorldBlock
    {
        event EventHandler OnDisplayUpdated;
        event EventHandler OnDisposed;

        Transform Transform { get; }
    }
}
