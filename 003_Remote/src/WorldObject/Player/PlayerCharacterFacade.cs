/*
 * Presents the player character to other code as one object. Position and orientation live on the
 * model, movement state comes from the iso agent, and action points and turns come from the
 * turn-based actor. The tickables, fixed tickables and disposables bound locally in its container
 * are run by hand through Tick, FixedTick and Dispose, which PlayerRunner calls. Construction
 * registers the iso object with the world manager, sets smooth walking and tags the object as the
 * player.
 */
using System;
using System.Collections.Generic;
using Character.Controller;
using Isometric;
using Isometric.IsoOrientation;
using Isometric.Pathfinding.Agents;
using IsoTools;
using JetBrains.Annotations;
using TurnManagement;
using UnityEngine;
using Zenject;

namespace WorldObject.Player
{
    public class PlayerCharacterFacade : IPlayerCharacter
    {
        private readonly List<IDisposable> disposables;
        private readonly List<IFixedTickable> fixedTickables;
        private readonly GameObject gameObject;
        private readonly IsoAgent isoAgent;
        private readonly PlayerCharacterModel model;
        private readonly List<ITickable> tickables;
        private readonly ITurnBasedActor turnBasedActor;
        private readonly ITurnBasedActor turnBasedActorImplementation;
        private int prevSubWorldID;
        private SceneObjectManagement.PassageManager passageManager;

        public PlayerCharacterFacade(
            GameObject gameObject,
            ITurnBasedActor turnBasedActor,
            PlayerCharacterModel model,
            IsoAgent isoAgent,
            CharacterActionController characterActionController,
            IsoObject isoObject,
            IsoWorldManager isoWorldManager,
            [Inject(Source = InjectSources.Local)] List<ITickable> tickables,
            [Inject(Source = InjectSources.Local)] List<IFixedTickable> fixedTickables,
            [Inject(Source = InjectSources.Local)] List<IDisposable> disposables)
        {
            this.gameObject = gameObject;
            this.model = model;
            this.isoAgent = isoAgent;
            this.tickables = tickables;
            this.fixedTickables = fixedTickables;
            this.disposables = disposables;
            turnBasedActorImplementation = turnBasedActor;
            isoWorldManager.AddIsoObject(isoObject, false);
            characterActionController.CharacterWalkType = CharacterWalkType.SMOOTH;
            // The tag is the literal "player", so any lookup by tag must use the same spelling and
            // casing.
            gameObject.tag = "player";
        }

        public event EventHandler<bool> IsMovingChangedEvent
        {
            // Subscriptions pass straight through to the iso agent's event, so removing a handler
            // needs the same delegate that was added.
            add => isoAgent.IsMovingChangedEvent += value;
            remove => isoAgent.IsMovingChangedEvent -= value;
        }

        public int ActionPointsUsed => turnBasedActorImplementation.ActionPointsUsed;
        public int AvailableActionPoints => turnBasedActorImplementation.AvailableActionPoints;

        public void NextTurn() => turnBasedActorImplementation.NextTurn();

        public Transform Transform => gameObject.transform;

        public Vector2 Position
        {
            get => model.Position;
            // The model is updated first, then the agent's InitializePosition runs, so the agent
            // sees the new value.
            set
            {
                model.Position = value;
                isoAgent.InitializePosition();
            }
        }

        public IsoOrientationType Orientation
        {
            get => model.Orientation;
            set => model.Orientation = value;
        }

        public string Name => gameObject.name;

        public void Tick()
        {
            // Runs the local tickables once per call, in list order.
            foreach (var tickable in tickables) { tickable.Tick(); }
        }

        public void FixedTick()
        {
            foreach (var fixedTickable in fixedTickables) { fixedTickable.FixedTick(); }
        }

        public void Dispose()
        {
            foreach (var disposable in disposables) { disposable.Dispose(); }
        }
    }
}
