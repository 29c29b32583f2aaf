// SimpleSQL stand-in (replaces the SimpleSQL Unity plug-in): a component over sqlite-net that opens a .db file or runs a .sql script into an in-memory database.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using SQLite;
using UnityEngine;

namespace SimpleSQL
{
    public class SimpleSQLManager : MonoBehaviour, IDisposable
    {
        private static readonly byte[] SqliteHeader = Encoding.ASCII.GetBytes("SQLite format 3\0");

        public TextAsset databaseFile;

        private SQLiteConnection connection;
        private string tempFile;

        private SQLiteConnection Connection
        {
            get
            {
                if (connection == null)
                {
                    Initialize(false);
                }
                return connection;
            }
        }

        public void Initialize(bool forceRecreate)
        {
            if (connection != null && !forceRecreate)
            {
                return;
            }
            Dispose();
            var bytes = databaseFile != null ? databaseFile.bytes : null;
            if (bytes != null && bytes.Length >= SqliteHeader.Length && bytes.AsSpan(0, SqliteHeader.Length).SequenceEqual(SqliteHeader))
            {
                tempFile = Path.Combine(Path.GetTempPath(), "simplesql-" + Guid.NewGuid().ToString("N") + ".db");
                File.WriteAllBytes(tempFile, bytes);
                connection = new SQLiteConnection(tempFile);
                return;
            }
            connection = new SQLiteConnection(":memory:");
            var script = databaseFile != null ? databaseFile.text : null;
            if (!string.IsNullOrWhiteSpace(script) && SQLitePCL.raw.sqlite3_exec(connection.Handle, script, out string error) != SQLitePCL.raw.SQLITE_OK)
            {
                throw new InvalidOperationException("SimpleSQL: the script of " + databaseFile.name + " failed: " + error);
            }
        }

        public TableQuery<T> Table<T>() where T : new()
        {
            return Connection.Table<T>();
        }

        public List<T> Query<T>(string sql, params object[] args) where T : new()
        {
            return Connection.Query<T>(sql, args);
        }

        public void Dispose()
        {
            connection?.Dispose();
            connection = null;
            if (tempFile != null)
            {
                File.Delete(tempFile);
                tempFile = null;
            }
        }

        private void OnDestroy()
        {
            Dispose();
        }
    }
}
