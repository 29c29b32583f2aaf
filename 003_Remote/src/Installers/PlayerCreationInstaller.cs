/*
 * Registers with the Zenject container everything the character-creation scene needs. This
 * includes the creation manager and guided tutorial as eagerly built singletons, one shared
 * FilterableList per part metadata type, the pixel-perfect camera already in the scene, the UI
 * manager and MetadataManager. InstallBindings then calls InstallFactories, which registers the
 * colour-button factory from the prefab in Settings, followed by the per-part change buttons, "no
 * part" buttons and panels. Each of the six part types (hair, hat, body, back gear, weapon, hand
 * gear) gets a matching list, change button, no-part button and panel, so a new part type needs a
 * binding in each group.
 */
using System;
using Com.LuisPedroFonseca.ProCamera2D;
using Commands.PromiseCommands;
using Database;
using Database.Metadata;
using PlayerCreation;
using PlayerCreation.UI;
using PlayerCreation.UI.ChangePartButtons;
using PlayerCreation.UI.PartsPanels;
using Tutorial;
using UI.UIElements.MetadataPanel;
using UnityEngine;
using Utils;
using Zenject;

namespace Installers {
	public class PlayerCreationInstaller : MonoInstaller {
		/// <summary>
		/// Must be bound in a parent context before InstallBindings runs, because InstallFactories
		/// reads the colour-button prefab from it.
		/// </summary>
		[Inject] Settings settings;

		public override void InstallBindings () {
			// NonLazy makes Zenject build the manager when the container starts rather than on
			// first request. BindInterfacesAndSelfTo also registers it under each interface it
			// implements, so Zenject's lifecycle hooks can reach it.
			Container.BindInterfacesAndSelfTo<CharacterCreationManager> ().AsSingle ().NonLazy ();

			// Each list is one shared instance made by the generic MetadataListFactory, so every
			// panel or button injecting, for example, FilterableList<HairMetadata> sees the same
			// list.
			Container
				.Bind<FilterableList<HairMetadata>> ()
				.FromFactory<MetadataListFactory<HairMetadata>> ()
				.AsSingle ();
			Container
				.Bind<FilterableList<HatMetadata>> ()
				.FromFactory<MetadataListFactory<HatMetadata>> ()
				.AsSingle ();
			Container
				.Bind<FilterableList<BodyMetadata>> ()
				.FromFactory<MetadataListFactory<BodyMetadata>> ()
				.AsSingle ();
			Container
				.Bind<FilterableList<BackGearMetadata>> ()
				.FromFactory<MetadataListFactory<BackGearMetadata>> ()
				.AsSingle ();
			Container
				.Bind<FilterableList<WeaponMetadata>> ()
				.FromFactory<MetadataListFactory<WeaponMetadata>> ()
				.AsSingle ();
			Container
				.Bind<FilterableList<HandGearMetadata>> ()
				.FromFactory<MetadataListFactory<HandGearMetadata>> ()
				.AsSingle ();

			// Takes the existing component from the scene instead of creating one, so the scene
			// must contain a ProCamera2DPixelPerfect for its consumers to resolve.
			Container
				.Bind<ProCamera2DPixelPerfect> ()
				.FromComponentInHierarchy ()
				.AsSingle ();

			// Eager like the creation manager, so the tutorial exists as soon as the scene
			// container starts.
			Container
				.BindInterfacesAndSelfTo<PlayerCreationGuidedTutorialManager> ()
				.AsSingle ()
				.NonLazy ();

			InstallFactories ();

			Container
				.Bind<UI.IUIManager> ()
				.To<UI.UIManager> ()
				.AsSingle ();

			// Create takes a string and then an Animator, in that order, and these parameter types
			// must match the Factory declared on the command.
			Container
				.BindFactory<
					string,
					Animator,
					CharacterAnimationChainablePromiseCommand,
					CharacterAnimationChainablePromiseCommand.Factory> ();

			Container
				.Bind<MetadataManager> ()
				.AsSingle ();
		}

		void InstallFactories () {
			// Each Create(color) instantiates a new copy of the configured prefab, names its
			// GameObject "ChangeComponentColorButton", and returns the ChangeComponentColorButton
			// component on it with the Color32 passed as an injected argument.
			Container
				.BindFactory<
					Color32,
					ChangeComponentColorButton,
					ChangeComponentColorButton.Factory> ()
				.FromComponentInNewPrefab (settings.ChangeComponentColorButtonPrefab)
				.WithGameObjectName ("ChangeComponentColorButton");

			// The order of these three calls does not matter, because Zenject resolves bindings
			// only after installation finishes.
			BindButtons ();
			BindNoButtons ();
			BindPanels ();
		}

		void BindPanels () {
			// Each panel factory delegates to CharPartPanel<T>.CustomFactory, and the panel and
			// metadata types must agree (BodyPanel with BodyMetadata, and so on).
			Container
				.BindFactory<
					BodyPanel,
					BodyPanel.Factory> ()
				.FromFactory<CharPartPanel<BodyMetadata>.CustomFactory<BodyPanel>> ();

			Container
				.BindFactory<
					BackGearPanel,
					BackGearPanel.Factory> ()
				.FromFactory<CharPartPanel<BackGearMetadata>.CustomFactory<BackGearPanel>> ();

			// Supplies the literal false to any bool that HairPanel injects; WhenInjectedInto
			// keeps this value from reaching any other type.
			Container
				.BindInstance (false)
				.WhenInjectedInto<HairPanel> ();

			Container
				.BindFactory<
					HairPanel,
					HairPanel.Factory> ()
				.FromFactory<CharPartPanel<HairMetadata>.CustomFactory<HairPanel>> ();

			Container
				.BindFactory<
					WeaponPanel,
					WeaponPanel.Factory> ()
				.FromFactory<CharPartPanel<WeaponMetadata>.CustomFactory<WeaponPanel>> ();

			Container
				.BindFactory<
					HandGearPanel,
					HandGearPanel.Factory> ()
				.FromFactory<CharPartPanel<HandGearMetadata>.CustomFactory<HandGearPanel>> ();

			Container
				.BindFactory<
					HatPanel,
					HatPanel.Factory> ()
				.FromFactory<CharPartPanel<HatMetadata>.CustomFactory<HatPanel>> ();
		}

