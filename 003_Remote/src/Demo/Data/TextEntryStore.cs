/*
 * Holds text entries in memory, keyed by int. The whole store is cleared on logout, or when a
 * scene loads while the current scene is neither play mode nor the world editor.
 */
using System;
using System.Collections.Generic;
using Remote;
using Remote.WebServices.Responses.DataModels;
using SceneChange;
using UnityEngine.SceneManagement;

namespace Demo.Data
{
	public class TextEntryStore
	{
		public readonly Dictionary<int, List<TextEntry>> TextEntries;

		public TextEntryStore(ILoginManager loginManager)
		{
			SceneManager.sceneLoaded += OnSceneLoaded;
			loginManager.OnLogout += OnLogout;

			TextEntries = new Dictionary<int, List<TextEntry>>();
		}

		private void OnSceneLoaded(Scene scene, LoadSceneMode arg1)
		{
			// Tests Scenes.CurrentScene rather than the loaded scene argument, so moving between
			// play mode and the world editor keeps the entries.
			if (Scenes.CurrentScene != GameScene.PlayMode && Scenes.CurrentScene != GameScene.WorldEditor)
			{
				TextEntries.Clear();
			}
		}

		private void OnLogout(object sender, EventArgs e)
		{
			TextEntries.Clear();
		}
	}
}
