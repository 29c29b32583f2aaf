/*
 * Lets the container drive the player character: Tick, FixedTick and Dispose are each forwarded
 * unchanged to the player character, which then runs its own local lists.
 */
using System;
using Character;
using Isometric;
using Isometric.Pathfinding;
using UnityEngine;
using Users.Interfaces;
using Zenject;

namespace WorldObject.Player
{
    public class PlayerRunner : ITickable, IDisposable, IFixedTickable
    {
        private readonly IPlayerCharacter playerCharacter;

        public PlayerRunner(IPlayerCharacter playerCharacter)
        {
            this.playerCharacter = playerCharacter;
        }

        public void Dispose() { playerCharacter.Dispose(); }
        public void Tick() { playerCharacter.Tick(); }
        public void FixedTick() { playerCharacter.FixedTick(); }
    }
}
