/*
 * Shows a row of category toggles that filter a shared FilterableList of categorized metadata.
 * Construct creates an "all" button first and then one button per Category value. Clicking a
 * category replaces the single active filter with one that keeps items whose Categories contain
 * that category; clicking "all" removes the filter. currentFilter holds the one filter this bar
 * has added, so it can be removed before the next one is added. On each enable, a coroutine
 * rebuilds the layout and restores the "all" highlight if no filter is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Constants;
using UI.Behaviors;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Zenject;
using WorldEditing.UIElements;

namespace WorldEditing.UIElements
{
    public class FilterCategoryBar<TMetadata> :  MonoBehaviour where TMetadata : Database.Metadata.ICategorized
    {
        /// <summary>
        /// Index 0 is the "all" button because Construct creates it first. The category buttons
        /// follow in Category enum order.
        /// </summary>
        private List<ToggleButton> toggleButtons;
        private FilterableList<TMetadata> filteredList;
        private Func<TMetadata, bool> currentFilter;
        private Installers.ScriptableObjects.WorldEditSettingsInstaller.CategoryIcons assetSettings;

        [Inject]
        public void Construct(FilterCategoryButton.Factory factory, FilterableList<TMetadata> metadata, Installers.ScriptableObjects.WorldEditSettingsInstaller.CategoryIcons assetSettings)
        {
            // assetSettings and toggleButtons are set before CreateAllButton runs, because that
            // method uses both.
            filteredList = metadata;
            this.assetSettings = assetSettings;
            toggleButtons = new List<ToggleButton>();
            CreateAllButton(factory);
            foreach (Database.Metadata.Category category in Enum.GetValues(typeof(Database.Metadata.Category)))
            {
                Component instance = factory.Create(category);
                instance.transform.SetParent(transform, false);
                var instanceToggle = instance.GetComponent<ToggleButton>();
                instanceToggle.ToggledOn = false;
                instanceToggle.Clicked += OnFilterChanged;
                toggleButtons.Add(instanceToggle);
            }
        }

        public void CreateAllButton(FilterCategoryButton.Factory factory)
        {
            // The factory needs a Category, so Animal is passed only to obtain a button; its icon
            // is then replaced with the "all" sprite. The button is wired to ToggleAllButton, so
            // its category is never used as a filter.
            Component instance = factory.Create(Database.Metadata.Category.Animal);
            instance.GetComponent<FilterCategoryButton>().Icon.sprite = assetSettings.All;
            instance.transform.SetParent(transform, false);
            var instanceToggle = instance.GetComponent<ToggleButton>();
            instanceToggle.Clicked += ToggleAllButton;
            instanceToggle.ToggledOn = true;
            toggleButtons.Add(instanceToggle);
        }

        public void ToggleAllButton(object sender, EventArgs args)
        {
            var button = sender as ToggleButton;
            // If a click leaves the "all" button off, it is turned back on, so "all" cannot be
            // switched off by clicking it. In that case the method returns without touching the
            // filters.
            if(button != null && !button.ToggledOn)
            {
                button.ToggledOn = true;
                return;
            }
            // start on 1 so the "all" button at 0 stays on
            for (var i = 1; i < toggleButtons.Count; i++)
            {
                toggleButtons[i].GetComponent<Image>().enabled = false;
                toggleButtons[i].ToggledOn = false;
            }
            // currentFilter may already be null here when no category was chosen. Resetting it to
            // null lets RedrawLayout restore the "all" highlight.
            filteredList.RemoveFilter(currentFilter);
            currentFilter = null;
        }

        public void OnEnable()
        {
            // Runs on every enable, so the layout is rebuilt each time the panel is reopened.
            StartCoroutine(RedrawLayout());
        }

        private IEnumerator RedrawLayout()
        {
            yield return new WaitForFixedUpdate();
            // The rebuild happens one fixed update after enabling, not inside OnEnable itself.
            LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
            
            if (currentFilter == null)
            {
                toggleButtons[0].GetComponent<Image>().enabled = true;
                toggleButtons[0].ToggledOn = true;
            }
        }

        public void OnFilterChanged(object sender, EventArgs args)
        {
            var toggleButton = sender as ToggleButton;
            if (toggleButton == null)
            {
                return;
            }
            // disable all toggle buttons
            for (var i = 0; i < toggleButtons.Count; i++)
            {
                toggleButtons[i].GetComponent<Image>().enabled = false;
                toggleButtons[i].ToggledOn = false;
            }
            // enable only the clicked
            toggleButton.GetComponent<Image>().enabled = true;
            // change the filter to the one represented by that toggle button ( identified by the category ) in a category list
            var filter = toggleButton.GetComponent<FilterCategoryButton>();
            // Each click builds a new lambda. Clicking Building twice therefore removes the first
            // Building filter and adds an equivalent new one.
            ChangeFilter(x => x.Categories.Contains(filter.Category));
            toggleButton.GetComponent<Image>().enabled = true;
        }

        private void ChangeFilter(Func<TMetadata, bool> filter)
        {
            // The add is skipped only when the very same delegate instance is passed again.
            if (currentFilter == filter)
            {
                return;
            }
            if (currentFilter != null)
            {
                filteredList.RemoveFilter(currentFilter);
            }
            filteredList.AddFilter(filter);
            currentFilter = filter;
        }

        /// <summary>
        /// Concrete subclass for DecorationObjectMetadata. It gives the bar a non-generic component
        /// type that DecorationObjectPanel's factory can add to a GameObject.
        /// </summary>
        public class WorldFilter : FilterCategoryBar<Database.Metadata.DecorationObjectMetadata>
        {
            [Inject]
            private void Construct()
            {}
        }
    }
}
