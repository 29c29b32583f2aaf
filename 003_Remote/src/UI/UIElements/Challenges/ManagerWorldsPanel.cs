/*
 * Parents world blocks under this panel and keeps a list of them. NbBlockChanged is raised with
 * the new count after each add and after each removal that a block's OnDisposed triggers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UI.UIElements.Challenges
{
    public class ManagerWorldsPanel : MonoBehaviour
    {
        private readonly List<IWorldBlock> blocks = new List<IWorldBlock>();

        public int NbWorldBlock => blocks.Count;
        public event EventHandler<int> NbBlockChanged;

        public void Add(IWorldBlock block, bool setAsFirstSibling = false)
        {
            block.Transform.SetParent(transform);
            if (setAsFirstSibling)
            {
                // Sibling index 0 puts the new block before the existing ones in the panel's
                // layout order.
                block.Transform.SetSiblingIndex(0);
            }

            block.OnDisposed += OnDisposed;
            blocks.Add(block);

            NbBlockChanged?.Invoke(this, NbWorldBlock);
        }

        private void OnDisposed(object sender, EventArgs e)
        {
            if (!(sender is IWorldBlock worldBlock))
            {
                return;
            }

            worldBlock.OnDisposed -= OnDisposed;
            blocks.Remove(worldBlock);

            NbBlockChanged?.Invoke(this, NbWorldBlock);
        }

        /// <summary>
        /// Detaching the handlers keeps later block disposals from reaching this destroyed panel.
        /// </summary>
        private void OnDestroy()
        {
            foreach (var block in blocks)
            {
                block.OnDisposed -= OnDisposed;
            }

            blocks.Clear();
        }
    }
}
