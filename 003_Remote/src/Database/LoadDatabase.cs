/*
 * Loads the static database file as a TextAsset from a configured asset bundle through the
 * injected AssetLoader. It then gives the file to the SimpleSQLManager on the same GameObject and
 * initializes it. Construct must run before GetStaticDBFromRemote. A load failure is logged and
 * does not reject the returned promise.
 */
using AssetManagement;
using RSG;
using SimpleSQL;
using UnityEngine;
using Zenject;

namespace Database
{
	public class LoadDatabase : MonoBehaviour
	{
		private const string LOCAL_DATABASE_SUFFIX = "_local";

		[SerializeField] private string assetBundle = null;
		[SerializeField] private string databaseName = null;

		AssetLoader loader;

		[Inject]
		public void Construct(AssetLoader loader)
		{
			this.loader = loader;
		}

		public IPromise GetStaticDBFromRemote()
		{
			return loader.Load<TextAsset>(assetBundle, databaseName).Then(dbFile =>
			{
				// The SimpleSQLManager must sit on this same GameObject.
				var dbManager = GetComponent<SimpleSQLManager>();
				dbManager.databaseFile = dbFile;
				dbManager.Initialize(true);
			}).Catch(Debug.LogException);
		}
	}
}