		void BindButtons () {
			// Callers ask for MetadataButton<HairMetadata>.Factory and pass a HairMetadata.
			// To<ChangeHairButton> makes the concrete object a ChangeHairButton built by
			// ChangeCharPartButton's CustomFactory, so callers depend only on the generic button
			// type.
			Container
				.BindFactory<
					HairMetadata,
					MetadataButton<HairMetadata>,
					MetadataButton<HairMetadata>.Factory> ()
				.To<ChangeHairButton> ()
				.FromFactory<ChangeCharPartButton<HairMetadata>.CustomFactory<ChangeHairButton>> ();

			Container
				.BindFactory<
					BodyMetadata,
					MetadataButton<BodyMetadata>,
					MetadataButton<BodyMetadata>.Factory> ()
				.To<ChangeBodyButton> ()
				.FromFactory<ChangeCharPartButton<BodyMetadata>.CustomFactory<ChangeBodyButton>> ();

			Container
				.BindFactory<
					BackGearMetadata,
					MetadataButton<BackGearMetadata>,
					MetadataButton<BackGearMetadata>.Factory> ()
				.To<ChangeBackGearButton> ()
				.FromFactory<ChangeCharPartButton<BackGearMetadata>.CustomFactory<ChangeBackGearButton>> ();

			Container
				.BindFactory<
					WeaponMetadata,
					MetadataButton<WeaponMetadata>,
					MetadataButton<WeaponMetadata>.Factory> ()
				.To<ChangeWeaponButton> ()
				.FromFactory<ChangeCharPartButton<WeaponMetadata>.CustomFactory<ChangeWeaponButton>> ();

			Container
				.BindFactory<
					HandGearMetadata,
					MetadataButton<HandGearMetadata>,
					MetadataButton<HandGearMetadata>.Factory> ()
				.To<ChangeHandGearButton> ()
				.FromFactory<ChangeCharPartButton<HandGearMetadata>.CustomFactory<ChangeHandGearButton>> ();

			Container
				.BindFactory<
					HatMetadata,
					MetadataButton<HatMetadata>,
					MetadataButton<HatMetadata>.Factory> ()
				.To<ChangeHatButton> ()
				.FromFactory<ChangeCharPartButton<HatMetadata>.CustomFactory<ChangeHatButton>> ();
		}

		void BindNoButtons () {
			// Follows the same pattern as BindButtons, except Create takes no argument; it returns
			// the part-specific subclass, such as NoHairButton behind NoPartButton<HairMetadata>.
			Container
				.BindFactory<
					NoPartButton<HairMetadata>,
					NoPartButton<HairMetadata>.Factory> ()
				.To<NoHairButton> ()
				.FromFactory<NoPartButton<HairMetadata>.CustomFactory<NoHairButton>> ();

			Container
				.BindFactory<
					NoPartButton<BodyMetadata>,
					NoPartButton<BodyMetadata>.Factory> ()
				.To<NoBodyButton> ()
				.FromFactory<NoPartButton<BodyMetadata>.CustomFactory<NoBodyButton>> ();

			Container
				.BindFactory<
					NoPartButton<BackGearMetadata>,
					NoPartButton<BackGearMetadata>.Factory> ()
				.To<NoBackGearButton> ()
				.FromFactory<NoPartButton<BackGearMetadata>.CustomFactory<NoBackGearButton>> ();

			Container
				.BindFactory<
					NoPartButton<WeaponMetadata>,
					NoPartButton<WeaponMetadata>.Factory> ()
				.To<NoWeaponButton> ()
				.FromFactory<NoPartButton<WeaponMetadata>.CustomFactory<NoWeaponButton>> ();

			Container
				.BindFactory<
					NoPartButton<HandGearMetadata>,
					NoPartButton<HandGearMetadata>.Factory> ()
				.To<NoHandGearButton> ()
				.FromFactory<NoPartButton<HandGearMetadata>.CustomFactory<NoHandGearButton>> ();

			Container
				.BindFactory<
					NoPartButton<HatMetadata>,
					NoPartButton<HatMetadata>.Factory> ()
				.To<NoHatButton> ()
				.FromFactory<NoPartButton<HatMetadata>.CustomFactory<NoHatButton>> ();
		}

		/// <summary>
		/// Serializable so its prefab fields can be assigned in the Unity inspector;
		/// ChangeComponentColorButtonPrefab is the only field this installer reads.
		/// </summary>
		[Serializable]
		public class Settings {
			public GameObject ChangeComponentColorButtonPrefab;
			public GameObject ChangeHairButtonPrefab;
			public GameObject ChangeCharPartButtonPrefab;
			public GameObject CharPartPanelPrefab;
			public GameObject NoPartButtonPrefab;
		}
	}
}
