/*
 * Creates async SQLite access to a fixed database file in the app's personal folder, backed by one
 * locked connection per call.
 */
using System;
using System.IO;
using Ellevex.Core.Data;
using SQLite.Net;
using SQLite.Net.Platform.XamarinAndroid;
using SQLite.Net.Async;

namespace Ellevex.Droid.Data
{
   class SqliteClient : ISqLite
    {
        public SqliteClient()
        {

        }

        /// <summary>
        /// Each call builds a new locked connection, so separate calls get separate connections to
        /// the same file.
        /// </summary>
        public SQLiteAsyncConnection GetConnection()
        {

            string sqliteFilename = "Pois.db3";
            string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            var dbPath = System.IO.Path.Combine(path, sqliteFilename);

            // Create the connection
            var connectionWithLock = new SQLiteConnectionWithLock(
                new SQLitePlatformAndroid(),
                new SQLiteConnectionString(dbPath, storeDateTimeAsTicks: true));
            // The factory returns the same connection every time, so all work through the returned
            // async object shares it.
            var connectionFactory = new Func<SQLiteConnectionWithLock>(() => {
                return connectionWithLock;
            });

            // Return the database connection
            return new SQLiteAsyncConnection(connectionFactory);

        }

    }
}
