/*
 * Puts a new SpriteRenderer with the same sprite one sorting order above each child
 * SpriteRenderer, so the copies can be tinted without touching the originals. The copies are
 * destroyed later. CreateClones does nothing while clones still exist, and every method returns or
 * acts at once.
 */
using System.Collections.Generic;
using RSG;
using UnityEngine;
using Utils;

namespace WorldEditing.Behavior
{
    public class ClonesBehavior : MonoBehaviour
    {
        private readonly List<SpriteRenderer> clones = new List<SpriteRenderer>();

        public IPromise CreateClones()
        {
            if (clones.Count > 0) return PromiseUtil.Resolve();
            foreach (var source in GetComponentsInChildren<SpriteRenderer>())
            {
                var clone = new GameObject(source.name + "Clone").AddComponent<SpriteRenderer>();
                // Passing false keeps the new object's local zero position, so the clone sits
                // exactly on its source.
                clone.transform.SetParent(source.transform, false);
                clone.sprite = source.sprite;
                clone.sortingOrder = source.sortingOrder + 1;
                clones.Add(clone);
            }
            return PromiseUtil.Resolve();
        }

        public void ColorizeClones(Color color)
        {
            foreach (var clone in clones) clone.color = color;
        }

        public void KillClones()
        {
            foreach (var clone in clones) Destroy(clone.gameObject);
            // Destroy only takes effect at the end of the frame, but clearing the list now lets
            // CreateClones build new clones.
            clones.Clear();
        }
    }
}
