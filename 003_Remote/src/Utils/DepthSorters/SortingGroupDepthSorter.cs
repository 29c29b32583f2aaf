/*
 * Moves the child sorting group named part to a chosen position and then renumbers every group
 * from 0 upward. Move collects the groups other than this object's own, sorts them by current
 * order and takes out the named one. It then asks place for the insert index and writes each
 * group's index as its sortingOrder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;

namespace Utils.DepthSorters
{
    /// <summary>
    /// Orders the sorting groups of its children (named after the parts they hold) from bottom to top.
    /// </summary>
    public class SortingGroupDepthSorter : MonoBehaviour
    {
        public void MoveToTop(string part) => Move(part, groups => groups.Count);

        public void MoveToBottom(string part) => Move(part, groups => 0);

        public void MoveUnder(string part, string reference) => Move(part, groups => groups.FindIndex(x => x.name == reference));

        private void Move(string part, Func<List<SortingGroup>, int> place)
        {
            var groups = GetComponentsInChildren<SortingGroup>(true)
                .Where(x => x.gameObject != gameObject)
                .OrderBy(x => x.sortingOrder)
                .ToList();
            var group = groups.Find(x => x.name == part);
            if (group == null) return;
            groups.Remove(group);
            var index = place(groups);
            // This happens when the MoveUnder reference is missing, and then nothing is
            // renumbered. Example: with A, B and C, moving C under A gives C, A, B numbered 0, 1,
            // 2.
            if (index < 0) return;
            groups.Insert(index, group);
            for (var i = 0; i < groups.Count; i++) groups[i].sortingOrder = i;
        }
    }
}
