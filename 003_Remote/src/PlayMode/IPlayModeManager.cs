/*
 * Loads a world via promise and reports whether it is the player's world.
 */
using RSG;

namespace PlayMode
{
	public interface IPlayModeManager
	{
		bool IsPlayersWorld { get; }

		IPromise LoadWorld();
	}
}
