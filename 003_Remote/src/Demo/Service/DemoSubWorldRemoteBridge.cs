/*
 * Fills a sub-world model with built-in demo content instead of fetching it. LoadContent picks the
 * content by the model's ID and stores it on the model. Save resolves immediately without storing
 * anything. Each bridge serves the one SubWorldModel supplied by its factory.
 */
using Database.Rules;
using Demo.Data;
using RSG;
using Utils;
using Worlds.Interfaces;
using Worlds.Models;
using Zenject;
using IPromise = RSG.IPromise;
using ISubWorldRemoteBridge = Worlds.Interfaces.ISubWorldRemoteBridge;


namespace Demo.Service
{
    public class DemoSubWorldRemoteBridge : ISubWorldRemoteBridge
    {
        public class Factory : PlaceholderFactory<SubWorldModel, ISubWorldRemoteBridge> { }
        
        private readonly SubWorldModel model;
        private readonly DemoSubworldContent demoSubworldContent;

        public DemoSubWorldRemoteBridge(SubWorldModel model, DemoSubworldContent demoSubworldContent)
        {
            this.model = model;
            this.demoSubworldContent = demoSubworldContent;
        }

        public IPromise LoadContent(bool forceLoad = false)
        {
            // Data already loaded is kept unless forceLoad is true. In that case the content is
            // taken again from DemoSubworldContent.
            if (model.LoadedData != null && !forceLoad)
            {
                return PromiseUtil.Resolve();
            }

            // ID 1 gets the need-revision content and 2 the historical content. Any other ID,
            // including 0, gets the blank content.
            model.LoadedData = model.ID switch
            {
                1 => demoSubworldContent.GetNeedRevisionSubworld(),
                2 => demoSubworldContent.GetHistoricalSubworld(),
                _ => demoSubworldContent.GetBlankSubworld()
            };

            return PromiseUtil.Resolve();
        }

        public IPromise Save(bool forceConnects = false)
        {
            return PromiseUtil.Resolve();
        }
    }
}
