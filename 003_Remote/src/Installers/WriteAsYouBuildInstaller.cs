/*
 * Binds the write-as-you-build controller and model as eagerly built singletons, plus prefab
 * factories for the star-spending, price-tag and star gain and loss visuals. WorldEditingInstaller
 * installs it only when the challenge rules turn the mode on.
 */
using WorldEditing.WriteAsYouBuild;
using Zenject;
using UnityEngine;
using System;
using WorldObject;

namespace Installers
{
	public class WriteAsYouBuildInstaller : Installer<WriteAsYouBuildInstaller>
	{

		/// <summary>
		/// This comes from the enclosing container and must be bound before Install runs.
		/// </summary>
		[Inject]
		private Settings settings;

		public override void InstallBindings ()
		{
			Container.Bind<WriteAsYouBuildController> ().AsSingle ().NonLazy ();
			Container.Bind<WriteAsYouBuildModel> ().AsSingle ().NonLazy ();

			Container.BindFactory<Transform, Vector2, SpendBpStar, SpendBpStar.Factory> ()
			         .FromComponentInNewPrefab (settings.SpendBpStarPrefab);

			Container.BindFactory<int, Transform, Vector2, WorldObjectType, PriceTag, PriceTag.Factory> ()
			         .FromComponentInNewPrefab (settings.PriceTagPrefab);

			Container.BindFactory<int, Transform, Vector2, GainStarAnim, GainStarAnim.Factory> ()
			         .FromComponentInNewPrefab (settings.GainStarPrefab);

			// Unlike the other factories, this one takes a Vector3 position instead of a Vector2.
			Container.BindFactory<int, Transform, Vector3, LoseStarAnim, LoseStarAnim.Factory> ()
			         .FromComponentInNewPrefab (settings.LoseStarPrefab);
		}

		[Serializable]
		public class Settings
		{
			public GameObject SpendBpStarPrefab;

			public GameObject PriceTagPrefab;

			public GameObject GainStarPrefab;

			public GameObject LoseStarPrefab;
		}
		
	}
}
