/*
 * Shows the sky prefab that fits the active subworld's light style and the current scheduled
 * event. Both the world-loaded and subworld-switch events call UpdateSky, which picks one of six
 * bundle assets and does nothing if that one is already loaded. Otherwise it destroys the old
 * instance and unloads its bundle. It then loads the new asset asynchronously and instantiates it
 * under this object through the DI container, and OnDestroy removes the event handlers.
 */
using System;
using AssetManagement;
using Worlds.Data;
using Worlds.Interfaces;
using Zenject;

namespace Isometric.UI
{
    using ScheduledEvent;
    using UnityEngine;
    
    public class SkyView : MonoBehaviour
    {
        private readonly BundleAssetInfo christmasDay = new BundleAssetInfo("local/sky_christmas_day", "ChristmasSkyParallaxDay");
        private readonly BundleAssetInfo christmasNight = new BundleAssetInfo("local/sky_christmas_night", "ChristmasSkyParallaxNight");
        private readonly BundleAssetInfo defaultDay = new BundleAssetInfo("local/sky_default_day", "SkyParallaxDay");
        private readonly BundleAssetInfo defaultNight = new BundleAssetInfo("local/sky_default_night", "SkyParallaxNight");
        private readonly BundleAssetInfo halloweenDay = new BundleAssetInfo("local/sky_halloween_day", "HalloweenSkyParallaxDay");
        private readonly BundleAssetInfo halloweenNight = new BundleAssetInfo("local/sky_halloween_night", "HalloweenSkyParallaxNight");

        private DiContainer diContainer;
        private BundleAssetInfo loadedSkyAssetInfo;
        private GameObject prefabComponent;
        private ScheduledEventManager scheduledEventManager;
        private StreamingAssetManager streamingManager;

        private IWorld world;

        /// <summary>
        /// Runs on injection, and the handlers are attached here, so sky updates only start after
        /// injection.
        /// </summary>
        [Inject]
        private void Construct(IWorld world, DiContainer diContainer, StreamingAssetManager streamingManager, ScheduledEventManager scheduledEventManager)
        {
            this.world = world;
            this.diContainer = diContainer;
            this.streamingManager = streamingManager;
            this.scheduledEventManager = scheduledEventManager;

            this.world.WorldLoadedEvent += OnWorldLoaded;
            this.world.SwitchSubworldEvent += OnWorldLoaded;
        }

        private BundleAssetInfo GetDesiredSkyAsset()
        {
            // A missing active subworld yields null, which isn't Night, so the day sky is chosen.
            if (world.ActiveSubWorld?.LightStyle == LightStyle.Night)
            {
                // Christmas and Halloween have their own skies, and any other event or none falls
                // back to the default one.
                switch (scheduledEventManager.CurrentEvent)
                {
                    case ScheduledEvent.Christmas:
                        return christmasNight;
                    case ScheduledEvent.Halloween:
                        return halloweenNight;
                    default:
                        return defaultNight;
                }
            }

            switch (scheduledEventManager.CurrentEvent)
            {
                case ScheduledEvent.Christmas:
                    return christmasDay;
                case ScheduledEvent.Halloween:
                    return halloweenDay;
                default:
                    return defaultDay;
            }
        }

        private void OnWorldLoaded(object sender, EventArgs e)
        {
            UpdateSky();
        }


        public void UpdateSky()
        {
            var desiredSkyAsset = GetDesiredSkyAsset();

            // Before the first load, loadedSkyAssetInfo holds its default value, so the first call
            // does not return here.
            if (loadedSkyAssetInfo.Equals(desiredSkyAsset))
                return;

            //Destroy the previous sky prefab
            if (prefabComponent != null)
            {
                Destroy(prefabComponent);
            }

            // clear the asset if it was previously loaded
            if (!loadedSkyAssetInfo.Equals(default(BundleAssetInfo)))
            {
                // The previous bundle is unloaded only after its instance has been destroyed, and
                // only if one was ever loaded.
                streamingManager.Unload(loadedSkyAssetInfo.AssetBundleName, true);
            }

            // The new asset is recorded before its load finishes, so a repeated call for the same
            // sky during loading returns early.
            loadedSkyAssetInfo = desiredSkyAsset;

            // Load failures are logged through Debug.LogException.
            streamingManager.Load<GameObject>(loadedSkyAssetInfo.AssetBundleName, loadedSkyAssetInfo.AssetName)
                .Then(gameOb =>
                {
                    //Load the prefab with dependencies
                    prefabComponent = diContainer.InstantiatePrefab(gameOb, transform);

                    // Instantiating through the container injects dependencies into the prefab's
                    // components and parents it under this object.
                    prefabComponent.layer = gameObject.layer;

                    // Only the root and its direct children take this object's layer, so deeper
                    // descendants keep their own.
                    foreach (Transform skyPart in prefabComponent.transform)
                    {
                        skyPart.gameObject.layer = gameObject.layer;
                    }
                }).Catch(Debug.LogException);
        }

        private void OnDestroy()
        {
            // The handlers are removed here so a destroyed view isn't called on later world
            // events.
            world.WorldLoadedEvent -= OnWorldLoaded;
            world.SwitchSubworldEvent -= OnWorldLoaded;
        }
    }
}
