/*
 * Serves rows of the static SimpleSQL database as metadata objects, and caches each table type in
 * memory the first time it is asked for. Both GetMetadata overloads call CacheTable, which fills a
 * static per-type dictionary keyed by MetadataId. The list overload also joins theme and category
 * rows onto each item and sorts the result by Name. GetEnvironmentMetadata keeps a separate
 * per-entity lookup in the same static class, and that lookup is emptied on every scene load. The
 * caches are static, so all MetadataManager instances share them, and any exception is logged and
 * turned into a null or default result.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Database.Metadata;
using JetBrains.Annotations;
using Remote.WebServices.Responses.DataModels;
using SimpleSQL;
using UnityEngine;
using UnityEngine.SceneManagement;

#endregion

namespace Database
{
    public class MetadataManager
    {
        private readonly SimpleSQLManager staticDatabase;

        public MetadataManager(DatabaseManager databaseManager)
        {
            staticDatabase = databaseManager.StaticDatabase;
        }

        /// <summary>
        /// Returns every cached row of T sorted by Name, with Themes and Categories filled in for
        /// types implementing IThemed or ICategorized. Only the T table is cached; the theme and
        /// category tables are read again on each call.
        /// </summary>
        public List<T> GetMetadata<T>() where T : IMetadata, new()
        {
            try
            {
                CacheTable<T>();

                List<T> result = new List<T>();

                // Each group join pairs a row with every theme row, then every category row, whose
                // PrefabId equals its MetadataId. A row with no match gets an empty list and is
                // not dropped. Example: MetadataId 7 with theme rows A and B and no category rows
                // yields themes [A, B] and categories [].
                var resultList = MetadataCache<T>
                    .Table
                    .Values
                    .GroupJoin(
                        staticDatabase.Table<ThemeData>(),
                        w => w.MetadataId,
                        theme => theme.PrefabId,
                        (w, themes) => new { w, themes })
                    .GroupJoin(
                        staticDatabase.Table<CategoryData>(),
                        a => a.w.MetadataId,
                        category => category.PrefabId,
                        (a, categories) => new { a, categories })
                    .Select(asset => new
                    {
                        themes = asset.a.themes
                            .Select(theme => theme.Theme)
                            .ToList(),
                        categories = asset.categories
                            .Select(category => category.Category)
                            .ToList(),
                        asset.a.w,
                    });

                // Alpha sort
                var resultSortedList = resultList.OrderBy(asset => asset.w.Name);
                var resultDirtyList = resultSortedList.ToList();
                var resultEnumerator = resultDirtyList.GetEnumerator();

                while (resultEnumerator.MoveNext())
                {
                    var metadata = resultEnumerator.Current;

                    // The items are the cached dictionary values, so when T is a reference type
                    // these assignments also change the objects held in the cache.
                    if (metadata.w is IThemed themedMetadata)
                    {
                        themedMetadata.Themes = metadata.themes;
                    }

                    if (metadata.w is ICategorized categorizedMetadata)
                    {
                        categorizedMetadata.Categories = metadata.categories;
                    }

                    result.Add(metadata.w);
                }

                return result;
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
                return null;
            }
        }

        [CanBeNull]
        public T GetMetadata<T>(int primaryKey) where T : IMetadata, new()
        {
            try
            {
                CacheTable<T>();

                return MetadataCache<T>.Table.TryGetValue(primaryKey, out T metadata)
                    ? metadata
                    : default;
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
                return default;
            }
        }

        /// <summary>
        /// Loads the T table once per T. If ToDictionary throws on a duplicate MetadataId, Table
        /// stays null, the caller logs the error, and the next call tries again.
        /// </summary>
        private void CacheTable<T>() where T : IMetadata, new()
        {
            if (MetadataCache<T>.Table != null)
            {
                return;
            }

            MetadataCache<T>.Table = staticDatabase
                .Table<T>()
                .ToDictionary(x => x.MetadataId);

            MetadataCache<T>.Subscribe();
        }

        /// <summary>
        /// A static generic class holds a separate set of these fields for each T. Subscribe clears
        /// only Metadata on scene load and never touches Table.
        /// </summary>
        private static class MetadataCache<T> where T : IMetadata, new()
        {
            private static bool isSubscribed;
            public static readonly Dictionary<int, T> Metadata = new Dictionary<int, T>();
            public static Dictionary<int, T> Table;

            public static void Subscribe()
            {
                if (isSubscribed)
                {
                    return;
                }

                isSubscribed = true;
                SceneManager.sceneLoaded += (_, __) => { Metadata.Clear(); };
            }
        }

        /// <summary>
        /// Memoizes by environmentEntity.ID. On a miss it scans all EnvironmentMetadata rows for
        /// the first one with a matching PrefabKey and stores it until the next scene load. When
        /// nothing matches it returns null and stores nothing, so the next call searches again.
        /// </summary>
        public EnvironmentMetadata GetEnvironmentMetadata(EnvironmentEntity environmentEntity)
        {
            try
            {
                if (MetadataCache<EnvironmentMetadata>.Metadata.ContainsKey(environmentEntity.ID))
                {
                    return MetadataCache<EnvironmentMetadata>.Metadata[environmentEntity.ID];
                }

                var environments = new List<EnvironmentMetadata>(staticDatabase
                    .Table<EnvironmentMetadata>()
                    .Select(w => w));

                var environment = environments.FirstOrDefault(x => x.PrefabKey == environmentEntity.PrefabKey);

                if (environment == null)
                {
                    return null;
                }

                MetadataCache<EnvironmentMetadata>.Metadata[environmentEntity.ID] = environment;
                MetadataCache<EnvironmentMetadata>.Subscribe();

                return environment;
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
                return null;
            }
        }
    }
}
