/*
 * Picks one sprite at random from a list when the object starts and shows it on the container's
 * SpriteRenderer.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Utils
{
    public class RandomizeSpriteBehavior : MonoBehaviour
    {
        public GameObject SpriteContainer;
        public List<Sprite> SpriteList;

        void Start()
        {
            // The integer Random.Range excludes its upper bound, so the index runs from 0 to
            // Count-1, and SpriteList needs at least one entry.
            var sprite = SpriteList[Random.Range(0, SpriteList.Count)];
            SpriteContainer.GetComponent<SpriteRenderer>().sprite = sprite;
        }
    }
}
