/*
 * Turns clicks on TextMeshPro link tags into LinkClickedEvent, passing the clicked link's ID.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace MainMenu.Tutorial.SimpleTutorial
{
    public class OpenHyperlinks : MonoBehaviour, IPointerClickHandler
    {
        public event EventHandler<string> LinkClickedEvent;

        public void OnPointerClick(PointerEventData eventData)
        {
            var text = GetComponent<TMP_Text>();
            // A null camera suits a screen-space overlay canvas. A result of -1 means the click
            // hit no link.
            var linkIndex = TMP_TextUtilities.FindIntersectingLink(text, eventData.position, null);
            if (linkIndex != -1)
            {
                LinkClickedEvent?.Invoke(this, text.textInfo.linkInfo[linkIndex].GetLinkID());
            }
        }
    }
}
