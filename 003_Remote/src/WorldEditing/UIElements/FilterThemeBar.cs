/*
 * Builds a row of theme toggle buttons and turns the selection into predicates on a shared
 * FilterableList. Start fetches theme entities, narrows them to the challenge's allowed themes,
 * adds a lasting allowed-theme filter, creates an 'all' button then one button per theme, applies
 * the all-themes filter and rebuilds the layout. Each later selection passes the previous
 * predicate held in currentFilter to ReplaceFilter together with the new one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Constants;
using Database.Metadata;
using Database.Rules;
using I2.Loc;
using Remote.WebServices.Responses.DataModels;
using SceneObjectManagement;
using UI.Behaviors;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Zenject;

namespace WorldEditing.UIElements
{
	public class FilterThemeBar<TMetadata> : MonoBehaviour, IInitializeAsynch where TMetadata : IThemed
	{
		/// <summary>
		/// Index 0 is always the 'all' button, because it is created before the per-theme loop;
		/// ToggleAllButton and RedrawLayout rely on that order.
		/// </summary>
		private readonly List<ToggleButton> toggleButtons = new List<ToggleButton>();

		private FilterThemeButton.Factory buttonFactory;
		private IChallengeProvider challengeProvider;
		private Func<TMetadata, bool> currentFilter;
		/// <summary>
		/// -1 means all themes are selected; otherwise it holds the ID of the chosen theme.
		/// </summary>
		private int currentTheme = -1;
		private FilterableList<TMetadata> filteredList;
		private ApplicationColors selectedButtonColor;
		private IEnumerable<ThemeEntity> themeEntities;
		private ThemesManager themesManager;

		[Inject]
		public void Construct(
			FilterThemeButton.Factory buttonFactory,
			FilterableList<TMetadata> filteredList,
			IChallengeProvider challengeProvider,
			ThemesManager themesManager,
			ApplicationColors selectedButtonColor
		)
		{
			this.challengeProvider = challengeProvider;
			this.filteredList = filteredList;
			this.buttonFactory = buttonFactory;
			this.themesManager = themesManager;
			this.selectedButtonColor = selectedButtonColor;
		}

		public event EventHandler InitializedEvent;

		public void OnEnable()
		{
			// Buttons exist only after Start's promise resolves, so an earlier enable does
			// nothing.
			if (toggleButtons.Count == 0) return;

			StartCoroutine(RedrawLayout());
		}

		public void Start()
		{
			themesManager.GetEntity()
				.Then(themes =>
				{
					// With no themes in the rules, every fetched theme is offered; otherwise the
					// deferred join keeps fetched entities whose ID the rules list, in fetched
					// order, so IDs 1,2,3 with rules [3,1] give 1, then 3.
					themeEntities = challengeProvider.CurrentChallenge.Rules.Themes.Count == 0
						? themes
						: themes.Join(challengeProvider.CurrentChallenge.Rules.Themes,
							first => first.ID,
							second => second,
							(first, second) => first);

					InitializeFilter();
					CreateButtons();
					FilterAllThemes();
					StartCoroutine(RedrawLayout());
				}).Catch(Debug.LogException);
		}

		private void CreateButtons()
		{
			CreateTheAllThemesButton();

			foreach (var theme in themeEntities)
			{
				var button = buttonFactory.Create(theme);
				button.transform.SetParent(transform, false);
				button.ToggledOn = false;
				button.Clicked += OnFilterButtonClicked;
				toggleButtons.Add(button);
				button.Colorize(selectedButtonColor);
			}

			InitializedEvent?.Invoke(this, EventArgs.Empty);
		}

		private void CreateTheAllThemesButton()
		{
			// Uses the first theme only to obtain a button and then relabels it; First throws if
			// no theme is offered.
			var button = buttonFactory.Create(themeEntities.First());
			button.transform.SetParent(transform, false);
			button.Clicked += ToggleAllButton;
			button.ToggledOn = true;
			toggleButtons.Add(button);
			button.Text = LocalizationManager.GetTranslation("Tous");
			button.Colorize(selectedButtonColor);
		}

		private void FilterAllThemes()
		{
			bool FilterAll(TMetadata x)
			{
				return x.Themes.Intersect(themeEntities.Select(y => (Theme) y.ID)).Any();
			}

			currentTheme = -1;
			if (currentFilter != null) filteredList.ReplaceFilter(currentFilter, FilterAll);
			else filteredList.AddFilter(FilterAll);
			currentFilter = FilterAll;
		}

		private void InitializeFilter()
		{
			if (challengeProvider == null) return;

			// Only a partial theme list adds this filter; an empty or complete list adds none.
			if (challengeProvider.CurrentChallenge.Rules.Themes.Count < themeEntities.Count() &&
				challengeProvider.CurrentChallenge.Rules.Themes.Count != 0)
			{
				Func<TMetadata, bool> loadFilter = x => x.Themes.Any(theme =>
					challengeProvider.CurrentChallenge.Rules.Themes.Contains((int) theme));
				filteredList.AddFilter(loadFilter);
			}
		}

		private IEnumerator RedrawLayout()
		{
			yield return new WaitForFixedUpdate();
			LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
			//Select first button toggle if it's the first time we rebuild the layout
			if (currentFilter == null)
				toggleButtons[0].ToggledOn = true;
		}

		private void ToggleAllButton(object sender, ThemeEntity args)
		{
			var button = sender as ToggleButton;
			// A click while the 'all' button is off only switches it on; a click while it is on
			// clears the theme buttons and reapplies the all-themes filter.
			if (button != null && !button.ToggledOn)
			{
				button.ToggledOn = true;
				return;
			}

			//skip the toggleAll button
			for (var i = 1; i < toggleButtons.Count; i++) toggleButtons[i].ToggledOn = false;
			FilterAllThemes();
		}

		private void OnFilterButtonClicked(object sender, ThemeEntity args)
		{
			foreach (var button in toggleButtons) button.ToggledOn = false;

			(sender as FilterThemeButton).ToggledOn = true;
			ChangeTheme(args.ID);
		}

		private void ChangeTheme(int theme)
		{
			// Reads the currentTheme field when called, so the predicate follows the latest
			// selection.
			bool Filter(TMetadata x)
			{
				return x.Themes.Contains((Theme) currentTheme);
			}

			// Reselecting the active theme is ignored; FilterAllThemes resets currentTheme to -1
			// so a theme can be chosen again afterwards.
			if (currentTheme == theme) return;

			currentTheme = theme;
			if (currentFilter != null) filteredList.ReplaceFilter(currentFilter, Filter);
			else filteredList.AddFilter(Filter);
			currentFilter = Filter;
		}
	}
}
