/*
 * Loads demo worlds into the world model from the fixed DemoWorlds set, with no network. Load maps
 * ID 0 to the blank demo world and looks up the world by ID. When nothing matches it falls back to
 * an empty WorldEntity, so the model is always filled. Saving resolves immediately without storing
 * anything.
 */
using System;
using System.Linq;
using Database.Rules;
using Demo.Data;
using RSG;
using Utils;
using Worlds.Interfaces;
using Worlds.Models;


namespace Demo.Service
{
    public class DemoWorldRemoteBridge : IWorldRemoteBridge
    {
        private readonly DemoWorlds demoWorlds;
        private readonly IWorldModel worldModel;

        public DemoWorldRemoteBridge(IWorldModel worldModel, DemoWorlds demoWorlds)
        {
            this.worldModel = worldModel;
            this.demoWorlds = demoWorlds;
        }
        
        public event EventHandler NeedReinitializingEvent;

        public IPromise SaveWorld()
        {
            return PromiseUtil.Resolve();
        }

        public IPromise Load(int id)
        {
            // ID 0 is served with the blank demo world.
            if (id == 0)
            {
                id = demoWorlds.BlankWorld.ID;
            }
            // An unknown ID yields a default WorldEntity instead of a rejected promise, so the
            // returned promise looks the same whether or not the world was found.
            var world = demoWorlds.AllWorlds.FirstOrDefault(x => x.ID == id) ?? new Remote.WebServices.Responses.DataModels.WorldEntity();
            worldModel.FromEntity(world);
            return PromiseUtil.Resolve();
        }

        public IPromise<SubWorldModel> AddSubWorld(ChapterRules chapterRules, bool isInitial = false, System.Collections.Generic.IList<SubWorldModel> connectedSubWorlds = null)
        {
            throw new System.NotImplementedException();
        }

        public Promise OrderAndDeleteSubworlds(System.Collections.Generic.List<SubWorldModel> subWorldModels)
        {
            throw new System.NotImplementedException();
        }
    }
}
