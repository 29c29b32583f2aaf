/*
 * Event data carrying the content children that were visible in a scroll rect's viewport.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UI.UIElements.MetadataPanel
{
    public class ScrollOcclusionArgs : EventArgs
    {
        public ScrollOcclusionArgs(List<Transform> visibleTransforms)
        {
            VisibleTransforms = visibleTransforms;
        }

        public List<Transform> VisibleTransforms { get; }
    }
}
