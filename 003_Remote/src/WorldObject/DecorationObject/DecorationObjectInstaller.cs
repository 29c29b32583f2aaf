/*
 * Fills the per-decoration Zenject container. It binds the model under three contracts,
 * instantiates the prefab, and binds the prefab's components and the facade. It then wraps each
 * iso object's existing children in a fresh visual container. After the core world-object
 * bindings, it installs either the play-mode or the world-edit bindings, then adds the orientation
 * controller that matches the prefab's chainable flag, and finally the text entry provider.
 */
using System.Collections.Generic;
using Database.Metadata;
using Database.Save;
using Isometric;
using Isometric.IsoOrientation.Controllers;
using Isometric.IsoOrientation.Models;
using IsoTools;
using IsoTools.Physics;
using Lights;
using UnityEngine;
using WorldEditing.Behavior;
using WorldEditing.Behavior.Dragging;
using WorldEditing.Interactions;
using WorldObject.Base;
using Zenject;

namespace WorldObject.DecorationObject
{
	public class DecorationObjectInstaller : Installer<DecorationObjectInstaller>
	{
		[Inject(Id = "IsPlayMode")]
		private bool isPlayMode;

		[Inject]
		private DecorationObjectModel model;

		[Inject]
		private GameObject prefab;

		[Inject]
		private IsoVisualContainer.Factory visualContainerFactory;
		private GameObject gameObject;

		public override void InstallBindings()
		{
			// A single model instance answers requests for the concrete model, the base
			// world-object model and the lightable model.
			Container.Bind<DecorationObjectModel, WorldObjectModel, ILightableModel>().FromInstance(model).AsSingle();
			// Instantiating through the container injects the prefab's components. The resulting
			// instance is what the FromComponentOn bindings and AddVisualGameObject read from, so
			// this must come first.
			gameObject = Container.InstantiatePrefab(prefab);
			Container.Bind<GameObject>().FromInstance(gameObject).AsSingle();
			Container.Bind<IsoObject>().FromComponentOn(gameObject).AsSingle();
			// NonLazy builds the facade while the container is being set up, which runs its
			// iso-world registration without anyone having to ask for it.
			Container.Bind<IDecorationObject, IWorldObject>().To<DecorationObjectFacade>().AsSingle().NonLazy();
			Container.Bind<BaseWorldObjectData, DecorationObjectData>().FromComponentOn(gameObject).AsSingle();
			Container.Bind<IsoBoxCollider>().FromNewComponentOn(gameObject).AsSingle();

			AddVisualGameObject();
			Installer<CoreWorldObjectInstaller>.Install(Container);

			if (isPlayMode)
			{
				Installer<DecorationPlayModeInstaller>.Install(Container);
			}
			else
			{
				Installer<DecorationWorldEditInstaller>.Install(Container);
			}

			// Resolves the data component from the instantiated prefab. Chainable decorations get
			// the chainable orientation controller plus a ChainableView; all others get the plain
			// decoration controller.
			if (Container.Resolve<DecorationObjectData>().IsChainable)
			{
				Container.BindInterfacesTo<ChainableIsoOrientationController>().AsSingle();
				Container.BindInterfacesAndSelfTo<ChainableView>().AsSingle().NonLazy();
			}
			else
			{
				Container.BindInterfacesTo<DecorationIsoOrientationController>().AsSingle().NonLazy();
			}
			Container.Bind<TextManagement.Providers.ITextEntryProvider>().To<TextManagement.Providers.GenericTextEntryProvider>().AsSingle();
		}

		private void AddVisualGameObject()
		{
			// An Animator anywhere below the object adds the animated-objects behaviour to the
			// root.
			if (gameObject.GetComponentInChildren<Animator>() != null)
			{
				Container.Bind<AnimatedObjectsBehaviour>().FromNewComponentOn(gameObject).AsSingle();
			}

			// Inactive iso objects are included. Children are copied into a list before being
			// reparented, because moving them while enumerating the transform would change the
			// enumeration. For example, an iso object with children A and B ends up as iso object,
			// then visual container, then A and B. Passing false to SetParent keeps each child's
			// local transform values.
			foreach (var isoObject in gameObject.GetComponentsInChildren<global::IsoTools.IsoObject>(true))
			{
				IList<Transform> originChilds = new List<Transform>();

				foreach (Transform transf in isoObject.transform)
				{
					originChilds.Add(transf);
				}

				var isoVisual = visualContainerFactory.Create();
				isoVisual.transform.SetParent(isoObject.transform, false);

				foreach (var originChild in originChilds)
				{
					originChild.SetParent(isoVisual.transform, false);
				}
			}
		}

		private void AttachCloneInteractions(GameObject gameObject, bool isChainable = false)
		{
		}
	}
}
