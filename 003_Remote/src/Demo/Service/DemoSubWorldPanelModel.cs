/*
 * Panel model for demo sub-worlds that keeps the base behaviour, except that the sub-world update
 * becomes an immediately resolved promise, so nothing is sent or reloaded.
 */
using Utils;
using Worlds;
using Worlds.Interfaces;
using WorldEditing.UIElements.Subworld;


namespace Demo.Service
{
    public class DemoSubWorldPanelModel : SubWorldPanelModel
    {
        public DemoSubWorldPanelModel(IWorldRemoteBridge worldRemoteBridge, IWorld world, SubWorldRemoteBridge.Factory subWorldRemoteFactory) : base(worldRemoteBridge, world, subWorldRemoteFactory)
        {
        }

        public override RSG.IPromise UpdateSubworldIfNecessary()
        {
            return PromiseUtil.Resolve();
        }
    }
}
