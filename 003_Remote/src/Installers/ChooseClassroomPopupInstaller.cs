/*
 * Registers with Zenject the parts of the classroom-choosing popup: prefab-backed factories for
 * the classroom list view and the classroom-code view, a shared controller and model, and commands
 * and a web operation. Both view factories place new instances under viewContainer, so the list
 * view and the code view end up under the same parent. Prefab references come from the injected
 * Settings. Single bindings share one instance across all injections, while transient ones build a
 * new object for each injection.
 */
using System.Collections.Generic;
using Isometric;
using LoginScreen.LoginFlow.ClassroomCode;
using MainMenu.ChooseClassroom;
using MainMenu.ChooseClassroom.Controller;
using MainMenu.ChooseClassroom.View;
using MainMenu.Commands;
using Remote.WebServices.Operations;
using TextManagement;
using UI.UIElements.Buttons;
using Users.Interfaces;
using Utils.UI;
using Worlds;
using Worlds.Data;
using Worlds.Models;
using Zenject;
using UnityEngine;

namespace Installers
{
	public class ChooseClassroomPopupInstaller : MonoInstaller
	{
		/// <summary>
		/// Resolved from an outer container when this installer is injected, so Settings must
		/// already be bound there before InstallBindings reads its prefabs.
		/// </summary>
		[Inject] Settings settings;

		[SerializeField] GameObject viewContainer;
		
		public override void InstallBindings()
		{
			// Each Create call takes the classroom list as a runtime argument and instantiates a
			// fresh copy of the prefab under viewContainer.
			Container
				.BindFactory<IList<IClassroom>, ChooseClassroomView, ChooseClassroomView.Factory>()
				.FromComponentInNewPrefab(settings.ChooseMyClassroomPrefab)
				.UnderTransform(viewContainer.transform)
				.AsSingle();

			Container
				.Bind<ChooseClassroomController>()
				.AsSingle();

			Container
				.Bind<ChooseClassroomModel>()
				.AsSingle();

			Container
				.Bind<MainMenuClassroomCodeController>()
				.AsSingle();
			
			Container
				.BindFactory<ClassroomCodeView, ClassroomCodeView.Factory>()
				.FromComponentInNewPrefab(settings.ClassroomCodePrefab)
				.UnderTransform(viewContainer.transform)
				.AsSingle();

			// No construction method is given, so the controller is built directly, with the view
			// passed in at Create time.
			Container
				.BindFactory<IClassroomCodeView, ClassroomCodeController, ClassroomCodeController.Factory>();

			Container
				.Bind<AddToClassCommand>()
				.AsTransient();

			Container
				.Bind<AddStudentToClassroomOperation>()
				.AsTransient();

			Container
				.Bind<IDisplayPopupContent>()
				.To<DisplayPopupFade>()
				.AsTransient();

			Container
				.Bind<ChangeClassroomCommand>()
				.AsTransient();
			
			// No parent transform is set here, unlike the two view factories above.
			Container.BindFactory<IClassroom, ClassroomButton, ClassroomButton.Factory>()
			         .FromComponentInNewPrefab(settings.ClassroomButtonPrefab);
		}
		
		[System.Serializable]
		public class Settings
		{
			public GameObject ChooseMyClassroomPrefab;
			public GameObject ClassroomButtonPrefab;
			public GameObject ClassroomCodePrefab;
		}
	}
}
