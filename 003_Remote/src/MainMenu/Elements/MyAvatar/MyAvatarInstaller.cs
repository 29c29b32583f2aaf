/*
 * Binds the avatar controller as one instance through its interfaces, a factory that instantiates
 * the avatar prefab from settings, and a factory for the character animation command taking a
 * string and an Animator.
 */
using Commands.PromiseCommands;
using MainMenu.Controllers;
using MainMenu.Elements.MyAvatar;
using UnityEngine;
using Zenject;

namespace MainMenu.Elements.MyAvatar
{
	public class MyAvatarInstaller : Installer < MyAvatarInstaller >
	{
		[Inject] private readonly Installers.MainMenuInstaller.Settings settings;

		public override void InstallBindings()
		{
			Container.BindInterfacesAndSelfTo<MyAvatarController>().AsSingle();

			Container.BindFactory<MyAvatarView, MyAvatarView.Factory>().FromComponentInNewPrefab(settings.MyAvatarPrefab);

			Container
				.BindFactory < string, Animator, CharacterAnimationChainablePromiseCommand,
					CharacterAnimationChainablePromiseCommand.Factory >();
		}
	}
}
