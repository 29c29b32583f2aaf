/*
 * Quits the game from a coroutine on the injected `AsyncProcessor`. It disposes the
 * `DatabaseManager` first, waits half a second, and then calls `UnityUtils.Quit`.
 */
using Database;
using System.Collections;
using UnityEngine;
using Utils;
using Zenject;

namespace Commands
{
    public class QuitGameCommand : ICommand
    {
        AsyncProcessor asyncProcessor;
        DatabaseManager databaseManager;


        [Inject]
        void Construct(AsyncProcessor asyncProcessor, DatabaseManager databaseManager)
        {
            this.asyncProcessor = asyncProcessor;
            this.databaseManager = databaseManager;
        }

        public void Execute()
        {
            asyncProcessor.StartCoroutine(Quit());
        }

        IEnumerator Quit()
        {
            databaseManager.Dispose();
            // `WaitForSeconds` uses scaled time, so with `Time.timeScale` at 0 the quit step is
            // not reached.
            yield return new WaitForSeconds(0.5f);
            Utils.UnityUtils.Quit();
        }
    }
}
