/*
 * Values written to the AnimationState integer for idle and walking.
 */
namespace Animation
{
	public enum CharactersActions
	{
		Idle = 0,
		Walk = 1,
	}
}
