/*
 * Counts frame time through Zenject's Tick and runs the save command each time 60 seconds build
 * up. A save raised by the world from any source restarts the count, so the world is saved about a
 * minute after its last save. Screenshot mode pauses the countdown through the screenshot
 * manager's events. The constructor subscribes to those events and Dispose unsubscribes them.
 */
using System;
using UI.Screenshots;
using UnityEngine;
using WorldEditing.Commands;
using Worlds.Interfaces;
using Zenject;

namespace WorldEditing.Managers
{
	public class AutoSaveManager : ITickable, IDisposable
	{
		private const float SAVE_DELAY = 60f;
		private readonly ISaveWorldCommand saveCommand;
		private readonly TakeScreenshotManager takeScreenshotManager;
		private readonly IWorld world;
		private float curTime;
		private bool paused;


		[Inject]
		public AutoSaveManager(IWorld world, ISaveWorldCommand saveCommand, TakeScreenshotManager takeScreenshotManager)
		{
			this.world = world;
			this.saveCommand = saveCommand;
			this.takeScreenshotManager = takeScreenshotManager;
			takeScreenshotManager.StartScreenshotMode += OnStartScreenshotMode;
			takeScreenshotManager.StopScreenshotMode += OnStopScreenshotMode;
			world.SavedEvent += OnSaved;
		}

		public void Dispose()
		{
			takeScreenshotManager.StartScreenshotMode -= OnStartScreenshotMode;
			takeScreenshotManager.StopScreenshotMode -= OnStopScreenshotMode;
			world.SavedEvent -= OnSaved;
		}

		public void Tick()
		{
			// While paused, time still builds up, but only until it reaches SAVE_DELAY. Example:
			// paused at 50s, then 15s in screenshot mode, and the count stops just past 60. The
			// first unpaused tick then saves at once.
			if (paused) {
				if (curTime < SAVE_DELAY)
					curTime += Time.deltaTime;
				return;
			}

			curTime += Time.deltaTime;
			if (curTime >= SAVE_DELAY) {
				// The timer is reset before the save runs, so the next countdown starts fresh
				// whether or not the save raises SavedEvent.
				curTime = 0;
				saveCommand.Execute();
			}
		}

		public void Unpause()
		{
			paused = false;
		}

		public void Pause()
		{
			paused = true;
		}


		private void OnSaved(object sender, EventArgs e)
		{
			curTime = 0;
		}

		private void OnStartScreenshotMode(object sender, EventArgs e)
		{
			Pause();
		}

		private void OnStopScreenshotMode(object sender, EventArgs e)
		{
			Unpause();
		}
	}
}
