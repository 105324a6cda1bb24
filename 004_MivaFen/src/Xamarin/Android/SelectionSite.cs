/*
 * Holds two parallel tables (index 0 and 1) of items split into consecutive ranges, plus a list of
 * per-tag records searched by binary search, and drives one build pass for either table.
 * BatchBuildTemplate walks the ranges in order. For each item it loads a FileDictionary and hands
 * it to ResolveTreeNode, which chooses a forward pass (DisconnectNode) or a reverse pass
 * (ExtractBuilder) over the cursor. After each range's items, that range's SymbolTable runs if it
 * has one. All tag queries overwrite one shared searchKey, so they must not run concurrently on
 * one instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    class SelectionSite
    {
        internal const int firstWindow = 8;
        internal const int currentSession = 255;
        internal uint[] valuesMap;
        internal bool[] valuesToken;
        /// <summary>
        /// Must stay sorted by the tag's integer value, because every tag query relies on
        /// BinarySearch.
        /// </summary>
        internal List<CommandEventArgs> queryInitialized;
        internal List<EmulatorStack>[] propStoreHeader;
        /// <summary>
        /// Each range's firstWindow is the exclusive end index of its items in propStoreHeader, so
        /// the ends must not decrease.
        /// </summary>
        List<BuilderEditor>[] ranges;
        /// <summary>
        /// Reusable probe: its tag is overwritten before each search, and it also serves as the
        /// comparer.
        /// </summary>
        CommandEventArgs searchKey;
        internal List<BuilderEditor>[] HidePackage { get { return ranges; } }
        int currentValue;
        internal int DisconnectBookmark { get { return currentValue; } set { currentValue = value; } }
        internal SelectionSite()
        {
            valuesMap = new uint[2];
            valuesToken = new bool[2];

            propStoreHeader = new List<EmulatorStack>[2] { new List<EmulatorStack>(), new List<EmulatorStack>() };
            ranges = new List<BuilderEditor>[2] { new List<BuilderEditor>(), new List<BuilderEditor>() };
            queryInitialized = new List<CommandEventArgs>();
            searchKey = new CommandEventArgs();
        }
        /// <summary>
        /// An unknown tag yields 0 both as the result and in value.
        /// </summary>
        internal int PrintFile(ReferenceHelper tag, out int value)
        {
            searchKey.firstWindow = tag;
            int index = queryInitialized.BinarySearch(searchKey, searchKey);
            CommandEventArgs entry = ((index >= 0) ? queryInitialized[index] : null);
            value = ((entry != null) ? entry.valuesToken : 0);
            if (entry == null)
            {
                return 0;
            }
            return entry.queryInitialized;
        }
        internal bool InsertDatabase(ReferenceHelper tag)
        {
            searchKey.firstWindow = tag;
            int index = queryInitialized.BinarySearch(searchKey, searchKey);
            CommandEventArgs entry = ((index >= 0) ? queryInitialized[index] : null);
            if (entry == null)
            {
                return false;
            }
            return entry.childWrapper;
        }
        internal int EnablePackage(ReferenceHelper tag)
        {
            searchKey.firstWindow = tag;
            int index = queryInitialized.BinarySearch(searchKey, searchKey);
            CommandEventArgs entry = ((index >= 0) ? queryInitialized[index] : null);
            if (entry == null)
            {
                return 0;
            }
            return entry.propStoreHeader;
        }
        /// <summary>
        /// tableIndex selects one of the record's two per-table slots, so it must be 0 or 1. An
        /// unknown tag returns 65535 here, while ProcessClient returns uint.MaxValue.
        /// </summary>
        internal uint CloneClient(uint tableIndex, ReferenceHelper tag)
        {
            searchKey.firstWindow = tag;
            int index = queryInitialized.BinarySearch(searchKey, searchKey);
            CommandEventArgs entry = ((index >= 0) ? queryInitialized[index] : null);
            if (entry == null)
            {
                return 65535U;
            }
            return entry.currentSession[(int)tableIndex];
        }
        internal uint ProcessClient(uint tableIndex, ReferenceHelper tag)
        {
            searchKey.firstWindow = tag;
            int index = queryInitialized.BinarySearch(searchKey, searchKey);
            CommandEventArgs entry = ((index >= 0) ? queryInitialized[index] : null);
            if (entry == null)
            {
                return uint.MaxValue;
            }
            return entry.valuesMap[(int)tableIndex];
        }
        /// <summary>
        /// Returns range number position: from the previous range's end (or 0) up to this range's
        /// end, or to the end of the items when position equals the range count. With range ends 3
        /// and 5 and 7 items, positions 0, 1, 2 and 3 give items 0–2, 3–4, 5–6 and an empty list.
        /// GetRange returns a new list holding the same item objects.
        /// </summary>
        internal List<EmulatorStack> GenerateOptions(uint tableIndex, uint position)
        {
            ulong requested = (ulong)position;
            int count = ranges[(int)tableIndex].Count;
            if (requested > (ulong)((long)count))
            {
                return new List<EmulatorStack>();
            }
            uint start = ((position == 0U) ? 0U : ((uint)ranges[(int)tableIndex][(int)(position - 1U)].firstWindow));
            uint end = (uint)(((ulong)position >= (ulong)((long)ranges[(int)tableIndex].Count)) ? propStoreHeader[(int)tableIndex].Count : ((int)ranges[(int)tableIndex][(int)position].firstWindow));
            List<EmulatorStack> range = propStoreHeader[(int)tableIndex].GetRange((int)start, (int)(end - start));
            return range;
        }
        /// <summary>
        /// Adds every item id of the table to ids; ids already in the set stay as they are.
        /// </summary>
        internal void ResolveDirectory(uint tableIndex, HashSet<uint> ids)
        {
            for (int i = 0; i < propStoreHeader[(int)tableIndex].Count; i++)
            {
                ids.Add((uint)propStoreHeader[(int)tableIndex][i].firstWindow);
            }
        }
        /// <summary>
        /// Forward pass while the cursor is below DeleteSymbol. An entry goes to lookup only if
        /// lookup accepts its CloneClient, its GenerateOptions overlap the dictionary mask, and
        /// DeleteTemplate agrees. When SplitDirectory reports a change, the cursor is not moved
        /// here; otherwise CleanStream is called. Progress therefore rests on those two calls.
        /// </summary>
        internal static bool DisconnectNode(FileDictionary dictionary, Teltanex lookup)
        {
            bool changed = false;
            ContextSettings cursor = dictionary.ResolveTreeNode;
            while (cursor.AttachStream < cursor.DeleteSymbol)
            {
                bool applied = false;
                FormTable entry = cursor.FindActivator();
                if (lookup.FreeConfig(entry.CloneClient) && (entry.GenerateOptions & dictionary.DeleteSymbol) != 0 && dictionary.DeleteTemplate(entry, dictionary.UncheckWindow))
                {
                    applied = lookup.SplitDirectory(dictionary);
                }
                if (applied)
                {
                    changed = true;
                }
                else
                {
                    cursor.CleanStream();
                }
            }
            return changed;
        }
        /// <summary>
        /// Reverse pass that steps back once per entry whatever the outcome, and reports whether
        /// any application changed something. The body runs before the test, so the cursor must
        /// start at a valid index.
        /// </summary>
        internal static bool ExtractBuilder(FileDictionary dictionary, Teltanex lookup)
        {
            bool changed = false;
            ContextSettings cursor = dictionary.ResolveTreeNode;
            do
            {
                FormTable entry = cursor.FindActivator();
                if (lookup.OpenPath.SaveDirectory(entry.CloneClient) && (entry.GenerateOptions & dictionary.DeleteSymbol) != 0 && dictionary.DeleteTemplate(entry, dictionary.UncheckWindow))
                {
                    changed |= lookup.SplitDirectory(dictionary);
                }
                cursor.AttachStream--;
            }
            while (cursor.AttachStream >= 0);
            return changed;
        }
        /// <summary>
        /// Returns false without touching the cursor when there are no entries or the dictionary
        /// mask is 0. This guarantees that DeleteSymbol - 1 below is a valid start.
        /// </summary>
        internal static bool ResolveTreeNode(FileDictionary dictionary, OutlineStack table, Teltanex lookup)
        {
            ContextSettings cursor = dictionary.ResolveTreeNode;
            if (cursor.DeleteSymbol == 0 || dictionary.DeleteSymbol == 0)
            {
                return false;
            }
            bool result = false;
            dictionary.SelectDockingPane(lookup.OpenPath.NavigateMenuItem());
            // Forward pass from 0, bracketed by ExitDevice and ShowMemory unless the table's
            // OpenPath flag is set. Otherwise the pass runs backward from the last entry.
            if (!lookup.OpenPath.PublishEmulator())
            {
                if (!table.OpenPath)
                {
                    cursor.ExitDevice();
                }
                cursor.AttachStream = 0;
                result = DisconnectNode(dictionary, lookup);
                if (!table.OpenPath)
                {
                    cursor.ShowMemory();
                }
            }
            else
            {
                cursor.AttachStream = cursor.DeleteSymbol - 1;
                result = ExtractBuilder(dictionary, lookup);
            }
            return result;
        }
        /// <summary>
        /// tableIndex indexes the two-element arrays, so the table must report 0 or 1. itemIndex
        /// carries across ranges, so each item up to the last range end is handled once and in
        /// order. The result of ResolveTreeNode is not used.
        /// </summary>
        internal void BatchBuildTemplate(OutlineStack table, AddinAttribute target, OtfFont font, ContextSettings settings)
        {
            int tableIndex = table.GenerateResource;
            int itemIndex = 0;
            FileDictionary dictionary = new FileDictionary(tableIndex, font, settings, table);
            dictionary.SortEmulator(new FileDictionary.IconAttribute(table));
            for (int i = 0; i < ranges[tableIndex].Count; i++)
            {
                BuilderEditor range = ranges[tableIndex][i];
                while ((long)itemIndex < (long)((ulong)range.firstWindow))
                {
                    EmulatorStack item = propStoreHeader[tableIndex][itemIndex];
                    int id = item.firstWindow;
                    Teltanex lookup = table.QuoteDockingPane(id);
                    dictionary.OrderMenu(id);
                    dictionary.RebuildDatabase(item.propStoreHeader, false);
                    dictionary.CleanPane(item.valuesMap, false);
                    dictionary.SearchPlugin(item.currentSession, false);
                    dictionary.FreeMemory = item.valuesToken;
                    dictionary.UncheckSolution(item.queryInitialized, false);
                    ResolveTreeNode(dictionary, table, lookup);
                    itemIndex++;
                }
                if (range.currentSession != null)
                {
                    range.currentSession.SplitDirectory(target, font, settings);
                }
            }
        }
        /// <summary>
        /// Builds with a table made from font.ChangeDrive; InsertClient does the same with one made
        /// from font.DeleteSymbol.
        /// </summary>
        internal void OrderEditor(AddinAttribute target, OtfFont font, ContextSettings settings)
        {
            AssistantManager table = new AssistantManager(font.ChangeDrive);
            BatchBuildTemplate(table, target, font, settings);
        }
        internal void InsertClient(AddinAttribute target, OtfFont font, ContextSettings settings)
        {
            VectorInfo table = new VectorInfo(font.DeleteSymbol);
            BatchBuildTemplate(table, target, font, settings);
        }
        /// <summary>
        /// Per-tag record in which currentSession and valuesMap hold one value per table. The
        /// tag-only constructor leaves both arrays null, so CloneClient and ProcessClient need
        /// records where they are set.
        /// </summary>
        internal class CommandEventArgs : IComparer<CommandEventArgs>
        {
            internal ReferenceHelper firstWindow;
            internal uint[] currentSession;
            internal uint[] valuesMap;
            internal int valuesToken;
            internal int queryInitialized;
            internal int propStoreHeader;
            internal bool childWrapper;
            internal bool childColor;
            internal bool nameEnabled;
            internal bool managerHeader;
            internal bool previousUrl;
            internal CommandEventArgs()
            {
                currentSession = new uint[2];
                valuesMap = new uint[2];
            }
            internal CommandEventArgs(ReferenceHelper tag)
            {
                this.firstWindow = tag;
            }
            /// <summary>
            /// Orders records by the tag's integer value; because a record is its own comparer,
            /// searchKey can be passed to BinarySearch as both item and comparer.
            /// </summary>
            public int Compare(CommandEventArgs x, CommandEventArgs y)
            {
                if ((int)x.firstWindow < (int)y.firstWindow)
                {
                    return -1;
                }
                if ((int)x.firstWindow <= (int)y.firstWindow)
                {
                    return 0;
                }
                return 1;
            }
        }
        /// <summary>
        /// Item whose firstWindow is the id that BatchBuildTemplate looks up in the table; Compare
        /// orders items by that id.
        /// </summary>
        internal class EmulatorStack : IComparer<EmulatorStack>
        {
            internal ushort firstWindow;
            internal bool currentSession;
            internal bool valuesMap;
            internal bool valuesToken;
            internal bool queryInitialized;
            internal int propStoreHeader;
            internal ReferenceHelper childWrapper;
            public int Compare(EmulatorStack x, EmulatorStack y)
            {
                if (x.firstWindow < y.firstWindow)
                {
                    return -1;
                }
                if (x.firstWindow <= y.firstWindow)
                {
                    return 0;
                }
                return 1;
            }
        }
        /// <summary>
        /// firstWindow is the exclusive end index into the item list; currentSession is an optional
        /// step run after those items.
        /// </summary>
        internal class BuilderEditor
        {
            internal uint firstWindow;
            internal SymbolTable currentSession;
        }
    }
}
