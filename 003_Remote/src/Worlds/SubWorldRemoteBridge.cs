/*
 * Moves a sub-world model to and from the web service through get, put and update operations.
 * LoadContent fetches the sub-world and its content only when the model has no data yet, then
 * copies the result into the model. Save uses put when the model's ID is 0 and update otherwise,
 * blocks the UI during the request and refreshes the model from the entity the server returns.
 * Each request sets its parameters on the injected operation object and then calls Send.
 */
using Remote.WebServices.Operations;
using RSG;
using UI.BlockUI;
using Utils;
using Worlds.Models;
using Worlds.Interfaces;
using Zenject;

namespace Worlds
{
    public class SubWorldRemoteBridge : ISubWorldRemoteBridge
    {
        private readonly IGetSubWorldOperation getOperation;
        private readonly SubWorldModel model;
        private readonly IPutSubWorldOperation putOperation;
        private readonly UIShieldManager uiShield;
        private readonly IUpdateSubWorldOperation updateOperation;

        public SubWorldRemoteBridge(SubWorldModel model,
            UIShieldManager uiShield,
            IGetSubWorldOperation getOperation,
            IUpdateSubWorldOperation updateOperation,
            IPutSubWorldOperation putOperation)
        {
            this.model = model;
            this.uiShield = uiShield;
            this.getOperation = getOperation;
            this.updateOperation = updateOperation;
            this.putOperation = putOperation;
        }

        public IPromise LoadContent(bool forceLoad = false)
        {
            // Data already in the model skips the fetch unless forceLoad is true.
            // SubWorldController.ApplyContentToModel also fills LoadedData, so after a save
            // snapshot no fetch happens.
            if (model.LoadedData != null && !forceLoad)
                return PromiseUtil.Resolve();

            return GetSubWorld(model.ID, true)
                .Then(entity =>
                {
                    // The entity fields are copied first, then the content is stored as
                    // LoadedData.
                    model.FromEntity(entity, true);
                    model.LoadedData = entity.Content;
                });
        }

        public IPromise Save(bool forceConnects = false)
        {
            // An ID of 0 selects the put path. For a new sub-world, FromEntity later receives true
            // so the model takes the values the server returns.
            var isAddingSubworld = model.ID == 0;

            // Update passes forceConnects to ToEntity and its opposite as isIgnoreInitial. By
            // default that means ToEntity(false) and isIgnoreInitial true.
            var savePromise = isAddingSubworld 
                ? PutSubWorld(model.ToEntity(true)) 
                : UpdateSubWorld(model.ToEntity(forceConnects), !forceConnects);

            // The request has already been created when the UI is blocked, and both the success
            // and failure paths below unblock it.
            uiShield.BlockUi(false);

            // Failures are only logged after unblocking. The promise returned by Catch resolves
            // either way, so a caller such as SubWorldController.Save continues normally.
            return savePromise.Then(subWorldEntity =>
            {
                uiShield.UnblockUi(false);
                model.FromEntity(subWorldEntity, isAddingSubworld);
            }).Catch(exception =>
            {
                UnityEngine.Debug.LogException(exception);
                uiShield.UnblockUi(false);
            });
        }

        private IPromise<Remote.WebServices.Responses.DataModels.SubWorldEntity> GetSubWorld(int subworldID,
            bool withContent)
        {
            // Parameters are set on the shared operation instance just before Send reads them.
            getOperation.SubWorldID = subworldID;
            getOperation.WithContent = withContent;
            return getOperation.Send();
        }

        private IPromise<Remote.WebServices.Responses.DataModels.SubWorldEntity> UpdateSubWorld(
            Remote.WebServices.Responses.DataModels.SubWorldEntity subWorld,
            bool isIgnoreInitial = true)
        {
            updateOperation.SubWorldID = subWorld.ID;
            updateOperation.SubWorldEntity = subWorld;
            updateOperation.IsIgnoreInitial = isIgnoreInitial;
            return updateOperation.Send();
        }

        private IPromise<Remote.WebServices.Responses.DataModels.SubWorldEntity> PutSubWorld(
            Remote.WebServices.Responses.DataModels.SubWorldEntity subWorld)
        {
            putOperation.SubWorldEntity = subWorld;
            return putOperation.Send();
        }


        /// <summary>
        /// Zenject factory that builds a bridge for a given sub-world model.
        /// </summary>
        public class Factory : PlaceholderFactory<Models.SubWorldModel,ISubWorldRemoteBridge>{ }
    }
}
