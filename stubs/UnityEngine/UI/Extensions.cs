// UI Extensions stand-in (replaces Unity UI Extensions' UnityEngine.UI.Extensions): reorderable list events and radial layout settings; dragging and layout do nothing.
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

        public bool IsLastItemIgnored;
        public ReorderableListHandler OnElementGrabbed = new ReorderableListHandler();
        public ReorderableListHandler OnElementDropped = new ReorderableListHandler();
    }

    public class ReorderableListElement : UIBehaviour
    {
    }

    public class RadialLayout : UIBehaviour
    {
        public float fDistance;
        public float MaxAngle;
    }
}
