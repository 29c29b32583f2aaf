/*
 * Deactivates the assigned `AnimationControls` object once, when this component awakes.
 */
using UnityEngine;

namespace Character
{
    public class DisableBonesAnimator: MonoBehaviour
    {
        public GameObject AnimationControls;

        void Awake()
        {
            AnimationControls.SetActive(false);
        }
    }
}
