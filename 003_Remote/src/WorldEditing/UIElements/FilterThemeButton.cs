/*
 * A toggle button bound to one theme entity: it shows the theme's name, raises Clicked with that
 * entity, and is built by a factory that assigns the theme after injection.
 */
using System;
using Constants;
using Remote.WebServices.Responses.DataModels;
using TMPro;
using UI.Behaviors;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace WorldEditing.UIElements
{
	public class FilterThemeButton : ToggleButton
	{
		[SerializeField]
		private ColorizeAsset colorizer;

		[SerializeField]
		private TextMeshProUGUI label;

		private string btnLabel;

		private ThemeEntity theme;

		private ThemeEntity Theme
		{
			get => theme;
			set
			{
				theme = value;
				label.text = theme.Name;
			}
		}

		public string Text
		{
			// Overwrites the label that the Theme setter wrote, as the filter bar does for its
			// 'all' button.
			set => label.text = value;
		}

		public void Colorize(ApplicationColors color)
		{
			colorizer.Color = color;
		}

		public event EventHandler<ThemeEntity> Clicked;

		protected override void OnClick()
		{
			Clicked?.Invoke(this, theme);
		}

		public class CustomFactory : IFactory<ThemeEntity, FilterThemeButton>
		{
			private readonly DiContainer container;
			private readonly GameObject prefab;

			[Inject]
			public CustomFactory(DiContainer container, GameObject prefab)
			{
				this.container = container;
				this.prefab = prefab;
			}

			public FilterThemeButton Create(ThemeEntity param)
			{
				// Instantiating through the container lets the prefab's components receive
				// injection; assigning Theme afterwards also sets the label.
				var button = container.InstantiatePrefabForComponent<FilterThemeButton>(prefab);
				button.Theme = param;
				return button;
			}
		}

		public class Factory : PlaceholderFactory<ThemeEntity, FilterThemeButton>
		{
			[Inject]
			public Factory()
			{
			}
		}
	}
}
