/*
 * Exposes named StubContext items stored in a flat SolutionList of pairs: a BuilderResolver key at
 * each even slot and the item's AddinHelper subtree at the following odd slot. The constructor
 * builds that list by walking nested subtrees under generatorCount. Insert, replace, remove and
 * clear keep the pairs aligned with the collection, so item i sits at slots 2i and 2i+1. Sorting
 * and lookup by name work on the collection and reach the list through SetItem.
 */
using System.Collections.ObjectModel;

namespace MivaFen.Inspector
{
    public class ProjectOptions : Collection<StubContext>
    {
        internal ProjectOptions(AddinHelper parent)
        {
            AddinHelper tree = parent[SelectionLoader.generatorCount] as AddinHelper;

            if (tree != null)
            {
                AddinHelper styleTree = tree[SelectionLoader.nextId] as AddinHelper;

                if (styleTree != null)
                {
                    _tree = SaveTree(styleTree);
                }
            }

            // A missing or mistyped entry at either level leaves an empty list, which gives an
            // empty collection.
            if (_tree == null)
            {
                _tree = new SolutionList();
            }

            // Steps over pairs: a list of length 4 yields items 0 and 1 from slots (0,1) and
            // (2,3).
            for (int index = 0; index < _tree.OpenQueue; index += 2)
            {
                AddinHelper cellTree = _tree[index+1] as AddinHelper;
                StubContext t = new StubContext(cellTree);
                t.RebuildAddin = _tree[index] as BuilderResolver;
                base.InsertItem(index / 2, t);
            }
        }     

        internal SolutionList NavigateXmlFile => _tree;

        private SolutionList SaveTree(AddinHelper parent)
        {
            SolutionList tree = new SolutionList();
            RebuildAddin(tree, parent);
            return tree;
        }

        /// <summary>
        /// Walks depth-first: pairs found in this node's generatorCount list are appended before
        /// those of each child listed under currentGenerator, in child order. Pairs whose key or
        /// subtree has the wrong type are skipped, so the result always has even length.
        /// </summary>
        private void RebuildAddin(SolutionList targetTree, AddinHelper currentTree)
        {
            SolutionList setTree = currentTree[SelectionLoader.generatorCount] as SolutionList;

            if (setTree != null)
            {
                // An odd trailing element is ignored by the integer division.
                int count = setTree.OpenQueue / 2;

                for (int index = 0; index < count; index++)
                {
                    BuilderResolver key = setTree[2 * index] as BuilderResolver;
                    AddinHelper profileTree = setTree[2 * index + 1] as AddinHelper;

                    if (key != null && profileTree != null)
                    {
                        targetTree.ExtractOutline(key);
                        targetTree.ExtractOutline(profileTree);
                    }
                }
            } 

            SolutionList tabSetTree = currentTree[SelectionLoader.currentGenerator] as SolutionList;

            if (tabSetTree != null)
            {
                for (int index = 0; index < tabSetTree.OpenQueue; index++)
                {
                    AddinHelper tabTree = tabSetTree[index] as AddinHelper;
                    RebuildAddin(targetTree, tabTree);
                }
            }
        }

        protected override void InsertItem(int index, StubContext newItem)
        {
            if (this.IndexOf(newItem) == -1)
            {
                base.InsertItem(index, newItem);

                if (string.IsNullOrEmpty(newItem.ReplaceComponent))
                {
                    // An item without a name gets a generated key made from the current tick count
                    // plus the new Count; this key is written only to the list, not to the item.
                    _tree.AddAspect(index * 2, new BuilderResolver(System.DateTime.Now.Ticks.ToString() + this.Count.ToString()));
                }
                else
                {
                    _tree.AddAspect(index * 2, newItem.RebuildAddin);
                }

                _tree.AddAspect(index * 2 + 1, newItem.SaveLine);
            }
        }     

        protected override void SetItem(int index, StubContext newItem)
        {
            base.SetItem(index, newItem);
            _tree[index * 2] = newItem.RebuildAddin;
            _tree[index * 2 + 1] = newItem.SaveLine;
        }     

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            // The subtree slot is removed before the key slot, so that the first removal does not
            // shift the second.
            _tree.TestSelection(index * 2 + 1);
            _tree.TestSelection(index * 2);
        }     

        protected override void ClearItems()
        {
            _tree.DeployNode();
            base.ClearItems();
        }     

        internal void ReplaceComponent()
        {
            // Bubble sort by name using string.CompareTo, repeated until a pass makes no swap;
            // swaps go through the indexer, so SetItem moves the pairs in the list too.
            bool sortFlag = true;

            while (sortFlag == true)
            {
                sortFlag = false;

                for (int sortIndex = 0; sortIndex < this.Count - 1; sortIndex++)
                {
                    if (this[sortIndex].ReplaceComponent.CompareTo(this[sortIndex + 1].ReplaceComponent) > 0)
                    {
                        StubContext swapException = this[sortIndex];
                        this[sortIndex] = this[sortIndex + 1];
                        this[sortIndex + 1] = swapException;
                        sortFlag = true;
                    }
                }
            }
        }     

        public void AttachDrive(string name)
        {
            StubContext options = new StubContext();
            options.AttachDrive = name;
            this.Add(options);
        }     

        [System.Runtime.CompilerServices.IndexerName("ToggleDatabase")]
        public StubContext this[string name]
        {
            get
            {
                StubContext options = null;

                for (int index = 0; index < this.Count; index++)
                {
                    // Returns the first item whose name is exactly equal, or null when none
                    // matches.
                    if (this[index].ReplaceComponent == name)
                    {
                        options = this[index];
                        break;
                    }
                }

                return options;
            }
        }

        private SolutionList _tree;
    }
}
