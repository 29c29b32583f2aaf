/*
 * Debug console command handlers. They log in as a given or preset user, or log a support user in
 * as a target user. They also change the language, set the HTTP log level and clear local data or
 * the asset cache. The login dependencies are optional injections, so the login methods check for
 * them before use. On success both login paths mark the login screen animation as played and set
 * the logged-in user on the model. Rejected login promises are sent to Unity's exception log.
 */
using System;
using App;
using Data.Local;
using hg.ApiWebKit;
using LoginScreen;
using LoginScreen.Command;
using Remote.WebServices;
using UnityEngine;
using Console = DevConsole.Console;

namespace DebugSpecific
{
	public class DebugConsoleCommands : MonoBehaviour, IConsoleCommand
	{
		private ILanguageManager languageManager;
		private LoginCommand loginCommand;
		private LoginScreenModel loginScreenModel;
		private WebServiceInitializer webServiceInitializer;
		private SupportUserLoginCommand supportUserLoginCommand;

		/// <summary>
		/// The three optional dependencies stay null where no binding exists, which is why the
		/// login methods test for null.
		/// </summary>
		[Zenject.Inject]
		public void Construct(ILanguageManager languageManager, WebServiceInitializer webServiceInitializer, [Zenject.InjectOptional] LoginCommand loginCommand, [Zenject.InjectOptional]  LoginScreenModel loginScreenModel,
			[Zenject.InjectOptional] SupportUserLoginCommand supportUserLoginCommand)
		{
			this.languageManager = languageManager;
			this.webServiceInitializer = webServiceInitializer;
			this.loginScreenModel = loginScreenModel;
			this.loginCommand = loginCommand;
			this.supportUserLoginCommand = supportUserLoginCommand;
		}

		public void Awake()
		{
		}

		private void SupportUserLogin(string supportUsername, string supportPassword, string targetUsername)
		{
			if (supportUserLoginCommand == null)
			{
				Console.LogError("\"Can't use this function now.");
				return;
			}

			// Values are written to the shared command instance before Execute, so each call
			// overwrites what the previous call set.
			supportUserLoginCommand.SupportUsername = supportUsername;
			supportUserLoginCommand.SupportPassword = supportPassword;
			supportUserLoginCommand.TargetUsername = targetUsername;

			supportUserLoginCommand.Execute().Then(player =>
			{
				// Only the success branch touches the model. A rejected promise is logged and the
				// model stays as it was.
				loginScreenModel.IsAnimationPlayed = true;
				loginScreenModel.LoggedInUser = player;
			}).Catch(Debug.LogException);
		}

		private void Login(string username, string password)
		{
			LoginImplementation(username, password);
		}

		/// <summary>
		/// Preset shortcut that goes through the same path as Login.
		/// </summary>
		private void LogLucy()
		{
			LoginImplementation("student5", "<password>");
		}

		private void LogTeacher()
		{
			LoginImplementation("teacher@school.example", "<password>");
		}

		private void LoginImplementation(string username, string password)
		{
			// Only loginScreenModel is checked here. The exception is logged rather than thrown,
			// so the console call just returns.
			if (loginScreenModel == null)
			{
				Debug.LogException(new Exception("Console command LogDemoUser can only be used on loginScreen scene."));
				return;
			}

			loginCommand.UserName = username;
			loginCommand.Password = password;

			loginCommand.Execute().Then(player =>
			{
				loginScreenModel.IsAnimationPlayed = true;
				loginScreenModel.LoggedInUser = player;
			}).Catch(Debug.LogException);
		}

		private void ChangeLanguage(string language)
		{
			// No validation happens here; the value goes straight to the language manager's
			// setter.
			languageManager.LanguageCode = language;
		}

		private void SetHttpDebugLevel(string logLevel)
		{
			// This Enum.TryParse overload is case-sensitive, so "ERROR" parses and "error" does
			// not. Numeric strings such as "2" also parse.
			if (Enum.TryParse(logLevel, out LogSeverity result))
			{
				webServiceInitializer.HttpLogLevel = result;

				Console.LogInfo($"HttpDebugLevel is now set to \"{logLevel}\"");
			}
			else
			{
				Console.LogError($"\"{logLevel}\" is not a valid {nameof(LogSeverity)} enum, the options are: NONE, ERROR, WARNING, INFO, or VERBOSE.");
			}
		}

		private void ClearLocalData()
		{
			// Removes both the local data manager's saved data and every PlayerPrefs key.
			LocalDataManager.DestroySavedData();
			PlayerPrefs.DeleteAll();
		}

		private void ClearSavedWorld()
		{
		}
		
		private void ClearCache()
		{
			// Deletes Unity's cached asset bundles, so bundles must be fetched again on their next
			// load.
			Caching.ClearCache();
		}
	}
}
