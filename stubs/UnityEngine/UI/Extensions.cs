// UI Extensions stand-in (replaces Unity UI Extensions' UnityEngine.UI.Extensions): reorderable list events, an enabled element dragged onto another taking its place; radial layout settings; layout does nothing.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
    public class ReorderableList : UIBehaviour
    {
        [Serializable]
        public struct ReorderableListEventStruct
        {
            public GameObject DroppedObject;
            public int FromIndex;
            public ReorderableList FromList;
            public bool IsAClone;
            public GameObject SourceObject;
            public int ToIndex;
            public ReorderableList ToList;
        }

        [Serializable]
        public class ReorderableListHandler : UnityEvent<ReorderableListEventStruct>
        {
        }

        public LayoutGroup ContentLayout;
        public bool IsLastItemIgnored;
        public ReorderableListHandler OnElementGrabbed = new ReorderableListHandler();
        public ReorderableListHandler OnElementDropped = new ReorderableListHandler();
    }

    // Grabbed when a drag begins on it; at the drag's end it takes the place of the list's element under the pointer (raycasts
    // find nothing here, so the pointer event names that element as pointerEnter).
    public class ReorderableListElement : UIBehaviour, IBeginDragHandler, IEndDragHandler
    {
        private ReorderableList list;
        private int fromIndex;

        public void OnBeginDrag(PointerEventData eventData)
        {
            list = Array.Find(FindObjectsOfType<ReorderableList>(), l => l.ContentLayout != null && l.ContentLayout.transform == transform.parent);
            fromIndex = transform.GetSiblingIndex();
            list?.OnElementGrabbed.Invoke(Event(fromIndex));
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (list == null) return;
            var over = eventData.pointerEnter != null ? eventData.pointerEnter.transform : null;
            while (over != null && over.parent != transform.parent) over = over.parent;
            var toIndex = Math.Min(over != null ? over.GetSiblingIndex() : fromIndex, transform.parent.childCount - (list.IsLastItemIgnored ? 2 : 1));
            transform.SetSiblingIndex(toIndex);
            list.OnElementDropped.Invoke(Event(toIndex));
            list = null;
        }

        private ReorderableList.ReorderableListEventStruct Event(int toIndex) => new ReorderableList.ReorderableListEventStruct
        {
            DroppedObject = gameObject, SourceObject = gameObject, FromIndex = fromIndex, FromList = list, ToIndex = toIndex, ToList = list
        };
    }

    /// <summary>
    /// This holds only the settings and never arranges its children, unlike UI Extensions'
    /// RadialLayout, which places them around an arc.
    /// </summary>
    public class RadialLayout : UIBehaviour
    {
        public float fDistance;
        public float MaxAngle;
    }
}
