/*
 * Keeps string key/value pairs in a local SQLite table through an async connection, and creates
 * the table when the helper is built. Reads look rows up by key. Both save methods replace a row
 * by deleting any row with the same key before inserting the new one. ClearCache removes every row
 * except the one keyed "RememberEmail". The constructor and SaveCacheItem block on async calls,
 * while the other members hand back tasks for the caller to await.
 */
using SQLite;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ApplicantApp.Helpers
{
    public class DatabaseHelper
    {
        readonly SQLiteAsyncConnection database;
        /// <summary>
        /// A null or empty path falls back to "aday.db3" in the local application data folder; any
        /// other value is used unchanged as the database file path.
        /// </summary>
        public DatabaseHelper(string path)
        {
            string databasePath = string.Empty;
            if (string.IsNullOrEmpty(path))
            {
                databasePath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "aday.db3");
            }
            else
            {
                databasePath = path;
            }

            database = new SQLiteAsyncConnection(databasePath, true);
            // Wait() blocks until the table exists, so every later query on the returned helper
            // can assume it is there.
            database.CreateTableAsync<CacheItem>().Wait();
        }

        public Task<List<CacheItem>> GetCacheItemsAsync()
        {
            return database.Table<CacheItem>().ToListAsync();
        }
        public Task<CacheItem> GetCacheItemAsync(string key)
        {
            // FirstOrDefaultAsync yields null when no row has this key; the delete and save
            // methods rely on that null check.
            return database.Table<CacheItem>().Where(z => z.Key.Equals(key)).FirstOrDefaultAsync();
        }
        /// <summary>
        /// Returns true whether or not a matching row was found and removed.
        /// </summary>
        public async Task<bool> DeleteCacheItemAsync(string key)
        {
            var cacheItem = await GetCacheItemAsync(key);

            if (cacheItem != null)
            {
                await database.DeleteAsync(cacheItem);
            }
            return true;
        }
        public Task<int> SaveCacheItem(CacheItem cacheItem)
        {
            // Blocks on .Result for the lookup, and on Wait() for any delete; only the final
            // insert comes back as a pending task.
            var editedItem = GetCacheItemAsync(cacheItem.Key).Result;

            if (editedItem == null)
            {
                return database.InsertAsync(cacheItem);
            }
            else
            {
                // The existing row is removed first because Key is the primary key, so inserting a
                // second row with the same key would conflict.
                database.DeleteAsync(editedItem).Wait();
                return database.InsertAsync(cacheItem);
            }
        }
        public async Task<int> SaveCacheItemAsync(CacheItem cacheItem)
        {
            var editedItem = await GetCacheItemAsync(cacheItem.Key);

            if (editedItem == null)
            {
                return await database.InsertAsync(cacheItem);
            }
            else
            {
                await database.DeleteAsync(editedItem);
                return await database.InsertAsync(cacheItem);
            }
        }

        public async Task<bool> ClearCache()
        {
            // Every row except "RememberEmail" is loaded and then deleted one by one, so that
            // entry survives a clear; the method returns true either way.
            var allCache = await database.Table<CacheItem>().Where(x => x.Key != "RememberEmail").ToListAsync();

            foreach (var item in allCache)
            {
                await database.DeleteAsync(item);
            }

            return true;
        }
    }

    /// <summary>
    /// One row per distinct Key, since Key is the table's primary key.
    /// </summary>
    public class CacheItem
    {
        [PrimaryKey]
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
