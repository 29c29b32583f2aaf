/*
 * Runs every listed command component in list order as soon as the pointer is pressed, not on
 * release. An exception in one command stops the ones after it.
 */
using System.Collections.Generic;
using Commands.CommandMonobehaviour.Behaviours;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Commands.CommandMonobehaviour
{
    public class CommandButton : MonoBehaviour, IPointerDownHandler
    {
        public List<BaseMonobehaviourCommand> CommandList;

        public void OnPointerDown(PointerEventData eventData)
        {
            for (int i = 0; i < CommandList.Count; i++)
            {
                CommandList[i].Execute();
            }
        }
    }
}
