/*
 * Empty subclass of Unity's Button that adds no behavior of its own.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI.UIElements.Buttons
{
    public class CustomUnityButton : Button
    {
    }
}
