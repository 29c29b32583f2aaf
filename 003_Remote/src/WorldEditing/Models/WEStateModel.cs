/*
 * Holds the editing session's shared state and raises an event for each change. The setters
 * cascade: starting a close drag sets HasBeenDragged, which sets HasStateChanged, and clearing the
 * selection resets HasBeenDragged. Most setters return early on an unchanged value. HasBeenDragged
 * raises its event on every assignment. BulldozingStopEvent fires whenever IsBulldozing is set to
 * false.
 */
using System;
using SceneObjectManagement;
using UnityEngine;
using WorldObject;
using WorldObject.DecorationObject;
using WorldObject.NPCObject;

namespace WorldEditing.Models
{
	public class WEStateModel : IStateModel
	{
		public event EventHandler<bool> CameraDraggableChangedEvent;
		public event EventHandler HasBeenDraggedChangedEvent;
		public event EventHandler StateChangedEvent;
		public event EventHandler CloseDragChangeEvent;
		public event EventHandler AttemptStopDraggingEvent;
		public event EventHandler BulldozingStopEvent;
		public event EventHandler SelectedObjectChangedEvent;


		private bool isCameraDraggable = true;
		private bool hasBeenDragged;
		private bool hasStateChanged;
		private bool isBulldozing;
		private bool isCloseDragging;
		private IWorldObject selectedObject;
		public bool CanInteractWithObjects { get; set; } = true;

		public bool IsCloseDragging {
			get => isCloseDragging;
			set {
				if (isCloseDragging == value)
					return;

				isCloseDragging = value;
				// The object being dragged is captured from the selection when the drag starts and
				// cleared when it ends. This happens before the event, so handlers see the current
				// value.
				LastDraggedObjectController = isCloseDragging ? SelectedObject : null;
				CloseDragChangeEvent?.Invoke(this, EventArgs.Empty);

				if (isCloseDragging)
					HasBeenDragged = true;
			}
		}

		public bool HasBeenDragged {
			get => hasBeenDragged;
			// Setting this to false leaves HasStateChanged as it is; only a true value marks the
			// state changed.
			private set {
				hasBeenDragged = value;
				if (hasBeenDragged)
					HasStateChanged = true;
				HasBeenDraggedChangedEvent?.Invoke(this, EventArgs.Empty);
			}
		}

		public bool HasStateChanged {
			get => hasStateChanged;
			set {
				if (hasStateChanged == value)
					return;

				hasStateChanged = value;
				StateChangedEvent?.Invoke(this, EventArgs.Empty);
			}
		}

		public bool IsBulldozing {
			get => isBulldozing;
			set {
				isBulldozing = value;
				// Assigning false raises the stop event even if bulldozing was already off.
				if (!value)
					BulldozingStopEvent?.Invoke(this, EventArgs.Empty);
			}
		}

		public IWorldObject LastDraggedObjectController { get; set; }

		public IWorldObject SelectedObject {
			get => selectedObject;
			set {
				// Reassigning the same object does not call Select again or raise the event.
				if (selectedObject == value)
					return;

				selectedObject = value;
				if (value == null)
					HasBeenDragged = false;
				else
					selectedObject.Select();

				SelectedObjectChangedEvent?.Invoke(this, EventArgs.Empty);
			}
		}


		public bool IsCameraDraggable {
			get => isCameraDraggable;
			set {
				if (isCameraDraggable == value)
					return;

				isCameraDraggable = value;
				CameraDraggableChangedEvent?.Invoke(this, value);
			}
		}

		public void AttemptStopDragging()
		{
			AttemptStopDraggingEvent?.Invoke(this, EventArgs.Empty);
		}

		public bool IsNewObjectWithTextSelected()
		{
			if (SelectedObject == null)
				return false;

			// True only when the selected object has text that has not been saved yet.
			return SelectedObject.HasText && !SelectedObject.IsSaved;
		}
	}
}
