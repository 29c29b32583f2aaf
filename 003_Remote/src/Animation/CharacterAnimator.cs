/*
 * Wraps a character's Unity Animator, driving it through an integer AnimationState parameter and
 * named triggers. A Zenject factory builds one per Animator. Walk and idle style integers are
 * written by coroutines on the AsyncProcessor after a fixed update, while state changes and
 * triggers are written at once.
 */
using System.Collections;
using UnityEngine;
using Utils;
using Zenject;

namespace Animation
{
	public class CharacterAnimator
	{
		public class Factory : PlaceholderFactory<Animator, CharacterAnimator>
		{
			[Inject]
			public Factory()
			{
			}
		}

		private readonly AsyncProcessor asyncProcessor;
		private readonly Animator animatorComponent;

		[Inject]
		public CharacterAnimator(Animator animatorComponent, AsyncProcessor asyncProcessor)
		{
			this.animatorComponent = animatorComponent;
			this.asyncProcessor = asyncProcessor;
		}

		private const string ANIM_PROPERTY = "AnimationState";
		private const string CHARACTER_IDLE_TYPE = "CharacterIdleType";
		private const string CHARACTER_WALK_TYPE = "CharacterWalkType";

		/// <summary>
		/// Hashed form of the same name as ANIM_PROPERTY; ChangeActionTo writes the state through
		/// this hash.
		/// </summary>
		private static readonly int AnimationState = Animator.StringToHash("AnimationState");

		public bool IsAnimating { get; private set; }

		public int CharacterWalkType
		{
			set => asyncProcessor.StartCoroutine(SetAnimationInteger(CHARACTER_WALK_TYPE, value));
		}

		public int CharacterIdleType
		{
			set => asyncProcessor.StartCoroutine(SetAnimationInteger(CHARACTER_IDLE_TYPE, value));
		}

		private IEnumerator SetAnimationInteger(string animProperty, int animValue)
		{
			// Waits one fixed update before writing; the Unity object check then skips the write
			// if the Animator was destroyed in the meantime.
			yield return new WaitForFixedUpdate();
			if (animatorComponent)
				animatorComponent.SetInteger(animProperty, animValue);
		}

		public void StartDrag()
		{
			// Clears any StopDrag trigger still set, so it is not consumed right after the new
			// StartDrag.
			animatorComponent.ResetTrigger(CharacterTriggerAnimations.STOP_DRAG);
			ChangeActionTo(3);
			animatorComponent.SetTrigger(CharacterTriggerAnimations.START_DRAG);
		}

		public void StopDrag()
		{
			animatorComponent.SetTrigger(CharacterTriggerAnimations.STOP_DRAG);
		}

		public void Idle()
		{
			ChangeActionTo((int) CharactersActions.Idle);
		}

		public void AnimateWhat()
		{
			ChangeActionTo(2);
			animatorComponent.SetTrigger(CharacterTriggerAnimations.WHAT);
		}

		public void Move(bool isMoving)
		{
			ChangeActionTo(isMoving ? (int) CharactersActions.Walk : (int) CharactersActions.Idle);
		}

		private void ChangeActionTo(int actionValue)
		{
			// IsAnimating is set to true here and nowhere in this class is it set back to false.
			IsAnimating = true;
			animatorComponent.SetInteger(AnimationState, actionValue);
		}
	}
}
