/*
 * Puts the world editor into bulldozing mode for a chosen decoration. It raises the shared
 * bulldozing flag, runs a cancel command on that object, then switches every scene decoration
 * built from the same prefab into bulldozing.
 */
using System.Linq;
using WorldEditing.Commands.ObjectControls;
using WorldEditing.Models;
using Zenject;

namespace Isometric
{
    public class BulldozerManager
    {
        private readonly CancelObjectCommand.Factory cancelObjectFactory;
        private readonly WEStateModel stateModel;
        private readonly SceneObjectManagement.ISceneObjectManager sceneManager;
        
        [Inject]
        public BulldozerManager(SceneObjectManagement.ISceneObjectManager sceneManager, WEStateModel stateModel, CancelObjectCommand.Factory cancelObjectFactory)
        {
            this.sceneManager = sceneManager;
            this.stateModel = stateModel;
            this.cancelObjectFactory = cancelObjectFactory;
        }
        
        public void ActivateBulldozer(WorldObject.DecorationObject.IDecorationObject obj)
        {
            // The flag is raised before the cancel command runs, so the command already sees the
            // editor in bulldozing mode.
            stateModel.IsBulldozing = true;
            cancelObjectFactory.Create(obj).Execute();

            // Matching is by PrefabId only, so every copy of that prefab in the scene is enabled,
            // whichever one was picked.
            foreach (var b in sceneManager.DecorationObjects.Values.Where(b => b.PrefabId == obj.PrefabId))
                b.EnableBulldozing();

        }
    }
}
