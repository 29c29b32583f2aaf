/*
 * Holds a world's state in memory and converts it to and from WorldEntity. FromEntity copies the
 * scalar fields and merges sub-worlds by ID: it reuses existing SubWorldModels, creates missing
 * ones through the sub-world factory, and numbers them in entity order. ToEntity builds the
 * outgoing entity, adding the sharing fields only when the user is a Manager. The nested Factory
 * builds a model through the DI container and immediately loads it from its fixed entity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Remote.WebServices.Responses.DataModels;
using Worlds.Data;
using Worlds.Interfaces;
using Users;
using Users.Interfaces;
using Zenject;

namespace Worlds.Models
{
    public class WorldModel : IWorldModel
    {
        private readonly IClassroomManager classroomManager;
        private readonly SubWorldModel.Factory subWorldModelFactory;
        private readonly IUser user;
        private SubWorldSize islandType;
        private bool isPublic;
        private List<int> subworldIds;

        public WorldModel(
            SubWorldModel.Factory subWorldModelFactory,
            IUser user,
            IClassroomManager classroomManager
        )
        {
            this.subWorldModelFactory = subWorldModelFactory;
            this.user = user;
            this.classroomManager = classroomManager;

            SubWorlds = new List<SubWorldModel>();

            Name = "";
            Description = "";

            Loaded = false;
            islandType = SubWorldSize.NotSpecified;
        }

        public WorldType WorldType { get; private set; }

        public bool Public
        {
            get => isPublic;
            set
            {
                // The event is raised only on an actual change, so assigning the current value
                // again is silent.
                if (isPublic == value) return;
                isPublic = value;
                PublicChangedEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        public SubWorldSize IslandType
        {
            get => islandType;
            set
            {
                // The island size can change only while the world has no sub-worlds, neither
                // loaded models nor stored IDs. After that the assignment is silently ignored.
                if (SubWorldIDs.Count == 0)
                {
                    islandType = value;
                }
            }
        }

        public event EventHandler PublicChangedEvent;

        public string Description { get; set; }

        public bool Loaded { get; private set; }

        public int ID { get; private set; }

        public int UserID { get; private set; }

        /// <summary>
        /// The version of the world (as in- refreshes, but most important- world upgrades)
        /// Used to see if the world is up to date with the current version, as well as determine what the user should see each time he opens it.
        /// Not to be confused with the version of the game.
        /// </summary>
        public float Version { get; private set; }

        public ISubWorld ActiveSubworld { get; set; }

        public List<int> SubWorldIDs
        {
            get
            {
                // Loaded sub-world models take precedence, and their IDs are returned as a new
                // list in SubWorlds order. Otherwise the stored list itself is returned, or a new
                // empty list when none was assigned. Assigned IDs therefore only show while
                // SubWorlds is empty.
                return SubWorlds.Count > 0
                    ? SubWorlds.Select(x => x.ID).ToList()
                    : subworldIds ?? new List<int>();
            }
            set => subworldIds = value;
        }

        public List<SubWorldModel> SubWorlds { get; set; }

        public string Name { get; set; }

        public WorldEntity ToEntity()
        {
            // Each export clears Loaded, and only FromEntity sets it back to true.
            Loaded = false;
            var entity = new WorldEntity
            {
                ID = ID,
                Name = Name,
                SubworldIDs = SubWorldIDs,
                Subworlds = SubWorlds.Select(x => x.ToEntity(true)).ToList(),
                UserID = UserID,
            };
            // Public, classroom, description and island size are written only for a Manager.
            // Writing them requires classroomManager.CurrentClassroom to be set; for other users
            // this method leaves those fields unset.
            if (user is Manager)
            {
                entity.Public = Public;
                entity.ClassroomID = classroomManager.CurrentClassroom.ID;
                entity.Description = Description;
                entity.IslandType = IslandType;
            }
            return entity;
        }

        public void FromEntity(WorldEntity entity)
        {
            this.ID = entity.ID;
            this.Name = entity.Name;
            this.UserID = entity.UserID;
            this.Version = entity.Version;
            this.WorldType = entity.WorldType;

            var order = 0;
            foreach (var subworldEntity in entity.Subworlds)
            {
                // Sub-worlds are matched by ID, so a model already in SubWorlds is updated in
                // place and not duplicated. Models whose IDs are absent from the entity stay in
                // the list with their old OrderPosition.
                var subworldModel = SubWorlds.FirstOrDefault(x => x.ID == subworldEntity.ID);
                if (subworldModel != null)
                {
                    subworldModel.FromEntity(subworldEntity, isConnectingSubworlds: true);
                }
                else
                {
                    subworldModel = this.subWorldModelFactory.Create(subworldEntity);
                    this.SubWorlds.Add(subworldModel);
                }
                // Positions follow entity order. With entity sub-worlds 7 then 3, model 7 gets 0
                // and model 3 gets 1.
                subworldModel.OrderPosition = order;
                order++;
            }

            this.Loaded = true;
            this.SubWorldIDs = entity.SubworldIDs;

            // This goes through the Public setter, so PublicChangedEvent fires if the loaded value
            // differs from the current one.
            this.Public = entity.Public;
            this.Description = entity.Description;
            // The backing field is written directly, bypassing the IslandType setter that would
            // ignore the value once sub-worlds exist.
            this.islandType = entity.IslandType;
        }

        public class Factory : IFactory<WorldModel>
        {
            private readonly DiContainer container;
            private readonly WorldEntity entity;

            public Factory(
                DiContainer container,
                WorldEntity entity
            )
            {
                this.container = container;
                this.entity = entity;
            }

            public WorldModel Create()
            {
                // The container resolves the WorldModel constructor's dependencies. Every Create
                // call loads from the same entity given to this factory.
                var model = this.container.Instantiate<WorldModel>();

                model.FromEntity(this.entity);

                return model;
            }
        }
    }
}
