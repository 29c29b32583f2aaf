/*
 * Contract shared by objects placed in the world: identity, placement and size, display data,
 * text, save and bulldozing state, and editing operations. The object-control commands call
 * Rotate, TryConfirmPosition, Trash, HighlightObject and Dispose, the last of which comes from
 * IDisposable. ObjectPositionedEvent carries a Vector3.
 */
using System;
using Remote.WebServices.Responses.DataModels;
using TriggerSystem;
using UnityEngine;

namespace WorldObject
{
    public interface IWorldObject : IIsoBaseObject, ITriggerable, IDisposable
    {
        event EventHandler<Vector3> ObjectPositionedEvent;

        Guid InstanceId { get; }
        Vector3 Position { get; set; }
        Vector2 Size { get; }
        int PrefabId { get; }
        Transform Transform { get; }
        Vector4 OriginBlockedArea { get; }
        bool HasText { get; }
        TextEntry TextEntry { get; }
        Sprite Icon { get; }
        float SpriteHeight { get; }
        bool IsSaved { get; set; }
        bool IsBulldozing { get; }

        void Select();
        void Rotate();
        bool TryConfirmPosition();
        void Cancel();
        void Trash();
        void HighlightObject();
        void StopCloseDrag();
        void StartCloseDrag();
        void PlacedByUser();
    }
}
