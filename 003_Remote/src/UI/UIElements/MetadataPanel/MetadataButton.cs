/*
 * Drives a pooled UI button that shows an icon for one metadata entry, loading the icon
 * asynchronously and releasing it when hidden. Setting Metadata renames the GameObject and clears
 * the continueLoading flag. LoadIcon waits briefly, loads either a texture or a prefab holding a
 * SpriteRenderer, and applies the result only if the flag is still set. UnloadIcon destroys the
 * sprite and restores the spinner. The nested Pool drives both on despawn and respawn, and
 * OnEnable and OnDisable drive them while the object is toggled.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using AssetManagement;
using RSG;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Utils.Timer;
using Zenject;

namespace UI.UIElements.MetadataPanel
{
    public abstract class MetadataButton<TMetadata> : MonoBehaviour where TMetadata : Database.Metadata.IMetadata
    {
        #region Constants

        /// <summary>
        /// Delay in seconds before a load starts, so that a load cancelled within this window never
        /// fetches anything.
        /// </summary>
        private const float SCROLL_WAIT = 0.2f;
        
        #endregion
        
        #region Serialized Fields

        public GameObject BackgroundImage;
        public Image IconImage;
        public Image SpinningLoadIcon;
        
        #endregion

        #region Events

        public UnityEvent IconUnloaded = new UnityEvent();
        
        #endregion

        #region Protected Fields
        
        protected TMetadata metadata;
        protected IUIManager UIManager;
        
        #endregion


        #region Private Fields

        private AssetLoader assetLoader;
        
        /// <summary>
        /// True from a LoadIcon call until UnloadIcon or the Metadata setter clears it; it blocks
        /// repeated loads and marks whether a finished load should still be shown.
        /// </summary>
        private bool continueLoading = false;
        /// <summary>
        /// Set once the pool has initialised this button, so OnEnable only reloads buttons that
        /// came from the pool.
        /// </summary>
        private bool inMemoryPool;

        private ITimer timer;
        
        #endregion

        #region Construct Methods
        
        [Inject]
        public void Construct(IUIManager uiManager, AssetLoader assetLoader, ITimer timer)
        {
            UIManager = uiManager;
            this.assetLoader = assetLoader;
            this.timer = timer;
        }
        
        #endregion

        #region Icon Methods

        public virtual void LoadIcon()
        {
            // A load is already pending or done, so a second call would start a duplicate request.
            if(continueLoading)
            {
                return;
            }
            
            if (Metadata.IsSpriteIcon)
            {
                timer.WaitFor(SCROLL_WAIT).Then(() =>
                    {
                        IList<IPromise<Texture2D>> loadPromises = new List<IPromise<Texture2D>>();
                        // Checked again after the wait because the flag may have been cleared
                        // meanwhile; if so the list stays empty and the combined promise resolves
                        // with no items.
                        if (continueLoading)
                        {
                            loadPromises.Add(assetLoader.Load<Texture2D>(Metadata.AssetBundle, Metadata.Icon));
                        }
                        return Promise<Texture2D>.All(loadPromises);
                    })
                    .Then(textures =>
                    {
                        var textureList = textures as IList<Texture2D> ?? textures.ToList();
                        var texture = textureList.FirstOrDefault();
                        // An empty result, from a cancelled request, ends the chain here.
                        if (texture == null)
                        {
                            return;
                        }
                        if (continueLoading)
                        {
                            SpinningLoadIcon.gameObject.SetActive(false);
                            IconImage.gameObject.SetActive(true);
                            // Builds a sprite covering the whole texture with a centred pivot, for
                            // example a 64x64 texture gives Rect(0, 0, 64, 64).
                            IconImage.sprite = Sprite.Create(texture,
                                new Rect(0f, 0f, texture.width, texture.height),
                                new Vector2(0.5f, 0.5f));
                        }
                        else
                        {
                            // The load finished after the button was unloaded, so the texture is
                            // not shown and listeners are told the icon is gone.
                            IconUnloaded.Invoke();
                        }
                    })
                    .Catch(Debug.LogException);
            }
            else
            {
                // Same flow as the texture branch, except the asset is a GameObject and its
                // SpriteRenderer's sprite is copied.
                timer.WaitFor(SCROLL_WAIT).Then(() =>
                    {
                        IList<IPromise<GameObject>> loadPromises = new List<IPromise<GameObject>>();
                        if (continueLoading)
                        {
                            loadPromises.Add(assetLoader.Load<GameObject>(Metadata.AssetBundle, Metadata.Icon));
                        }
                        return Promise<GameObject>.All(loadPromises);
                    })
                    .Then(gameObjects =>
                    {
                        var gameObjectsList = gameObjects as IList<GameObject> ?? gameObjects.ToList();
                        var icon = gameObjectsList.FirstOrDefault();
                        if (icon == null)
                        {
                            return;
                        }

                        if (continueLoading)
                        {
                            SpinningLoadIcon.gameObject.SetActive(false);
                            IconImage.gameObject.SetActive(true);
                            IconImage.sprite = Instantiate(icon.GetComponent<SpriteRenderer>().sprite);
                        }
                        else
                        {
                            IconUnloaded.Invoke();
                        }
                    })
                    .Catch(Debug.LogException);
            }

            // Set after the chain is scheduled; the checks inside the chain read this value once
            // the wait ends.
            continueLoading = true;
        }
        
        #endregion

        #region Getter/Setter

        public virtual TMetadata Metadata
        {
            get => metadata;
            protected internal set
            {
                if (value != null)
                {
                    // Names the GameObject after the entry, for example Name "Chair" gives
                    // "Chair_AddObjectButton", and an empty Name with Prefab "Lamp" gives
                    // "Lamp_AddObjectButton".
                    var stringBuilder = new StringBuilder();
                    if (!string.IsNullOrEmpty(value.Name))
                    {
                        stringBuilder.Append(value.Name)
                            .Append("_AddObjectButton");
                    }
                    else
                    {
                        stringBuilder.Append(value.Prefab)
                            .Append("_AddObjectButton");
                    }
                    name = stringBuilder.ToString();
                }

                metadata = value;
                // Clearing the flag stops a pending load for the old entry from being shown and
                // lets the next LoadIcon run.
                continueLoading = false;
            }
        }
        #endregion

        #region Unity Methods

        public virtual void UnloadIcon()
        {
            // Nothing was loaded or requested, so there is nothing to release.
            if(!continueLoading)
            {
                return;
            }

            // Only destroys and reports when a sprite is present on the first child's Image, so an
            // unload during a pending load just resets the visuals.
            if (transform.GetChild(0).GetComponent<Image>().sprite != null)
            {
                Destroy(IconImage.sprite);
                IconImage.sprite = null;
                IconUnloaded.Invoke();
            }

            continueLoading = false;
            SpinningLoadIcon.gameObject.SetActive(true);
            IconImage.gameObject.SetActive(false);
        }
        
        private void OnEnable()
        {
            // A button that has not yet been through the pool, or has no entry, is left alone.
            if (inMemoryPool && Metadata != null)
            {
                LoadIcon();
            }
        }

        private void OnDisable()
        {
            UnloadIcon();
        }
        
        #endregion

        #region Installer and Pool
        
        /// <summary>
        /// Creates a button from a metadata entry.
        /// </summary>
        public class Factory : PlaceholderFactory<TMetadata, MetadataButton<TMetadata>>
        {
        }

        public class Pool : MonoMemoryPool<TMetadata, MetadataButton<TMetadata>>
        {
            protected override void OnDespawned(MetadataButton<TMetadata> item)
            {
                // Unloads first while the entry is still set, then clears it; for a reference type
                // the null value skips the renaming.
                item.UnloadIcon();
                item.Metadata = default(TMetadata);
            }

            protected override void Reinitialize(TMetadata metadata, MetadataButton<TMetadata> item)
            {
                item.Metadata = metadata;
                item.LoadIcon();
                // Set after the first load so later OnEnable calls reload the icon; an immediate
                // LoadIcon call returns early because the flag is already set.
                item.inMemoryPool = true;
            }
        }
        
        #endregion
    }
}
