/*
 * Holds a read-only master list and a set of predicate filters, and lazily builds a cached list of
 * the items that pass them. Changing the master list or the filters clears the cache and raises
 * FilteredMetadataChanged, so listeners can re-read FilteredList, which is rebuilt on the next
 * access.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Database.Metadata;

namespace Utils
{
    public sealed class FilterableList<T>
    {
        readonly IList<Func<T, bool>> filters = new List<Func<T, bool>>();
        ReadOnlyCollection<T> masterList;

        public ReadOnlyCollection<T> MasterList
        {
            get => masterList;
            set
            {
                masterList = value;
                OnFilteredMetadataChanged();
            }
        }

        List<T> filteredListCache;

        public List<T> FilteredList
        {
            // MasterList must be set before this is read.
            get
            {
                if (filteredListCache != null)
                {
                    return filteredListCache;
                }

                filteredListCache = new List<T>();

                for (var i = 0; i < MasterList.Count; i++)
                {
                    // An item is kept only when every filter returns true, so with no filters
                    // every item is kept.
                    var filteredOut = true;

                    for (var j = 0; j < filters.Count; j++)
                    {
                        if (!filters[j].Invoke(MasterList[i]))
                        {
                            filteredOut = false;
                        }
                    }

                    if (filteredOut)
                    {
                        filteredListCache.Add(MasterList[i]);
                    }
                }

                return filteredListCache;
            }
        }

        public void RemoveFilter(Func<T, bool> filter)
        {
            // Filters are matched by delegate equality, so removal needs the same delegate
            // instance or an equal one that was added.
            filters.Remove(filter);
            ResetFilterCache();
        }

        public void AddFilter(Func<T, bool> filter)
        {
            filters.Add(filter);
            ResetFilterCache();
        }

        public void ReplaceFilter(Func<T, bool> filterToRemove, Func<T, bool> filterToAdd)
        {
            filters.Remove(filterToRemove);
            filters.Add(filterToAdd);
            ResetFilterCache();
        }

        public void ResetFilterCache()
        {
            filteredListCache = null;
            OnFilteredMetadataChanged();
        }

        public event EventHandler<EventArgs> FilteredMetadataChanged;

        void OnFilteredMetadataChanged()
        {
            filteredListCache = null;
            FilteredMetadataChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
