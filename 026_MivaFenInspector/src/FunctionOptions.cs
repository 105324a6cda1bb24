/*
 * Keeps a Collection of CommandInvoker objects in step with a SolutionList that may also contain
 * entries of other types. Each collection position is mapped to the list slot of the matching
 * AddinHelper, and inserts, replacements, removals and clears are applied to both.
 */
using System;
using System.Collections.ObjectModel;

namespace MivaFen.Inspector
{
    public class FunctionOptions : Collection<CommandInvoker>
    {
        public FunctionOptions()
        {
            _tree = new SolutionList();
        }

        internal FunctionOptions(SolutionList parent)
        {
            _tree = parent;

            for (int index = 0; index < parent.OpenQueue; index++)
            {
                AddinHelper colorTree = parent[index] as AddinHelper;
                if (colorTree != null)
                {
                    CommandInvoker t = new CommandInvoker(colorTree);
                    // base.InsertItem is called directly so that items loaded from the list are
                    // not added to it a second time.
                    base.InsertItem(this.Count, t);
                }
            }
        }

        internal SolutionList NavigateXmlFile
        {
            get => _tree;
            set => _tree = value;
        }

        protected override void InsertItem(int index, CommandInvoker newItem)
        {
            if (this.IndexOf(newItem) == -1)
            {
                // The slot is found before the base insert changes Count. Inserting an item that
                // is already in the collection is ignored.
                int position = ToTreeIndex(index);
                base.InsertItem(index, newItem);
                _tree.AddAspect(position, newItem.SaveLine);
            }
        }

        protected override void SetItem(int index, CommandInvoker newItem)
        {
            int position = ToTreeIndex(index);
            base.SetItem(index, newItem);
            _tree[position] = newItem.SaveLine;
        }

        protected override void RemoveItem(int index)
        {
            int position = ToTreeIndex(index);
            base.RemoveItem(index);
            _tree.TestSelection(position);
        }

        private int ToTreeIndex(int index)
        {
            // Counts only AddinHelper entries: with a list [x, A, y, B], index 1 maps to slot 3,
            // and index 2, which has no match, maps to the list length 4, so the item is appended.
            int seen = 0;
            for (int i = 0; i < _tree.OpenQueue; i++)
            {
                if (_tree[i] is AddinHelper)
                {
                    if (seen == index)
                    {
                        return i;
                    }
                    seen++;
                }
            }
            return _tree.OpenQueue;
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            _tree.DeployNode();
        }

        private SolutionList _tree;
    }
}
