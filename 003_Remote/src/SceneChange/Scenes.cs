/*
 * Maps each GameScene value to its Unity scene name and finds which value matches the active
 * scene.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine.SceneManagement;

namespace SceneChange
{
	public class Scenes
	{
		private const string LOGIN_SCREEN_NAME = "LoginScreen";
		private const string MAIN_MENU_NAME = "MainMenu";
		private const string WORLD_EDITOR_NAME = "WorldEditor";
		private const string PLAY_MODE_NAME = "PlayMode";

		public static readonly IDictionary<GameScene, string> GameSceneIdentifiers = new Dictionary<GameScene, string>
		{
			{GameScene.LoginScreen, LOGIN_SCREEN_NAME},
			{GameScene.MainMenu, MAIN_MENU_NAME},
			{GameScene.WorldEditor, WORLD_EDITOR_NAME},
			{GameScene.PlayMode, PLAY_MODE_NAME}
		};

		/// <summary>
		/// A scene name missing from the map yields the default GameScene value, since
		/// FirstOrDefault returns a default pair.
		/// </summary>
		public static GameScene CurrentScene =>
			GameSceneIdentifiers.FirstOrDefault(x => x.Value == SceneManager.GetActiveScene().name).Key;
	}
}
