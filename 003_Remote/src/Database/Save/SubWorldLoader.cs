/*
 * Rebuilds a sub-world scene from the data held in SubWorldModel. LoadSubWorld clears the scene
 * and sets up lighting, then creates every decoration and NPC in parallel through the scene object
 * manager. Once all of them settle, it schedules the pathfinding grid, initializes passages and
 * checks that the scene's object counts match the data. It then either spawns the player or points
 * the camera at the south-west passage, and passage triggers are enabled only as the last step.
 */
using System;
using System.Linq;
using PlayMode.Commands;
using RSG;
using UnityEngine;
using Utils;
using Utils.JSON;
using Worlds.Data;
using Zenject;

namespace Database.Save
{
    public class SubWorldLoader
    {
        private readonly Isometric.Cameras.IGameCamera camera;
        private readonly Lights.LightManager lightManager;
        private readonly SceneObjectManagement.PassageManager passageManager;
        private readonly Isometric.Pathfinding.PathfindingManager pathfindingManager;
        private readonly WorldObject.Player.IPlayerCharacter player;
        private readonly SceneObjectManagement.ISceneObjectManager sceneObjectManager;
        private readonly SpawnPlayerCommand spawnPlayerCommand;
        private readonly UI.BlockUI.StillLoaderManager stillLoaderManager;
        private readonly Worlds.Models.SubWorldModel subWorldModel;
        private readonly TextManagement.ITextEntryManager textEntryManager;
        private readonly Utils.Timer.ITimer timer;

        public SubWorldLoader(SceneObjectManagement.ISceneObjectManager sceneObjectManager,
            SceneObjectManagement.PassageManager passageManager, Worlds.Models.SubWorldModel subWorldModel,
            Isometric.Pathfinding.PathfindingManager pathfindingManager, Lights.LightManager lightManager,
            Isometric.Cameras.IGameCamera camera, Utils.Timer.ITimer timer, [InjectOptional] WorldObject.Player.IPlayerCharacter player,
            UI.BlockUI.StillLoaderManager stillLoaderManager, [InjectOptional]SpawnPlayerCommand spawnPlayerCommand)
        {
            this.sceneObjectManager = sceneObjectManager;
            this.pathfindingManager = pathfindingManager;
            this.timer = timer;
            this.camera = camera;
            this.player = player;
            this.lightManager = lightManager;
            this.passageManager = passageManager;
            this.subWorldModel = subWorldModel;
            this.stillLoaderManager = stillLoaderManager;
            this.spawnPlayerCommand = spawnPlayerCommand;
        }

        public IPromise LoadSubWorld()
        {
            // Everything below reads the value returned by JSONUtils.DeepCopy rather than
            // subWorldModel.LoadedData itself.
            SubWorldData subWorld = JSONUtils.DeepCopy(subWorldModel.LoadedData);
            
            // Clearing first matters because VerifyLoadSuccess compares the manager's totals with
            // the data, and any leftover object would cause a mismatch.
            sceneObjectManager.DeleteAll();
            lightManager.ToggleLightingSystem(lightManager.LightStyle == LightStyle.Day);
            lightManager.InitializeNumberOfLights();
            
            // CreatePathfindingGrid returns nothing, so the chain does not wait for the grid; the
            // grid is built at the end of the frame while later steps run. If VerifyLoadSuccess
            // throws, the later Then steps are skipped, including the player or camera step and
            // enabling triggers.
            return Promise.All(
                    LoadDecorationObjectInstances(subWorld.DecorationObjectInstances),
                    LoadNPCInstances(subWorld.NPCInstances))
                .Finally(CreatePathfindingGrid)
                .Then(() => passageManager.InitializePassages())
                .Then(() => VerifyLoadSuccess(subWorld))
                .Then(() =>
                {
                    // The player is optionally injected. Without one, the camera is moved to the
                    // south-west passage with 0 as MoveToObject's second argument, and its targets
                    // are then cleared.
                    if (player == null)
                    {
                        return camera.MoveToObject(passageManager.PassageSW.Transform, 0)
                            .Then(() => camera.RemoveTargets());
                    }
                    
                    stillLoaderManager.UnblockUi(false);
                    spawnPlayerCommand.Execute();
                    
                    return PromiseUtil.Resolve();
                })
                .Then(() => passageManager.EnableTriggers(true));
        }

        /// <summary>
        /// Every NPC model is loaded, nulls included, so the NPC check uses the raw count. Null
        /// decorations are skipped when loading, so their expected count leaves nulls out. Example:
        /// three decoration entries, one of them null, expect two decoration objects.
        /// </summary>
        private void VerifyLoadSuccess(SubWorldData subWorldData)
        {
            if (sceneObjectManager.NPCs.Count != subWorldData.NPCInstances.Count)
            {
                throw new Exception("The number of NPCs loaded does not match the number in the SubWorldData. \n" +
                                    $"Loaded NPCs: {sceneObjectManager.NPCs.Count} \n" +
                                    $"SubWorldData NPCs: {subWorldData.NPCInstances.Count}");
            }

            int expectedDecorationCount = subWorldData.DecorationObjectInstances.Count(d => d != null);
            if (sceneObjectManager.DecorationObjects.Count != expectedDecorationCount)
            {
                throw new Exception(
                    "The number of DecorationObjects loaded does not match the number in the SubWorldData. \n" +
                    $"Loaded DecorationObjects: {sceneObjectManager.DecorationObjects.Count} \n" +
                    $"SubWorldData DecorationObjects: {expectedDecorationCount}");
            }
        }

        private void CreatePathfindingGrid()
        {
            // Waits for the end of the frame before calling CreateGrid; any error is logged and
            // not passed on.
            timer.WaitForEndOfFrame()
                .Then(() => pathfindingManager.CreateGrid())
                .Catch(Debug.LogException);
        }

        private IPromise LoadDecorationObjectInstances(
            System.Collections.Generic.IEnumerable<WorldObject.DecorationObject.DecorationObjectModel> decorationObjectInstances)
        {
            return Promise.All(
                decorationObjectInstances
                    .Where(wi => wi != null)
                    .Select(wi => InitializeDecorationObject(wi)));
        }

        private IPromise LoadNPCInstances(
            System.Collections.Generic.IEnumerable<WorldObject.NPCObject.NPCObjectModel> npcInstances)
        {
            return Promise.All(
                npcInstances
                    .Select(wi => InitializeNPC(wi)));
        }

        /// <summary>
        /// Catch logs a generation failure so the other objects keep loading. The failed object is
        /// never added, which VerifyLoadSuccess then reports as a count mismatch.
        /// </summary>
        private IPromise InitializeDecorationObject(WorldObject.DecorationObject.DecorationObjectModel model)
        {
            return sceneObjectManager
                .GenerateDecorationObject(model)
                .Then(decorationObject =>
                {
                    sceneObjectManager.AddToObjectList(decorationObject);
                    decorationObject.IsSaved = true; //without model changed will not mark world as dirty
                })
                .Catch(Debug.LogException);
        }

        /// <summary>
        /// Follows the same pattern as InitializeDecorationObject, for NPCs.
        /// </summary>
        private IPromise InitializeNPC(WorldObject.NPCObject.NPCObjectModel model)
        {
            return sceneObjectManager
                .GenerateNPC(model)
                .Then(npc =>
                {
                    sceneObjectManager.AddToObjectList(npc);
                    npc.IsSaved = true; //without model changed will not mark world as dirty
                })
                .Catch(Debug.LogException);
        }
    }
}
