/*
 * Holds the SimpleSQL manager for the static database and disposes that manager when this object
 * is disposed.
 */
using System;
using SimpleSQL;

namespace Database
{
	public class DatabaseManager : IDisposable
	{
		public DatabaseManager(SimpleSQLManager staticDatabase)
		{
			StaticDatabase = staticDatabase;
		}

		public SimpleSQLManager StaticDatabase { get; }

		public void Dispose()
		{
			StaticDatabase.Dispose();
		}
	}
}
