/*
 * Provides the ISubWorld interface for one sub-world by delegating to injected managers. Load runs
 * three steps in order: it applies the environment, then loads remote content, then builds the
 * scene through the loader. Save first copies the scene into the model, then saves text entries,
 * then sends the model through the remote bridge. Adding a decoration or NPC creates it through
 * the scene-object manager, sends an analytics event and returns the object; the second overload
 * of each also sets a position. Most properties read straight through to the model, the passage
 * manager or the light manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Analytics;
using Database;
using Database.Metadata;
using Database.Save;
using Isometric;
using IsoTools;
using JetBrains.Annotations;
using Lights;
using Remote.WebServices.Responses.DataModels;
using RSG;
using SceneObjectManagement;
using TextManagement;
using UI;
using UI.BlockUI;
using UnityEngine;
using Utils;
using WorldEditing.UIElements.AllTriggersPanel;
using WorldObject;
using WorldObject.DecorationObject;
using WorldObject.Environments;
using WorldObject.NPCObject;
using WorldObject.Passage;
using WorldObject.Player;
using Zenject;

namespace Worlds
{
    public class SubWorldController : MonoBehaviour, Interfaces.ISubWorld
    {
        private AllTriggersPanel.Factory allTriggersFactory;
        private IAnalyticsManager analyticsManager;
        private EnvironmentsManager environmentsManager;
        /// <summary>
        /// Stops ApplyEnvironment from running twice. Load resets it to false, and a failed apply
        /// also resets it so that a later call can try again.
        /// </summary>
        private bool isEnvironmentApplied;
        private IsoWorldManager isoWorldManager;
        private LightManager lightManager;
        private MetadataManager metaManager;
        private PassageManager passageManager;

        private Isometric.Pathfinding.PathfindingManager pathfindingManager;
        private ISceneObjectManager sceneObjectManager;
        private SubWorldLoader subWorldLoader;
        private Models.SubWorldModel subWorldModel;
        private Interfaces.ISubWorldRemoteBridge subWorldRemoteBridge;
        private SubWorldSaver subWorldSaver;
        private ITextEntryManager textEntryManager;
        private IUIManager uiManager;

        /// <summary>
        /// Zenject method injection. The two optional dependencies may be missing from the
        /// container, so allTriggersFactory can stay null, and an existing PlayerCharacter is kept
        /// when none is injected.
        /// </summary>
        [Inject]
        [UsedImplicitly]
        public void Construct(SubWorldSaver subWorldSaver,
            SubWorldLoader subWorldLoader,
            Models.SubWorldModel subWorldModel,
            IUIManager uiManager,
            Interfaces.ISubWorldRemoteBridge subWorldRemoteBridge,
            ISceneObjectManager sceneObjectManager,
            ITextEntryManager textEntryManager,
            LightManager lightManager,
            IAnalyticsManager analyticsManager,
            [InjectOptional] AllTriggersPanel.Factory allTriggersFactory,
            IsoWorldManager isoWorldManager,
            EnvironmentsManager environmentsManager,
            MetadataManager metaManager,
            Isometric.Pathfinding.PathfindingManager pathfindingManager,
            PassageManager passageManager,
            [InjectOptional] IPlayerCharacter playerCharacter)
        {
            this.sceneObjectManager = sceneObjectManager;
            this.subWorldSaver = subWorldSaver;
            this.subWorldLoader = subWorldLoader;
            this.subWorldModel = subWorldModel;
            this.subWorldRemoteBridge = subWorldRemoteBridge;
            this.textEntryManager = textEntryManager;
            this.lightManager = lightManager;
            this.allTriggersFactory = allTriggersFactory;
            this.uiManager = uiManager;
            this.analyticsManager = analyticsManager;
            this.isoWorldManager = isoWorldManager;
            this.environmentsManager = environmentsManager;
            this.metaManager = metaManager;
            this.pathfindingManager = pathfindingManager;
            this.passageManager = passageManager;

            if (playerCharacter != null)
                PlayerCharacter = playerCharacter;
        }

        #region ISubWorld implementation

        public Data.LightStyle LightStyle
        {
            get { return subWorldModel.LightStyle; }
        }

        public int BpValue
        {
            get { return subWorldModel.BuildPointValue; }
            set { subWorldModel.BuildPointValue = value; }
        }

        public IPlayerCharacter PlayerCharacter { get; set; }

        /// <summary>
        /// The intro passage is the passage manager's south-west passage, and the outro is its
        /// north-east passage.
        /// </summary>
        public IPassage IntroPassage
        {
            get { return passageManager.PassageSW; }
        }

        public IPassage OutroPassage
        {
            get { return passageManager.PassageNE; }
        }

        public int BpValueAtLaunch
        {
            get { return subWorldModel.SubworldValueAtLoad; }
        }

        public bool AreLightsActive
        {
            get { return lightManager.AreLightsActive; }
        }

        public int ID
        {
            get { return subWorldModel.ID; }
        }

        public string Name
        {
            get { return subWorldModel.Name; }
        }

        public IPromise Load()
        {
            // Reset here so that ApplyEnvironment really runs for this load, even if an earlier
            // call already applied an environment.
            isEnvironmentApplied = false;
            // Each step starts only after the previous promise resolves. ApplyEnvironment catches
            // its own errors, so a failed environment still lets the content and scene steps run.
            return ApplyEnvironment(subWorldModel.EnvironmentId)
                .Then(() =>
                {
                    return subWorldRemoteBridge.LoadContent();
                })
                .Then(() =>
                {
                    return subWorldLoader.LoadSubWorld();
                });
        }

        public IPromise Save()
        {
            // The scene is copied into the model before the remote save, so the model is current
            // when the bridge builds its entity from it.
            ApplyContentToModel();
            return textEntryManager.SaveTextEntries(ID)
                .Then(() =>
                {
                    return subWorldRemoteBridge.Save();
                });
        }

        public void ApplyContentToModel()
        {
            // Replaces the model's LoadedData with the saver's output.
            // SubWorldRemoteBridge.LoadContent treats any non-null LoadedData as already loaded
            // and skips the fetch.
            subWorldModel.LoadedData = subWorldSaver.SaveSubWorld();
        }

        public IPromise<IDecorationObject> AddDecorationObject(DecorationObjectMetadata metadata)
        {
            return sceneObjectManager.GenerateDecorationObject(metadata)
                .Then(decorationObject =>
                {
                    // Chainable and plain decorations send different event names and keys. Only
                    // the plain event includes a theme, which is the first theme or its default
                    // value when there are none.
                    if (decorationObject.IsChainable)
                        analyticsManager.SendCustomEvent("AddChainable", new Dictionary<string, object>
                        {
                            {"Chainable_Name", metadata.Name},
                            {"Chainable_MetadataID", metadata.MetadataId}
                        });
                    else
                        analyticsManager.SendCustomEvent("AddDecoration", new Dictionary<string, object>
                        {
                            {"Decoration_Name", metadata.Name},
                            {"Decoration_MetadataID", metadata.MetadataId},
                            {"Decoration_Themes", metadata.Themes.FirstOrDefault()}
                        });
                    return decorationObject; //just passes it along
                });
        }

        public IPromise<IDecorationObject> AddDecorationObject(DecorationObjectMetadata metadata, Vector2 position)
        {
            // Chains onto the overload without a position, so the object is created and the
            // analytics event sent first, and the position is set last.
            return AddDecorationObject(metadata)
                .Then(decorationObject =>
                {
                    decorationObject.Position = position;
                    return decorationObject;
                });
        }

        public IPromise<INPCObject> AddNPC(NPCMetadata metadata)
        {
            return sceneObjectManager.GenerateNPC(metadata)
                .Then(npc =>
                {
                    analyticsManager.SendCustomEvent("AddNPC", new Dictionary<string, object>
                    {
                        {"NPC_Name", metadata.Name},
                        {"NPC_MetadataID", metadata.MetadataId},
                        {"NPC_Themes", metadata.Themes.FirstOrDefault()}
                    });
                    return npc;
                });
        }

        public IPromise<INPCObject> AddNPC(NPCMetadata metadata, Vector2 position)
        {
            // Same order as the decoration overload: the NPC is created and reported first, then
            // moved to the given position.
            return AddNPC(metadata)
                .Then(npc =>
                {
                    npc.Position = position;
                    return npc;
                });
        }


        public void AddWorldObject(IWorldObject worldObject)
        {
            sceneObjectManager.AddToObjectList(worldObject);
        }

        public void RemoveWorldObject(IWorldObject worldObject)
        {
            sceneObjectManager.DeleteFromList(worldObject);
            // After the object leaves the list, its area (position and size) is marked walkable
            // again so pathfinding can route through the freed tiles.
            pathfindingManager.ChangeAreaWalkabalitity(worldObject.Position, worldObject.Size, true);
        }

        public IDictionary<Guid, IWorldObject> WorldObjects
        {
            // Returns the scene-object manager's dictionary itself, keyed by Guid, not a separate
            // collection.
            get { return sceneObjectManager.WorldObjects; }
        }

        public void ToggleLightingSystem()
        {
            lightManager.ToggleLightingSystem();
        }

        public void OpenAllTriggersPanel()
        {
            // Without the optional factory, opening the panel does nothing and raises no error.
            if (allTriggersFactory == null)
                return;
            var allTriggersPanel = allTriggersFactory.Create();
            uiManager.ShowWindow(allTriggersPanel.GetComponent<UI.Behaviors.BaseUIWindow>(), true);
        }

        #endregion

        #region IDisposable implementation

        public void Dispose()
        {
            foreach (var worldObject in sceneObjectManager.WorldObjects.Values.ToList()) // we make a copy because we are going to remove objects while interating
                worldObject.Dispose();

            // Runs after every world object has been disposed, then destroys this controller's own
            // GameObject.
            Destroy(gameObject);
        }

        #endregion

        /// <summary>
        /// Loads the IsoObject data for a given environment and adds it to the scene
        /// </summary>
        /// <param name="entityId">Environment ID of a EnvironmentEntity</param>
        public IPromise ApplyEnvironment(int entityId)
        {
            // return immediately if EntityID is 0 or negative
            // also prevent this from being called twice
            if (entityId < 1 || isEnvironmentApplied)
                return PromiseUtil.Resolve();

            // Set before any async work starts, so a second call made while the first is still
            // pending also returns straight away.
            isEnvironmentApplied = true;

            return environmentsManager.GetEntity()
                .Then(cachedEntity =>
                {
                    // A null or empty result rejects the chain, which skips to the Catch below.
                    if (cachedEntity == null || cachedEntity.Count == 0)
                        return PromiseUtil.Reject<IsoObject>(new Exception("No entity was fetched from GetEntity"));

                    // First throws when no entity has this ID. The RSG promise turns that
                    // exception into a rejection, which the same Catch handles.
                    var environmentEntity = cachedEntity.First(x => x.ID == entityId);
                    var environmentMetadata = metaManager.GetEnvironmentMetadata(environmentEntity);

                    return sceneObjectManager.GenerateStaticObject(environmentMetadata);
                })
                .Then(isoOb =>
                {
                    isoOb.position = new Vector3(0.0f, 0.0f, -0.001f);
                    return isoWorldManager.AddIsoObject(isoOb, true);
                })
                .Then(isoOb =>
                {
                    // Ignores the added object so that the chain ends as a non-generic IPromise.
                    return PromiseUtil.Resolve();
                })
                .Catch(exception =>
                {
                    Debug.LogException(exception);
                    isEnvironmentApplied = false;
                    PromiseUtil.Resolve();
                });
        }


        /// <summary>
        /// Zenject factory that builds controllers from a sub-world model and an integer argument.
        /// </summary>
        public class Factory : PlaceholderFactory<Models.SubWorldModel, int, SubWorldController> { }
    }
}
