/*
 * Plays the Animator state named in AnimationStateName, finding the Animator on this object or a
 * parent on first use and caching it.
 */
using TenPN.DecisionFlex;
using UnityEngine;

namespace AI.GenericActions
{
	public class PerformAnimation : Action
	{
		public string AnimationStateName;
		private Animator animatorCache;

		private Animator Animator
		{
			get { return animatorCache ?? (animatorCache = transform.GetComponentInParent<Animator>()); }
		}

		public override void Perform(IContext context)
		{
			Animator.Play(AnimationStateName);
		}
	}
}
