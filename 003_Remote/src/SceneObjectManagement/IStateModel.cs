/*
 * Holds scene interaction flags. A change in camera draggability raises an event carrying a bool.
 */
using System;

namespace SceneObjectManagement
{
    public interface IStateModel
    {
        event EventHandler<bool> CameraDraggableChangedEvent;

        bool IsCameraDraggable { get; set; }
        bool CanInteractWithObjects { get; set; }
    }
}
