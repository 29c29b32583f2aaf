/*
 * A passage's text provider, with its icon, spawn point and intro flag.
 */
using TextManagement.Providers;
using UnityEngine;

namespace WorldObject.Passage
{
    public interface IPassageController : ITextEntryProvider
    {
        Sprite Icon { get; }
        Vector2 SpawnPoint { get; }
        bool IsIntroPassage { get; }
    }
}
