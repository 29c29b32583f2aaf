/*
 * Adds the editing-only bindings for one world object. These are its ObjectController and
 * interaction components, the iso base, drag validation, the edit model, the trigger view and bark
 * bubble factory, and the single Collider2D that the controller toggles. Interactions are bound to
 * BaseWorldEditInteraction, so Zenject collects them into the list ObjectController receives. A
 * priced interaction joins that list only under write-as-you-build rules and only for an object
 * with a positive price.
 */
using System;
using Database.Rules;
using Installers;
using Isometric.IsoOrientation.Interfaces;
using TriggerSystem;
using TriggerSystem.BarkBubbles;
using TriggerSystem.Triggers;
using UnityEngine;
using Utils;
using WorldEditing;
using WorldEditing.Behavior;
using WorldEditing.Behavior.Dragging;
using WorldEditing.Components;
using WorldEditing.Interactions;
using WorldEditing.Models;
using Zenject;

namespace WorldObject.Base
{
    public class CoreWorldObjectWorldEditInstaller : Installer<CoreWorldObjectWorldEditInstaller>
    {
        /// <summary>
        /// Both minimums work out to 4.125 and apply only to a generated box collider.
        /// </summary>
        private const float MIN_COLLIDER_WIDTH = 32*(33f / 256);
        private const float MIN_COLLIDER_HEIGHT = 32*(33f / 256);
        
        [Inject]
        private IChallengeProvider challengeProvider;

        [Inject]
        private GameObject gameObject;

        [Inject]
        private BaseWorldObjectData objectData;

        [Inject]
        private SubWorldEditModeInstaller.Settings settings;

        public override void InstallBindings()
        {
            // NonLazy forces the controller component onto the object at install time.
            Container.Bind<ObjectController>()
                .FromNewComponentOn(gameObject)
                .AsSingle()
                .NonLazy();

            Container.Bind<BaseWorldEditInteraction>()
                .To<EditCommonInteraction>()
                .FromNewComponentOn(gameObject)
                .AsSingle()
                .NonLazy();

            Container.Bind<IsoBaseController>()
                .AsSingle();

            // Each object gets its own instance of the configured base prefab.
            Container.Bind<IsoObjectBase>()
                .FromComponentInNewPrefab(settings.BasePrefab)
                .AsSingle();

            // Transient, so every consumer gets a new validator.
            Container.Bind<ValidateDragPosition>()
                .AsTransient();

            Container.Bind<WEObjectModel>()
                .AsSingle();

            Container.BindInterfacesAndSelfTo<TriggerView>()
                .AsSingle()
                .NonLazy();

            Container.Bind<EditBarkBubbleFactory>()
                .AsSingle();

            // GetCollider2D runs now, during InstallBindings, so any collider changes happen
            // before anything is resolved.
            Container.Bind<Collider2D>()
                .FromInstance(GetCollider2D())
                .AsSingle();
            
            if (challengeProvider.CurrentChallenge.Rules.UseWriteAsYouBuild && objectData.Price > 0)
            {
                Container.Bind<BaseWorldEditInteraction>()
                    .To<EditPricedInteraction>()
                    .FromNewComponentOn(gameObject)
                    .AsSingle()
                    .NonLazy();
            }
        }

        private Collider2D GetCollider2D()
        {
            var colliders = gameObject.GetComponentsInChildren<Collider2D>();

            // With several colliders the problem is logged, not thrown; all but the first one
            // found are disabled and the first is used, which may sit on the root object itself.
            if (colliders.Length > 1)
            {
                Debug.LogException(
                    new Exception($"{gameObject.name} has multiple colliders, this will create problems"));

                for (int i = 0; i < colliders.Length; i++)
                {
                    if (i > 0)
                    {
                        colliders[i].enabled = false;
                    }
                }
            }

            if (colliders.Length != 0)
            {
                return colliders[0];
            }

            // With no collider, a box is built from the sprite renderers' bounds and each side is
            // raised to the minimum, so bounds of 2 by 10 become 4.125 by 10.
            var newCollider = gameObject.AddComponent<BoxCollider2D>();
            var bounds = gameObject.GetSpriteRenderersBounds();
            if (bounds.size.x < MIN_COLLIDER_WIDTH)
            {
                bounds.size = new Vector3(MIN_COLLIDER_WIDTH, bounds.size.y, bounds.size.z);
            }

            if (bounds.size.y < MIN_COLLIDER_HEIGHT)
            {
                bounds.size = new Vector3(bounds.size.x, MIN_COLLIDER_HEIGHT, bounds.size.z);
            }
            newCollider.size = bounds.size;
            // Subtracting the object's position turns the world-space bounds centre into an offset
            // relative to the object.
            newCollider.offset = bounds.center - gameObject.transform.position;
            return newCollider;
        }
    }
}
