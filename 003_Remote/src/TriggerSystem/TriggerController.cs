/*
 * Keeps an object's trigger-result records in a TriggerModel. In play mode only, each added record
 * also becomes live objects: ResultFactory builds a result, TriggerFactory builds a trigger, and
 * the result is attached to that trigger. The queries return new lists, so changing them does not
 * change the model. The nested Factory gets a controller from the container and, when the text
 * provider has a text entry, adds a bark record for the object's type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TextManagement.Providers;
using TriggerSystem.Factories;
using TriggerSystem.TriggerData;
using WorldObject;
using Zenject;

namespace TriggerSystem
{
    public class TriggerController : ITriggerable
    {
        private readonly bool isPlayMode;
        private readonly TriggerModel model;
        private readonly ResultFactory resultFactory;
        private readonly TriggerFactory triggerFactory;

        public TriggerController(TriggerModel model, TriggerFactory triggerFactory, ResultFactory resultFactory,
            [Inject(Id = "IsPlayMode")] bool isPlayMode)
        {
            this.model = model;
            this.triggerFactory = triggerFactory;
            this.resultFactory = resultFactory;
            this.isPlayMode = isPlayMode;
        }

        public void AddTriggerResultData(TriggerResultData triggerResultData)
        {
            // The record is stored in both modes, so edit mode keeps it too, and the model raises
            // its change event here.
            model.Add(triggerResultData);
            if (!isPlayMode) return;
            var result = resultFactory.Create(triggerResultData.ResultType, triggerResultData.ResultJson);
            // Connects the new trigger to its result; the controller does not keep a reference to
            // the trigger itself.
            triggerFactory.Create(triggerResultData.ResultTriggerType, triggerResultData.TriggerJson).Result = result;
        }

        /// <summary>
        /// ToList copies the records, so later changes to the model do not reach the returned list.
        /// </summary>
        public IList<TriggerResultData> GetTriggerResultData() => model.TriggerResultData.ToList();

        public IList<TriggerResultData> GetTriggerResultData(Func<TriggerResultData, bool> predicate) =>
            model.TriggerResultData.Where(predicate).ToList();

        public int RemoveTriggerResultData(Predicate<TriggerResultData> predicate) => model.Remove(predicate);

        public class Factory : IFactory<ITriggerable>
        {
            private readonly WorldObjectBarkTriggerResultFactory barkTriggerResultFactory;
            private readonly DiContainer container;
            private readonly BaseWorldObjectData objectData;
            private readonly ITextEntryProvider textEntryProvider;

            public Factory(DiContainer container, BaseWorldObjectData objectData,
                WorldObjectBarkTriggerResultFactory barkTriggerResultFactory, ITextEntryProvider textEntryProvider)
            {
                this.container = container;
                this.objectData = objectData;
                this.barkTriggerResultFactory = barkTriggerResultFactory;
                this.textEntryProvider = textEntryProvider;
            }

            public ITriggerable Create()
            {
                // Going through the container lets the controller's own dependencies, including
                // the IsPlayMode flag, be injected.
                var controller = container.Instantiate<TriggerController>();
                var textEntry = textEntryProvider.TextEntry;
                // With no text entry the controller starts with no records.
                if (textEntry != null)
                {
                    controller.AddTriggerResultData(barkTriggerResultFactory.Create(textEntry, objectData.ObjectType));
                }
                return controller;
            }
        }
    }
}
