/*
 * Stores lookup entries for two tables, index 0 and 1, and applies them to a SymbolLayout. For
 * each table, parentFilter holds the entries in order. features holds groups whose sessionCount is
 * the exclusive end offset of the group in that list, so consecutive groups cover consecutive
 * slices. optionsCollection is a list sorted by tag, and the tag queries search it with one reused
 * key object. EditVector walks the groups, configures an AssistantConverter for each entry and
 * runs EnableAction, which scans the buffer forward or backward depending on the lookup.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics.Colors;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    internal class MenuTree
    {
        internal MenuTree()
        {
            this.filterInitialized = new uint[2];
            this.parentQuery = new bool[2];
            // Each per-table array is built with two lists, one for table index 0 and one for
            // table index 1.
            this.parentFilter = new List<MenuTree.ServerEditor>[]
            {
                new List<MenuTree.ServerEditor>(),
                new List<MenuTree.ServerEditor>()
            };
            this.features = new List<MenuTree.PackageFactory>[]
            {
                new List<MenuTree.PackageFactory>(),
                new List<MenuTree.PackageFactory>()
            };
            this.optionsCollection = new List<MenuTree.EmulatorToken>();
            this.searchKey = new MenuTree.EmulatorToken();
        }

        internal List<MenuTree.PackageFactory>[] OpenAddin
        {
            get
            {
                return this.features;
            }
        }

        internal int EnableForm
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }

        internal int NavigateNode(LineCollection tag, out int value)
        {
            this.searchKey.sessionCount = tag;
            // BinarySearch relies on optionsCollection being sorted by the tag compared as int. A
            // miss gives a negative index, and the method then returns 0 with value set to 0.
            // Every tag query overwrites the shared searchKey's tag.
            int index = this.optionsCollection.BinarySearch(this.searchKey, this.searchKey);
            MenuTree.EmulatorToken entry = (index >= 0) ? this.optionsCollection[index] : null;
            value = ((entry != null) ? entry.parentQuery : 0);
            if (entry == null)
            {
                return 0;
            }
            return entry.optionsCollection;
        }

        internal bool CheckActivator(LineCollection tag)
        {
            this.searchKey.sessionCount = tag;
            int index = this.optionsCollection.BinarySearch(this.searchKey, this.searchKey);
            MenuTree.EmulatorToken entry = (index >= 0) ? this.optionsCollection[index] : null;
            if (entry == null)
            {
                return false;
            }
            return entry.logToken;
        }

        internal int ReduceMenu(LineCollection tag)
        {
            this.searchKey.sessionCount = tag;
            int index = this.optionsCollection.BinarySearch(this.searchKey, this.searchKey);
            MenuTree.EmulatorToken entry = (index >= 0) ? this.optionsCollection[index] : null;
            if (entry == null)
            {
                return 0;
            }
            return entry.parentFilter;
        }

        internal uint NavigateEditor(uint table, LineCollection tag)
        {
            this.searchKey.sessionCount = tag;
            int index = this.optionsCollection.BinarySearch(this.searchKey, this.searchKey);
            MenuTree.EmulatorToken entry = (index >= 0) ? this.optionsCollection[index] : null;
            if (entry == null)
            {
                // A missing tag returns 65535 here, which differs from the uint.MaxValue that
                // NavigateAction returns for a miss.
                return 65535U;
            }
            return entry.activePath[(int)table];
        }

        internal uint NavigateAction(uint table, LineCollection tag)
        {
            this.searchKey.sessionCount = tag;
            int index = this.optionsCollection.BinarySearch(this.searchKey, this.searchKey);
            MenuTree.EmulatorToken entry = (index >= 0) ? this.optionsCollection[index] : null;
            if (entry == null)
            {
                return uint.MaxValue;
            }
            return entry.filterInitialized[(int)table];
        }

        internal List<MenuTree.ServerEditor> ResolveReference(uint table, uint index)
        {
            // An index equal to the group count is allowed and selects the entries after the last
            // group; any greater index yields a new empty list.
            if ((ulong)index > (ulong)((long)this.features[(int)table].Count))
            {
                return new List<MenuTree.ServerEditor>();
            }
            uint start = (index == 0U) ? 0U : ((uint)this.features[(int)table][(int)(index - 1U)].sessionCount);
            // With group ends [3, 5] and 7 entries, index 0 returns entries 0-2, index 1 returns
            // entries 3-4, and index 2 returns entries 5-6.
            uint end = ((ulong)index >= (ulong)((long)this.features[(int)table].Count)) ? ((uint)this.parentFilter[(int)table].Count) : ((uint)this.features[(int)table][(int)index].sessionCount);
            // GetRange returns a new list, so adding or removing items in the result leaves
            // parentFilter unchanged.
            return this.parentFilter[(int)table].GetRange((int)start, (int)(end - start));
        }

        internal void DetachQueue(uint table, HashSet<uint> result)
        {
            for (int i = 0; i < this.parentFilter[(int)table].Count; i++)
            {
                // Adds each entry's sessionCount while keeping what the set already holds;
                // repeated values collapse in the set.
                result.Add((uint)this.parentFilter[(int)table][i].sessionCount);
            }
        }

        /// <summary>
        /// Forward scan that walks NavigateToolbar up to RebuildSelection and returns true if any
        /// glyph was applied.
        /// </summary>
        internal static bool SplitLine(AssistantConverter context, DialogInvoker lookup)
        {
            bool result = false;
            SymbolLayout buffer = context.EnableAction;
            while (buffer.NavigateToolbar < buffer.RebuildSelection)
            {
                bool applied = false;
                SelectionList glyph = buffer.ReplaceWindow();
                // A glyph is tried only when three checks pass: the lookup accepts its
                // NavigateEditor value, its ResolveReference bits overlap the context mask, and
                // the context's HideClient check holds.
                if (lookup.AttachServer(glyph.NavigateEditor) && (glyph.ResolveReference & context.RebuildSelection) != 0 && context.HideClient(glyph, context.DisableTreeNode))
                {
                    applied = lookup.UncheckTemplate(context);
                }
                if (applied)
                {
                    result = true;
                }
                else
                {
                    // HideActivity runs only when nothing was applied. After a successful apply,
                    // the next pass reads NavigateToolbar as UncheckTemplate left it.
                    buffer.HideActivity();
                }
            }
            return result;
        }

        /// <summary>
        /// Backward scan that starts at the NavigateToolbar value set by the caller. It steps down
        /// by one after every glyph, applied or not, until the value drops below 0. The do-while
        /// tests the first glyph before any bound check; EnableAction refuses an empty buffer
        /// before calling it.
        /// </summary>
        internal static bool BatchBuildReference(AssistantConverter context, DialogInvoker lookup)
        {
            bool applied = false;
            SymbolLayout buffer = context.EnableAction;
            do
            {
                SelectionList glyph = buffer.ReplaceWindow();
                if (lookup.DisposeDialog.BatchBuildImage(glyph.NavigateEditor) && (glyph.ResolveReference & context.RebuildSelection) != 0 && context.HideClient(glyph, context.DisableTreeNode))
                {
                    applied |= lookup.UncheckTemplate(context);
                }
                SymbolLayout current = buffer;
                int position = buffer.NavigateToolbar;
                current.NavigateToolbar = position - 1;
            }
            while (buffer.NavigateToolbar >= 0);
            return applied;
        }

        internal static bool EnableAction(AssistantConverter context, QueueTable table, DialogInvoker lookup)
        {
            SymbolLayout buffer = context.EnableAction;
            // An empty buffer leaves no glyph to scan, and a zero mask makes every
            // ResolveReference test fail, so both cases return false at once.
            if (buffer.RebuildSelection == 0 || context.RebuildSelection == 0)
            {
                return false;
            }
            bool result = false;
            context.JoinDirectory(lookup.DisposeDialog.SearchEmulator());
            // AllocateTreeNode picks the direction: false scans forward from index 0, true scans
            // backward from the last glyph.
            if (!lookup.DisposeDialog.AllocateTreeNode())
            {
                if (!table.DisposeDialog)
                {
                    // Unless table.DisposeDialog is set, GenerateOptions and QuoteDeployment
                    // bracket the forward scan.
                    buffer.GenerateOptions();
                }
                buffer.NavigateToolbar = 0;
                result = MenuTree.SplitLine(context, lookup);
                if (!table.DisposeDialog)
                {
                    buffer.QuoteDeployment();
                }
            }
            else
            {
                buffer.NavigateToolbar = buffer.RebuildSelection - 1;
                result = MenuTree.BatchBuildReference(context, lookup);
            }
            return result;
        }

        /// <summary>
        /// Applies every group of the table selected by table.BatchBuildAction, in order, reusing
        /// one AssistantConverter throughout.
        /// </summary>
        internal void EditVector(QueueTable table, ConfigTable config, OtfFont font, SymbolLayout buffer)
        {
            int tableIndex = table.BatchBuildAction;
            int position = 0;
            AssistantConverter context = new AssistantConverter(tableIndex, font, buffer, table);
            context.CleanAssistant(new AssistantConverter.ToolboxEditor(table));
            for (int i = 0; i < this.features[tableIndex].Count; i++)
            {
                MenuTree.PackageFactory feature = this.features[tableIndex][i];
                // position carries over between groups, so each group runs from where the previous
                // one stopped up to its own end offset. With ends [2, 5], group 0 runs entries 0-1
                // and group 1 runs entries 2-4.
                while ((long)position < (long)((ulong)feature.sessionCount))
                {
                    MenuTree.ServerEditor entry = this.parentFilter[tableIndex][position];
                    int lookupIndex = entry.sessionCount;
                    DialogInvoker lookup = table.EnableToolbar(lookupIndex);
                    context.OrderFile(lookupIndex);
                    // Each entry's settings replace the previous entry's values in the context
                    // before EnableAction runs; EnableAction's return value is not used.
                    context.UpdateAction(entry.parentFilter, false);
                    context.EditDockingPane(entry.filterInitialized, false);
                    context.OrderToolbox(entry.activePath, false);
                    context.CopyToolbox = entry.parentQuery;
                    context.DisconnectDialog(entry.optionsCollection, false);
                    MenuTree.EnableAction(context, table, lookup);
                    position++;
                }
                // A group's FunctionEditor, when present, runs after all of that group's entries.
                if (feature.activePath != null)
                {
                    feature.activePath.UncheckTemplate(config, font, buffer);
                }
            }
        }

        internal void ShowBitmap(ConfigTable config, OtfFont font, SymbolLayout buffer)
        {
            // ShowBitmap and OpenView differ only in the QueueTable they build from the font
            // before calling EditVector.
            ConfigCollection table = new ConfigCollection(font.BuildSymbol);
            this.EditVector(table, config, font, buffer);
        }

        internal void OpenView(ConfigTable config, OtfFont font, SymbolLayout buffer)
        {
            ImageInvoker table = new ImageInvoker(font.RebuildSelection);
            this.EditVector(table, config, font, buffer);
        }

        internal const int sessionCount = 8;

        internal const int activePath = 255;

        internal uint[] filterInitialized;

        internal bool[] parentQuery;

        internal List<MenuTree.EmulatorToken> optionsCollection;

        internal List<MenuTree.ServerEditor>[] parentFilter;

        private List<MenuTree.PackageFactory>[] features;

        private MenuTree.EmulatorToken searchKey;

        private int value;

        /// <summary>
        /// Entry in optionsCollection, keyed by its tag. Compare orders entries by the tag cast to
        /// int, and BinarySearch in the tag queries depends on that order.
        /// </summary>
        internal class EmulatorToken : IComparer<MenuTree.EmulatorToken>
        {
            internal EmulatorToken()
            {
                this.activePath = new uint[2];
                this.filterInitialized = new uint[2];
            }

            /// <summary>
            /// This constructor sets only the tag and leaves both uint arrays null.
            /// </summary>
            internal EmulatorToken(LineCollection tag)
            {
                this.sessionCount = tag;
            }

            public int Compare(MenuTree.EmulatorToken x, MenuTree.EmulatorToken y)
            {
                int result = 0;
                if ((int)x.sessionCount >= (int)y.sessionCount)
                {
                    if ((int)x.sessionCount > (int)y.sessionCount)
                    {
                        result = 1;
                    }
                }
                else
                {
                    result = -1;
                }
                return result;
            }

            internal LineCollection sessionCount;

            internal uint[] activePath;

            internal uint[] filterInitialized;

            internal int parentQuery;

            internal int optionsCollection;

            internal int parentFilter;

            internal bool logToken;

            internal bool urlSet;

            internal bool lastNames;

            internal bool wrapper;

            internal bool nextPropStore;
        }

        /// <summary>
        /// Entry in a table's parentFilter list. Compare orders by the ushort sessionCount, the
        /// same value that DetachQueue collects and EditVector uses as a lookup index.
        /// </summary>
        internal class ServerEditor : IComparer<MenuTree.ServerEditor>
        {
            public ServerEditor()
            {
            }

            public int Compare(MenuTree.ServerEditor x, MenuTree.ServerEditor y)
            {
                int result = 0;
                if (x.sessionCount >= y.sessionCount)
                {
                    if (x.sessionCount > y.sessionCount)
                    {
                        result = 1;
                    }
                }
                else
                {
                    result = -1;
                }
                return result;
            }

            internal ushort sessionCount;

            internal bool activePath;

            internal bool filterInitialized;

            internal bool parentQuery;

            internal bool optionsCollection;

            internal int parentFilter;

            internal LineCollection logToken;
        }

        /// <summary>
        /// Group marker: sessionCount is the exclusive end offset into the table's parentFilter
        /// list, and activePath is an optional FunctionEditor run after the group.
        /// </summary>
        internal class PackageFactory
        {
            public PackageFactory()
            {
            }

            internal uint sessionCount;

            internal FunctionEditor activePath;
        }
    }
}
