/*
 * Names of the Animator trigger and parameter strings used by character animation code.
 */
namespace Animation
{
	public class CharacterTriggerAnimations
	{
		public const string ATTACK = "Attack";
		public const string TRIGGEREDACTION = "IsTriggeredAction";
		public const string START_DRAG = "StartDrag";
		public const string STOP_DRAG = "StopDrag";
		public const string WHAT = "What";
	}
}
