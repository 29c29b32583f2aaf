/*
 * Sets up authentication and account web services for the whole project. An AccessTokenInterceptor
 * singleton is bound to its interfaces and to itself, two signals for access and login token
 * failures are declared, and three factories build an IGetAccessTokenCommand from credentials, an
 * auth code or a family user. The other bindings cover the user's profile, themes, environments,
 * asset bundle and client versions, password generation, sign-up checks, classrooms and login
 * tokens. These are transient and only bound when their contract is not already bound; LoginToken
 * is the one shared instance.
 */
using System.Collections.Generic;
using Guest.Service;
using JetBrains.Annotations;
using Remote.Family;
using Remote.WAKExtensions.OAuth2;
using Remote.WAKExtensions.OAuth2.Models;
using Remote.WAKExtensions.OAuth2.Signals;
using Remote.WebServices.Operations;
using Remote.WebServices.Responses.DataModels;
using Zenject;

namespace Installers.WebInstallers
{
	[UsedImplicitly]
	public class WebProjectInstaller : Installer<WebProjectInstaller>
	{
		public override void InstallBindings()
		{
			// BindInterfacesAndSelfTo with AsSingle shares one instance across every interface it
			// implements and its concrete type, so all injections get the same object.
			Container.BindInterfacesAndSelfTo<AccessTokenInterceptor>().AsSingle();
			// DeclareSignal needs Zenject's SignalBusInstaller installed in this or a parent
			// container; an undeclared signal cannot be fired or subscribed to through the
			// SignalBus.
			Container.DeclareSignal<AccessTokenFailedSignal>();
			Container.DeclareSignal<LoginTokenInvalidSignal>();

			// Both string-based factories take two strings and return IGetAccessTokenCommand, so
			// callers tell them apart by Factory class, not by parameters; each ConcreteFactory
			// builds the command.
			Container.BindFactory<string, string, IGetAccessTokenCommand, GetAccessTokenFromCredentialsCommand.Factory>().FromFactory<GetAccessTokenFromCredentialsCommand.ConcreteFactory>().IfNotBound();
			Container.BindFactory<string, string, IGetAccessTokenCommand, GetAccessTokenFromAuthCodeCommand.Factory>().FromFactory<GetAccessTokenFromAuthCodeCommand.ConcreteFactory>().IfNotBound();
			// Same pattern, but the first argument is a FamilyUserStub instead of a string.
			Container.BindFactory<FamilyUserStub, string, IGetAccessTokenCommand, FamilyGetAccessTokenCommand.Factory>().FromFactory<FamilyGetAccessTokenCommand.ConcreteFactory>().IfNotBound();

			Container.Bind<IUpdateMyUserOperation>().To<UpdateMyUserOperation>().AsTransient().IfNotBound();
			// Themes and environments are requested through IGetEntityPromiseOperation closed over
			// a list of the entity type, so consumers must ask for that exact generic type.
			Container.Bind<IGetEntityPromiseOperation<List<ThemeEntity>>>().To<GetThemeOperation>().AsTransient().IfNotBound();
			Container.Bind<IGetThemeByClassroomOperation>().To<GetThemeByClassroomOperation>().AsTransient().IfNotBound();
			Container.Bind<IGetEntityPromiseOperation<List<EnvironmentEntity>>>().To<GetEnvironmentsOperation>().AsTransient().IfNotBound();
			Container.Bind<IGetMyUserOperation>().To<GetMyUserOperation>().AsTransient().IfNotBound();
			Container.Bind<IGetAssetBundleVersionOperation>().To<GetAssetBundleVersionOperation>().AsTransient().IfNotBound();
			Container.Bind<IGetInitialAssetBundleVersionOperation>().To<GetInitialAssetBundleVersionOperation>().AsTransient().IfNotBound();
			Container.Bind<IGeneratePasswordOperation>().To<GeneratePasswordOperation>().AsTransient().IfNotBound();
			Container.Bind<IVerifyClassroomCodeOperation>().To<VerifyClassroomCodeOperation>().AsTransient().IfNotBound();
			Container.Bind<IVerifyUsernameOperation>().To<VerifyUsernameOperation>().AsTransient().IfNotBound();
			Container.Bind<ISignupOperation>().To<SignupOperation>().AsTransient().IfNotBound();
			Container.Bind<IGetMyClassroomsOperation>().To<GetMyClassroomsOperation>().AsTransient().IfNotBound();
			Container.Bind<IGetClientVersionOperation>().To<GetClientVersionOperation>().AsTransient().IfNotBound();
			Container.Bind<IGetLoginTokenOperation>().To<GetLoginTokenOperation>().AsTransient().IfNotBound();
			// Bound by its concrete class, but unlike other concrete bindings in these installers
			// it is still guarded by IfNotBound.
			Container.Bind<HealthOperation>().AsTransient().IfNotBound();
			// AsSingle gives one LoginToken shared by all classes that inject it from this
			// container or its children.
			Container.Bind<Remote.LoginToken>().AsSingle();
		}
	}
}
