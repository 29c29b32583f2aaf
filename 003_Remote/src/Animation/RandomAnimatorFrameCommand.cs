/*
 * Restarts the clip playing on layer 0 at a random point between zero and the current state's
 * length; an animator with no clip on that layer makes the [0] index throw.
 */
using Commands;
using UnityEngine;

namespace Animation
{
	public class RandomAnimatorFrameCommand : ICommand
	{
		public Animator TargetAnimator { get; set; }

		public void Execute()
		{
			var currentAnimationName = TargetAnimator.GetCurrentAnimatorClipInfo(0)[0].clip.name;
			var stateLength = TargetAnimator.GetCurrentAnimatorStateInfo(0).length;
			var randomStartTime = Random.Range(0f, stateLength);
			TargetAnimator.Play(currentAnimationName, 0, randomStartTime);
		}
	}
}
