/*
 * Mirrors this component's own enable state onto a list of other GameObjects, activating them on
 * enable and deactivating them on disable.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Utils
{
    public class EnableBasedOnSelf : MonoBehaviour
    {
        public List<GameObject> GameObjects;

        public void OnEnable()
        {
            ToggleAllGameObjects(true);
        }

        public void OnDisable()
        {
            ToggleAllGameObjects(false);
        }

        private void ToggleAllGameObjects(bool activate)
        {
            // GameObjects must be assigned, and an empty list is a no-op.
            for (int i = 0; i < GameObjects.Count; i++)
            {
                GameObjects[i].SetActive(activate);
            }
        }
    }
}
