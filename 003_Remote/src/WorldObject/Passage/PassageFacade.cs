/*
 * Presents one passage object in the world to the rest of the game by combining its base object
 * state with the controller, view and trigger data bound for it. Text, icon, spawn point and intro
 * flag are forwarded to the controller chosen by passage type, and trigger result calls go to the
 * triggerable. The target sub-world is read from the first load-sub-world trigger result. The
 * local disposables are copied at construction and disposed together in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Database.Metadata;
using Remote.WebServices.Responses.DataModels;
using TriggerSystem;
using TriggerSystem.Results;
using TriggerSystem.Triggers;
using WorldEditing;
using WorldEditing.Models;
using WorldObject.Base;
using Zenject;

using TextEntry = Remote.WebServices.Responses.DataModels.TextEntry;
using TriggerResultData = TriggerSystem.TriggerData.TriggerResultData;
using UnityEngine;

namespace WorldObject.Passage
{
    public class PassageFacade : BaseObjectFacade, IPassage
    {
        /// <summary>
        /// Zenject factory that builds an IPassage from a prefab and a passage type.
        /// </summary>
        public class Factory : PlaceholderFactory<GameObject, PassageType, IPassage>
        {
        }

        private readonly IDisposable[] disposables;
        private readonly IPassageController passageController;
        private readonly PassageView passageView;
        private readonly ITriggerable triggerable;
        private readonly UniqueObjectData uniqueObjectData;

        public PassageFacade(GameObject gameObject,
            IsoTools.IsoObject isoObject,
            PassageModel model,
            ITriggerable triggerable,
            UniqueObjectData uniqueObjectData,
            IPassageController passageController,
            PassageView passageView,
            PassageType passageType,
            [Inject(Optional = true)] ObjectController objectController,
            [Inject(Source = InjectSources.Local)] List<IDisposable> disposables,
            [Inject(Optional = true)] WEObjectModel weObjectModel
        ) : base(model, gameObject, isoObject, objectController)
        {
            // ToArray copies the injected list, so Dispose walks the set that existed at
            // construction.
            this.disposables = disposables.ToArray();
            this.triggerable = triggerable;
            this.uniqueObjectData = uniqueObjectData;
            this.passageController = passageController;
            this.passageView = passageView;
            PassageType = passageType;

            // The world-editing model is optional and null outside editing; when present, it is
            // marked confirmed as soon as the passage is built.
            if (weObjectModel != null)
            {
                weObjectModel.Confirmed = true;
            }
        }

        public Vector4 OriginBlockedArea => new Vector4(0f, 0f, 0f, 0f);
        public List<Theme> Themes => uniqueObjectData.Themes;
        public List<Category> Categories => uniqueObjectData.Categories;
        /// <summary>
        /// True only when the controller finds a matching text entry; each read runs that query
        /// again.
        /// </summary>
        public bool HasText => TextEntry != null;
        public Sprite Icon => passageController.Icon;
        public TextEntry TextEntry => passageController.TextEntry;
        public Vector2 SpawnPoint => passageController.SpawnPoint;
        public bool IsIntroPassage => passageController.IsIntroPassage;
        public PassageType PassageType { get; }

        /// <summary>
        /// Write-only: sets the enabled flag on every ProximityTrigger component on the passage's
        /// own game object, not on its children.
        /// </summary>
        public bool TriggerEnable
        {
            set
            {
                var triggers = GameOb.GetComponents<ProximityTrigger>();
                foreach (var trigger in triggers)
                {
                    trigger.enabled = value;
                }
            }
        }

        public int Connection
        {
            get
            {
                // Only the first load-sub-world result counts, and its JSON is parsed for the
                // target SubWorldID; -1 is returned when no such result exists.
                var data = triggerable
                    .GetTriggerResultData(x => x.ResultType == ResultType.LoadSubWorld)
                    .FirstOrDefault();
                if (data == null)
                {
                    return -1;
                }

                return JsonUtility
                    .FromJson<LoadSubWorldResult.Data>(data.ResultJson).SubWorldID;
            }
        }

        /// <summary>
        /// Disposes the copied disposables in their original order.
        /// </summary>
        public void Dispose()
        {
            foreach (var disposable in disposables)
                disposable.Dispose();
        }

        /// <summary>
        /// Top edge in world space of the collider that the view moved onto its root; Collider
        /// stays null until one of the view's Be* methods has run.
        /// </summary>
        public float SpriteHeight => passageView.Collider.bounds.max.y;

        /// <summary>
        /// Always reports saved, and assignments have no effect.
        /// </summary>
        public bool IsSaved
        {
            get => true;
            set { }
        }

        public bool BaseEnabled { get; set; }

        public void AddTriggerResultData(TriggerResultData triggerResultData) =>
            triggerable.AddTriggerResultData(triggerResultData);

        public IList<TriggerResultData> GetTriggerResultData() => triggerable.GetTriggerResultData();

        public IList<TriggerResultData> GetTriggerResultData(Func<TriggerResultData, bool> predicate) =>
            triggerable.GetTriggerResultData(predicate);

        /// <summary>
        /// Returns the count reported by the triggerable.
        /// </summary>
        public int RemoveTriggerResultData(Predicate<TriggerResultData> predicate) =>
            triggerable.RemoveTriggerResultData(predicate);
    }
}
