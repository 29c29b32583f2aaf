/*
 * Declares a disposable turn-based actor with a transform, a settable 2D position, frame and
 * fixed-step ticks, and a moving-state change event.
 */
using System;
using TurnManagement;
using UnityEngine;

namespace WorldObject.Player
{
    public interface IPlayerCharacter : ITurnBasedActor, IDisposable
    {
        event EventHandler<bool> IsMovingChangedEvent;

        Transform Transform { get; }
        Vector2 Position { get; set; }

        void Tick();
        void FixedTick();
    }
}
