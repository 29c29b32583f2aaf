using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Utils
{
    public class MouseUtils
    {
        /// <summary>
        /// Verify if the mouse cursor is over an object, by doing a raycast
        /// </summary>
        /// <param name="graphicRaycaster">GraphicRaycaster caster responsable for the check</param>
        /// <returns>Is any object below the mouse</returns>
        public static bool IsObjectAtMouse(GraphicRaycaster graphicRaycaster)
        {
            // No EventSystem is attached. Only the screen position is used for the raycast.
            var pointerData = new PointerEventData(null)
            {
                position = Input.mousePosition
            };

            var results = new List<RaycastResult>();
            // Only graphics seen by this raycaster's canvas count. World objects and other
            // canvases are ignored.
            graphicRaycaster.Raycast(pointerData, results);

            return results.Count > 0;
        }
    }
}
