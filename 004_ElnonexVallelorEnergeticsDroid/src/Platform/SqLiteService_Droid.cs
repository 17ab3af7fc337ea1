using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Elnonex.Vallelor.Energetics.DataModels;
using Elnonex.Vallelor.Energetics.Interfaces;
using Elnonex.Vallelor.Energetics.Services;
using SQLite;

namespace Elnonex.Vallelor.Energetics.Droid.Platform
{

    /// <summary>
    /// Opens the app database. It seeds the database from the bundled copy on first run and carries
    /// data over from a legacy database file when one is present.
    /// </summary>
    public class SqLiteService_Droid : ISqLiteService
    {
        /// <summary>
        /// Gets the app database connection on Android
        /// </summary>
        /// <returns>The connection.</returns>
        public SQLiteConnection GetConnection()
        {
            var sqliteFilename = AppInfo.DATABASE_NAME;
            string documentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            var path = Path.Combine(documentsPath, sqliteFilename);
            var oldDatabasePath = Path.Combine(documentsPath, AppInfo.OLD_DATABASE_NAME);
            var oldDatabase2Path = Path.Combine(documentsPath, AppInfo.OLD_DATABASE_NAME_2);
            var backupPath = Path.Combine(documentsPath, AppInfo.OLD_DATABASE_BACKUP);

            // The file is only copied when absent, so existing user data is never overwritten. A
            // failed copy is ignored, and the open below still creates the file.
            if (!File.Exists(path))
            {
                // move database file from assets to expected location
                try
                {
                    CopyDatabase(path);
                }
                catch
                {
                    // we'll try again later
                }
            }

            // FullMutex serialises use across threads, and the final true stores DateTime values
            // as ticks.
            var conn = new SQLite.SQLiteConnection(path, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.FullMutex, true);

            // migrate data to new database if required
            bool oldDatabase = !string.IsNullOrEmpty(oldDatabasePath) && File.Exists(oldDatabasePath);
            bool oldDatabase2 = !string.IsNullOrEmpty(oldDatabase2Path) && File.Exists(oldDatabase2Path);

            if (oldDatabase || oldDatabase2)
            {
                // If both legacy files exist, OLD_DATABASE_NAME_2 wins and the other file is left
                // untouched.
                string migratedPath = oldDatabase2 ? oldDatabase2Path : oldDatabasePath;
                // Copy data objects from legacy database to new database
                var oldData = new SQLiteConnection(migratedPath, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.FullMutex, true);
                // An empty table gives null, which Insert skips, so the app sets that row up
                // again as on a first start.
                var appSettings = oldData.Table<SqlAppSettings>().FirstOrDefault();
                var user = oldData.Table<SqlUserModel>().FirstOrDefault();

                conn.Insert(appSettings);
                conn.Insert(user);

                var userLocalItems = new List<string>();

                // migrate user local equipment
                try
                {
                    // Ownership is matched by Name only. Owned items with no same-named row in the
                    // new database are dropped.
                    userLocalItems = oldData.Table<SqlEquipmentItem>().ToList().Where(x => x.UserOwned == true).Select(x => x.Name).ToList();
                    var oldConnItems = conn.Table<SqlEquipmentItem>().ToList();
                    foreach (var eq in oldConnItems)
                    {
                        if (userLocalItems.Contains(eq.Name))
                        {
                            eq.UserOwned = true;
                            conn.Update(eq);
                        }
                    }
                }
                catch
                {
                    // likely no user items
                }

                // The legacy connection is closed before moving, since the file is still open.
                oldData.Close();

                // File.Move throws when the destination exists, so the previous backup is removed
                // first.
                if (File.Exists(backupPath))
                {
                    File.Delete(backupPath);
                }

                // Renaming the legacy file to the backup name means this migration runs only once
                // per legacy file.
                File.Move(migratedPath, backupPath);
            }

            return conn;
        }

        /// <summary>
        /// Copies a database file from the assets directory to the app's document directory
        /// </summary>
        /// <param name="path">Path.</param>
        private void CopyDatabase(string path)
        {
            try
            {
                byte[] db = GetEmbeddedFileAsBytes(AppInfo.DATABASE_NAME);
                if (db != null)
                {
                    File.WriteAllBytes(path, db);
                }
            }
            catch
            {
                // hmm, failed.
            }
        }

        /// <summary>
        /// Gets the embedded file as bytes, used for copying the master database from the assets directory
        /// </summary>
        /// <returns>The embedded file as bytes.</returns>
        /// <param name="name">Name.</param>
        private byte[] GetEmbeddedFileAsBytes(string name)
        {
            byte[] buffer = null;
            var assembly = typeof(BaseService).GetTypeInfo().Assembly;
            // The resource name is the asset namespace plus the file name. A missing resource
            // leaves the stream null, and the resulting exception is swallowed by CopyDatabase.
            using (Stream images = assembly.GetManifestResourceStream("Ri.Vallelor.Energetics.Assets." + name))
            {
                long length = images.Length;
                buffer = new byte[length];
                images.Read(buffer, 0, (int)length);
                return buffer;
            }
        }

        /// <summary>
        /// Tests if the SQLite database file exists
        /// </summary>
        /// <returns><c>true</c>, if exists was databased, <c>false</c> otherwise.</returns>
        public bool DatabaseExists()
        {
            string documentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            var path = Path.Combine(documentsPath, AppInfo.DATABASE_NAME);
            return File.Exists(path);
        }

        /// <summary>
        /// Reverts the app's database back to assets master version
        /// </summary>
        public void RevertDatabase()
        {
            string documentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            var path = Path.Combine(documentsPath, AppInfo.DATABASE_NAME);
            File.WriteAllBytes(path, GetEmbeddedFileAsBytes(AppInfo.DATABASE_NAME));
        }
    }
}
