/*
 * An actor with a per-turn point budget that NextTurn resets.
 */
namespace TurnManagement
{
    public interface ITurnBasedActor
    {
        int ActionPointsUsed { get; }
        int AvailableActionPoints { get; }
        void NextTurn();
    }
}
