/*
 * Brings SubWorldModel.LoadedData in line with the objects now in the scene and returns that same
 * object, changed in place. Entries whose InstanceId is no longer in the scene are dropped first.
 * Then each scene object whose model is flagged Updated replaces its entry at the end of the list.
 */
using System.Linq;
using IsoTools;
using UnityEngine;
using Worlds.Models;

namespace Database.Save
{
    public class SubWorldSaver
    {
        private readonly SceneObjectManagement.ISceneObjectManager sceneObjectManager;
        private readonly SubWorldModel model;
        
        public SubWorldSaver(SceneObjectManagement.ISceneObjectManager sceneObjectManager, SubWorldModel model)
        {
            this.sceneObjectManager = sceneObjectManager;
            this.model = model;
        }

        /// <summary>
        /// Pruning runs before merging, so entries for deleted objects are gone before updated
        /// models are added. Null decoration entries are dropped in the same pass.
        /// </summary>
        public SubWorldData SaveSubWorld()
        {
            //Remove deleted in game objects first
            model.LoadedData.DecorationObjectInstances.RemoveAll(
                x => x == null || sceneObjectManager.DecorationObjects.All(y => x.InstanceId != y.Value.InstanceId));

            model.LoadedData.NPCInstances.RemoveAll(
                x => sceneObjectManager.NPCs.All(y => x.InstanceId != y.Value.InstanceId));

            //Look for updated/new decoration objects
            foreach (var decorationObject in sceneObjectManager.DecorationObjects.Values)
            {
                var decorationObjectModel = decorationObject.GetModel();
                
                if (decorationObjectModel.Updated)
                {
                    // Contains and Remove use the model type's Equals, so a matched entry is taken
                    // out and re-added at the end. Example: [A, B, C] with B updated becomes [A,
                    // C, B]. A scene object whose model is neither Updated nor already listed is
                    // not added.
                    if (model.LoadedData.DecorationObjectInstances.Contains(decorationObjectModel))
                    {
                        model.LoadedData.DecorationObjectInstances.Remove(decorationObjectModel);
                    }

                    model.LoadedData.DecorationObjectInstances.Add(decorationObjectModel);
                }
            }

           //Look for updated/new NPCs
            foreach (var npc in sceneObjectManager.NPCs.Values)
            {
                var npcModel = npc.GetModel();
                
                if (npcModel.Updated)
                {
                    if (model.LoadedData.NPCInstances.Contains(npcModel))
                    {
                        model.LoadedData.NPCInstances.Remove(npcModel);
                    }

                    model.LoadedData.NPCInstances.Add(npcModel);
                }
            }
            
            return model.LoadedData;
        }

        private static Vector3 GetSavePosition(IsoObject isoObject)
        {
            return isoObject.position;
        }
    }
}
