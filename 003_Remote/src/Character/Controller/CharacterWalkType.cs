/*
 * Holds integer walk-type constants; SMOOTH is the only one.
 */
namespace Character.Controller
{
	public static class CharacterWalkType
	{
		public const int SMOOTH = 0;
	}
}
