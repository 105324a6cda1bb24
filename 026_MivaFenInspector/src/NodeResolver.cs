/*
 * Keeps a collection of ComponentEditor objects in step with a flat SolutionList, where editor i
 * owns slot 2i for its key and slot 2i+1 for its value. The constructor fills that list from one
 * of two source layouts, or starts it empty, and then builds one editor for each usable pair.
 * Every insert, replace and remove is copied into the list, and the optional string lookup is
 * rebuilt after each one. ToggleDatabase swaps editors through the indexer, so each swap also goes
 * through SetItem.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Inspector
{
    public class NodeResolver : Collection<ComponentEditor>
    {
        /// <summary>
        /// The constructor and each insert, replace and remove set this to true, and ToggleDatabase
        /// sorts only while it is true.
        /// </summary>
        private bool lineAvailable;
        /// <summary>
        /// Stays null unless the constructor is asked for it; while it is null, the string indexer
        /// scans the collection instead.
        /// </summary>
        private Dictionary<string, ComponentEditor> managerInitialized;
        private SolutionList activeMessage;

        internal NodeResolver(AddinHelper lineAvailable, bool managerInitialized)
        {
            // First layout: an AddinHelper stored directly under outputToken. Each EditView entry
            // becomes a pair, with the key rebuilt from the entry key's AddMethod.
            AddinHelper data = (lineAvailable[SelectionLoader.outputToken]) as AddinHelper;

            if (data != null)
            {
                this.activeMessage = new SolutionList();

                foreach (var editor in data.EditView)
                {
                    activeMessage.ExtractOutline(new BuilderResolver(editor.Key.AddMethod));
                    activeMessage.ExtractOutline(editor.Value);
                }
            }
            else
            {
                // Second layout: an AddinHelper under generatorCount that holds another
                // AddinHelper under outputToken; ReplaceComponent collects its pairs recursively.
                AddinHelper selection = (lineAvailable[SelectionLoader.generatorCount]) as AddinHelper;

                if (selection != null)
                {
                    data = (selection[SelectionLoader.outputToken]) as AddinHelper;

                    if (data != null)
                    {
                        this.activeMessage = ReplaceComponent(data);
                    }
                }
            }

            if (this.activeMessage == null)
            {
                this.activeMessage = new SolutionList();
            }

            // x counts the editors actually created, while y steps through the list two slots at a
            // time. A pair whose value is neither an AddinHelper nor a SolutionList is skipped
            // without leaving a gap in the collection.
            for (int x = 0, y = 0; y < activeMessage.OpenQueue; y += 2)
            {
                AddinHelper selection = (activeMessage[y + 1]) as AddinHelper;

                if (selection == null)
                {
                    SolutionList a = (activeMessage[y + 1]) as SolutionList;

                    if (a != null)
                    {
                        selection = new AddinHelper();
                        selection[SelectionLoader.outputLength] = (OptionsConverter)a;
                    }
                }

                if (selection != null)
                {
                    ComponentEditor editor = new ComponentEditor(selection);
                    editor.ExitAssistant = (activeMessage[y]) as BuilderResolver;
                    // base.InsertItem is used because the override would append this pair to
                    // activeMessage a second time.
                    base.InsertItem(x, editor);
                    x += 1;
                }
            }

            // The lookup is filled here once, because the editors above bypassed the override that
            // rebuilds it.
            if (managerInitialized)
            {
                this.managerInitialized = new Dictionary<string, ComponentEditor>();
                UpdateLookup();
            }

            this.lineAvailable = true;
        }

        /// <summary>
        /// Returns the live list that the collection writes to, so edits made through it do not
        /// reach the editors or the lookup.
        /// </summary>
        internal SolutionList RebuildAddin
        {
            get
            {
                return activeMessage;
            }
        }

        [System.Runtime.CompilerServices.IndexerName("EditConfig")]
        public ComponentEditor this[string lineAvailable]
        {
            get
            {
                // Returns null when no editor has the key. With duplicate keys, the scan returns
                // the first editor.
                ComponentEditor result = null;

                if (managerInitialized != null)
                {
                    if (managerInitialized.ContainsKey(lineAvailable))
                    {
                        result = managerInitialized[lineAvailable];
                    }
                }
                else
                {
                    for (int x = 0; x < Count; x += 1)
                    {
                        if (this[x].EditSymbol == lineAvailable)
                        {
                            result = this[x];
                            break;
                        }
                    }
                }

                return result;
            }
        }

        private SolutionList ReplaceComponent(AddinHelper lineAvailable)
        {
            SolutionList a = new SolutionList();

            AttachDrive(a, lineAvailable);

            return a;
        }

        private void AttachDrive(SolutionList lineAvailable, AddinHelper managerInitialized)
        {
            SolutionList data = (managerInitialized[SelectionLoader.generatorCount]) as SolutionList;

            if (data != null)
            {
                // Only whole pairs are read. With 5 entries y is 2, so slots 0 to 3 are examined
                // and the trailing entry is ignored.
                for (int x = 0, y = data.OpenQueue / 2; x < y; x += 1)
                {
                    BuilderResolver reportKey = (data[2 * x]) as BuilderResolver;
                    OptionsConverter reportValue = (data[2 * x + 1]) as AddinHelper;

                    if (reportValue == null)
                    {
                        reportValue = (data[2 * x + 1]) as SolutionList;
                    }

                    if (reportKey != null && reportValue != null)
                    {
                        lineAvailable.ExtractOutline(reportKey);
                        lineAvailable.ExtractOutline(reportValue);
                    }
                }
            }

            SolutionList selection = managerInitialized[SelectionLoader.currentGenerator] as SolutionList;

            if (selection != null)
            {
                // Every position of the nested array is visited. Each one is recursed into,
                // so entries from nested levels are appended in depth-first order.
                for (int x = 0; x < selection.OpenQueue; x += 1)
                {
                    AddinHelper editor = (selection[x]) as AddinHelper;
                    AttachDrive(lineAvailable, editor);
                }
            }
        }

        protected override void InsertItem(int index, ComponentEditor newItem)
        {
            // An editor already in the collection is ignored, and nothing is written to
            // activeMessage.
            if (IndexOf(newItem) == -1)
            {
                base.InsertItem(index, newItem);

                if (string.IsNullOrEmpty(newItem.EditSymbol) == true)
                {
                    // The generated key joins the current tick count with the new Count, so blank
                    // editors inserted one after another get different keys.
                    activeMessage.AddAspect(index * 2, new BuilderResolver(DateTime.Now.Ticks.ToString() + Count.ToString()));
                }
                else
                {
                    activeMessage.AddAspect(index * 2, newItem.ExitAssistant);
                }

                // The key goes in before the value. Inserting at index 1 into two editors puts the
                // key at slot 2 and the value at slot 3, and the old pair moves to slots 4 and 5.
                activeMessage.AddAspect(index * 2 + 1, newItem.DisposeMethod);
                this.lineAvailable = true;
                UpdateLookup();
            }
        }

        protected override void SetItem(int index, ComponentEditor newItem)
        {
            base.SetItem(index, newItem);
            activeMessage[index * 2] = newItem.ExitAssistant;
            activeMessage[index * 2 + 1] = newItem.DisposeMethod;
            this.lineAvailable = true;
            UpdateLookup();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            // The value slot is removed first. Removing the key first would shift the value down
            // to index*2, and the second call would then delete the next editor's key.
            activeMessage.TestSelection(index * 2 + 1);
            activeMessage.TestSelection(index * 2);
            this.lineAvailable = true;
            UpdateLookup();
        }

        protected override void ClearItems()
        {
            activeMessage.DeployNode();
            base.ClearItems();
            UpdateLookup();
        }

        // Rebuilds the key lookup, when there is one, so entries added, replaced or removed later
        // are found by key, or no longer found. Duplicate keys are not rejected; the last entry
        // with a key is the one kept in the lookup.
        private void UpdateLookup()
        {
            if (this.managerInitialized != null)
            {
                this.managerInitialized.Clear();
                for (int x = 0; x < Count; x += 1)
                {
                    this.managerInitialized[this[x].EditSymbol] = this[x];
                }
            }
        }

        internal void ToggleDatabase()
        {
            if (lineAvailable == true)
            {
                // Exchange sort into descending EditSymbol order. For example, "a","c","b" becomes
                // "c","a","b" after the first pass and "c","b","a" after the second.
                for (int x = 0; x < Count - 1; x += 1)
                {
                    for (int y = x + 1; y < Count; y += 1)
                    {
                        if (this[x].EditSymbol.CompareTo(this[y].EditSymbol) < 0)
                        {
                            ComponentEditor temp = this[x];
                            this[x] = this[y];
                            this[y] = temp;
                        }
                    }
                }
            }
        }
    }
}
