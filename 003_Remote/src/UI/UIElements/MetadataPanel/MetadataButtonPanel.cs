/*
 * Lays out one button per filtered metadata entry and loads icons only for buttons that are
 * visible in the scroll view. Buttons are created once, when the window is first ready, and are
 * registered with a sibling WorldMetaButtonPanel. When the filter changes, existing buttons are
 * shown or hidden instead of being recreated. Scroll events from a ScrollRectOcclusion trigger
 * loading for newly visible buttons. The scroll subscription is switched by window open/close and
 * Dispose, and a flag guards it against double subscription.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UI.Behaviors;
using UnityEngine;
using UnityEngine.Events;
using Utils;
using Zenject;

namespace UI.UIElements.MetadataPanel
{
    public class MetadataButtonPanel<TMetadata> : MonoBehaviour, IDisposable where TMetadata : Database.Metadata.IMetadata
    {
        #region Constants

        /// <summary>
        /// Maximum number of icons loaded when the buttons are first generated.
        /// </summary>
        private const int NO_BUTTONS_TO_LOAD_AT_START = 16;
        
        #endregion
        
        #region Protected Fields
        
        protected WorldMetaButtonPanel WorldMetaButtonPanelController;
        
        protected ScrollRectOcclusion scrollRectOcclusion;
        
        #endregion

        #region Private Fields
        
        private readonly List<MetadataButton<TMetadata>> allButtonsList = new List<MetadataButton<TMetadata>>();
        
        /// <summary>
        /// Makes sure GenerateButtons runs only on the first OnWindowReady.
        /// </summary>
        private bool generated = false;
        private bool isScrollEventActive;

        private MetadataButton<TMetadata>.Factory metadataButtonFactory;
        private FilterableList<TMetadata> metadataList;
        
        #endregion

        #region Construct Methods

        [Inject]
        public void Construct(MetadataButton<TMetadata>.Factory bFactory, FilterableList<TMetadata> metadata)
        {
            metadataButtonFactory = bFactory;
            metadataList = metadata;
            // Unsubscribed in Dispose.
            metadataList.FilteredMetadataChanged += OnFilteredMetadataChanged;
        }
        
        #endregion

        #region Dispose Methods
        
        public void Dispose()
        {
            metadataList.FilteredMetadataChanged -= OnFilteredMetadataChanged;
            ActivateScrollEvent(false);
        }
        
        #endregion

        #region Icon Load

        protected void GenerateButtons()
        {
            WorldMetaButtonPanelController = GetComponent<WorldMetaButtonPanel>();

            allButtonsList.Clear();
            // Creates buttons only for entries that pass the current filter.
            for (var i = 0; i < metadataList.FilteredList.Count; i++)
            {
                var button = metadataButtonFactory.Create(metadataList.FilteredList[i]);
                allButtonsList.Add(button);
                button.IconUnloaded.AddListener(OnIconUnloaded);
            }
            
            WorldMetaButtonPanelController.AddButtonList(allButtonsList.Select(x => x.transform).ToList());
            
            if (scrollRectOcclusion == null)
            {
                scrollRectOcclusion = WorldMetaButtonPanelController.ScrollView.GetComponent<ScrollRectOcclusion>();
            }

            // Icons load after a frame, once the new buttons have a layout.
            StartCoroutine(LoadInitialIcons());
        }

        private IEnumerator LoadInitialIcons()
        {
            // Waits until the end of the frame so the buttons added this frame have been laid out
            // before visibility is checked.
            yield return new WaitForEndOfFrame();

            var scrollRectOclusion =
                WorldMetaButtonPanelController.ScrollView.GetComponent<ScrollRectOcclusion>();
            if (scrollRectOclusion != null)
            {
                scrollRectOclusion.GetVisibleTransforms();
            }

            // Caps the count at the constant: 40 buttons load 16 icons, 5 buttons load 5.
            var total =
                allButtonsList.Count > NO_BUTTONS_TO_LOAD_AT_START ? NO_BUTTONS_TO_LOAD_AT_START : allButtonsList.Count;

            for (int i = 0, loadedCount = 0; i < allButtonsList.Count && loadedCount < total; i++)
            {
                // Skips buttons that are inactive in the hierarchy, so the cap counts only loaded
                // icons; the loop stops early once the cap is reached.
                if (allButtonsList[i].gameObject.activeInHierarchy)
                {
                    allButtonsList[i].LoadIcon();
                    loadedCount++;
                }
            }
        }

        private void OnScrollChanged(object sender, ScrollOcclusionArgs scrollOcclusionArgs)
        {
            // Buttons that are already loading ignore the call, so repeated scroll events do not
            // start duplicate loads.
            LoadIcons(scrollOcclusionArgs.VisibleTransforms.Select(x => x.GetComponent<MetadataButton<TMetadata>>())
                .ToList());
        }
        
        private void OnFilteredMetadataChanged(object sender, EventArgs eventArgs)
        {
            StartCoroutine(RegenerateButtons());
        }
        
        private IEnumerator RegenerateButtons()
        {
            // No buttons have been generated yet, so there is nothing to filter.
            if (!WorldMetaButtonPanelController)
            {
                yield break;
            }
            
            yield return WorldMetaButtonPanelController.DisableButtons();
            var contentMask = WorldMetaButtonPanelController.ContentTransform.parent;

            var activeButtons = new List<Transform>();
            // Starts at index 1, so the first child of the content's parent is never treated as a
            // button.
            for (int i = 1; i < contentMask.childCount; i++)
            {
                var metaButton = contentMask.GetChild(i).GetComponent<MetadataButton<TMetadata>>();
                if (metadataList.FilteredList.Contains(metaButton.Metadata))
                {
                    activeButtons.Add(metaButton.transform);
                }
            }

            // Ordinal comparison of the names set in MetadataButton.Metadata, so
            // "B_AddObjectButton" comes before "a_AddObjectButton".
            activeButtons.Sort((x,y) => string.CompareOrdinal(x.name, y.name));
            
            yield return WorldMetaButtonPanelController
                .EnableButtons(activeButtons);
            
            if (scrollRectOcclusion == null)
            {
                scrollRectOcclusion = WorldMetaButtonPanelController.ScrollView.GetComponent<ScrollRectOcclusion>();
                // With a newly fetched component nothing is subscribed yet, so the flag is cleared
                // to let the next call subscribe.
                isScrollEventActive = false;
            }

            ActivateScrollEvent(true);
            StartCoroutine(LoadVisibleIcons());
        }

        protected IEnumerator LoadVisibleIcons()
        {
            yield return new WaitForEndOfFrame();

            LoadIcons(scrollRectOcclusion.GetVisibleTransforms().Select(x => x.GetComponent<MetadataButton<TMetadata>>())
                .ToList());
        }

        private void LoadIcons(in IList<MetadataButton<TMetadata>> buttonsToLoad)
        {
            for (int i = 0; i < buttonsToLoad.Count; i++)
            {
                buttonsToLoad[i].LoadIcon();
            }
        }

        private void OnIconUnloaded()
        {
        }
        
        #endregion

        #region Window Methods
        
        public void OnWindowReady(object sender, EventArgs e)
        {
            if (!generated)
            {
                GenerateButtons();
                generated = true;
            }

            // Runs on every open, so icons unloaded when buttons were disabled come back.
            StartCoroutine(LoadVisibleIcons());
            ActivateScrollEvent(true);
        }
        
        public void OnWindowClosed(object sender, EventArgs e)
        {
            ActivateScrollEvent(false);
        }

        #endregion

        #region Scroll Activation Method

        protected void ActivateScrollEvent(bool active)
        {
            // Returning early when the state already matches keeps OnScrollChanged from being
            // added twice or removed when absent.
            if(active == isScrollEventActive)
            {
                return;
            }

            isScrollEventActive = active;

            if (active)
            {
                scrollRectOcclusion.ScrollChanged += OnScrollChanged;
            }
            else
            {
                scrollRectOcclusion.ScrollChanged -= OnScrollChanged;
            }
        }

        #endregion
    }
}
