/*
 * Declares a world object exposing a spawn point, type, intro flag, connection number and
 * write-only trigger flag.
 */
using UnityEngine;

namespace WorldObject.Passage
{
    public interface IPassage : IWorldObject
    {
        Vector2 SpawnPoint { get; }
        bool IsIntroPassage { get; }
        PassageType PassageType { get; }
        bool TriggerEnable { set; }
        int Connection { get; }
    }
}
