/*
 * On Start, calls Play on each child Animator with a random normalised start time between 0 and 1,
 * so the animations don't run in step.
 */
using UnityEngine;

namespace WorldObject.Base
{
    public class AnimatedObjectsBehaviour : MonoBehaviour
    {
        private void Start()
        {
            foreach (var animator in GetComponentsInChildren<Animator>())
            {
                animator.Play(0, -1, Random.value);
            }
        }
    }
}
