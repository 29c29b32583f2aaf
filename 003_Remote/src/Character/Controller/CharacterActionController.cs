/*
 * Plain class that forwards movement, drag and path-failure requests to a CharacterAnimator. The
 * constructor picks a random idle style and fixes the walk style at 1. It also returns the
 * character to idle whenever the animation event handler reports that a drag ended, and schedules
 * a delayed first idle.
 */
using System;
using Animation;
using UnityEngine;

namespace Character.Controller
{
    using Utils.Timer;

    public class CharacterActionController
    {
        private readonly CharacterAnimator characterAnimator;
        private readonly ITimer timer;
        private WorldObject.NPCObject.NPCAnimationEventHandler animationEventHandler;

        public CharacterActionController(CharacterAnimator characterAnimator, ITimer timer, WorldObject.NPCObject.NPCAnimationEventHandler animationEventHandler)
        {
            this.timer = timer;
            this.characterAnimator = characterAnimator;
            this.animationEventHandler = animationEventHandler;

            animationEventHandler.EndDragEvent += OnEndDrag;

            // The int overload of Random.Range excludes its upper bound, so the idle type is 0 to
            // 7.
            CharacterIdleType = UnityEngine.Random.Range(0, 8);
            CharacterWalkType = 1;

            LoadsIntoWorld();
        }

        private void OnEndDrag(object sender, EventArgs e)
        {
            characterAnimator.Idle();
        }

        /// <summary>
        /// Write-only; the value is only passed on to the animator.
        /// </summary>
        public int CharacterWalkType
        {
            set { characterAnimator.CharacterWalkType = value; }
        }

        public int CharacterIdleType
        {
            set { characterAnimator.CharacterIdleType = value; }
        }

        /// <summary>
        /// How to show new characters so not all characters are doing in idle animation in sync in some areas.
        /// </summary>
        private void LoadsIntoWorld()
        {
            // Waits a random 0 to 1.2 seconds, then starts idle unless another animation has begun
            // meanwhile; errors from the timer chain are logged, not thrown.
            timer.WaitFor(UnityEngine.Random.Range(0f, 1.2f)).Then(() =>
                    {
                        if (!characterAnimator.IsAnimating)
                            characterAnimator.Idle();
                    })
                .Catch(Debug.LogException);
        }

        public void PathCantBeFound()
        {
            characterAnimator.AnimateWhat();
        }

        public void StartDrag()
        {
            characterAnimator.StartDrag();
        }

        public void StopDrag()
        {
            characterAnimator.StopDrag();
        }

        public void Move(bool isMoving)
        {
            characterAnimator.Move(isMoving);
        }
    }
}
