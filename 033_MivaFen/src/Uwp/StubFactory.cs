/*
 * Keeps data for two slots, index 0 and 1: a table of DirectoryService entries kept in key order
 * for lookup by PartitionDesigner, and for each slot a flat list of ViewInfo items split into
 * segments by RegistryProvider end offsets. The lookup methods binary-search that table with one
 * shared key object and fall back to fixed defaults on a miss. SelectFile walks one slot's
 * segments in order, applies each ViewInfo to a WindowLoader and runs UpdateFile, which picks a
 * forward walk (SearchPlugin) or a backward walk (BuildActivator) over the loader's ToolbarQueue.
 */
using System;
using System.Collections.Generic;

#pragma warning disable CS1591

namespace MivaFen.Uwp
{
    internal class StubFactory
    {
        internal StubFactory()
        {
            // Every per-slot array and list has exactly two entries, so any slot index passed to
            // the methods below must be 0 or 1.
            manager = new uint[2];
            idToken = new bool[2];
            userDataToken = new List<DirectoryService>();
            lastReason = new List<ViewInfo>[] { new List<ViewInfo>(), new List<ViewInfo>() };
            _managerChange = new List<RegistryProvider>[] { new List < RegistryProvider>(), new List < RegistryProvider>() };
            _workspaceDock = new DirectoryService();
        }

        internal const int activeCategory = 8;
        internal const int nextLine = 255;

        internal uint[] manager;
        internal bool[] idToken;
        /// <summary>
        /// Per slot, RegistryProvider entries whose activeCategory values are end offsets into the
        /// matching lastReason list, splitting it into consecutive segments.
        /// </summary>
        private List<RegistryProvider>[] _managerChange;
        /// <summary>
        /// Must stay ordered by activeCategory, because List.BinarySearch assumes that order and
        /// can otherwise miss entries that exist.
        /// </summary>
        internal List<DirectoryService> userDataToken;
        internal List<ViewInfo>[] lastReason;

        /// <summary>
        /// Reusable search key that also serves as the comparer, since DirectoryService compares
        /// only activeCategory.
        /// </summary>
        private DirectoryService _workspaceDock;

        internal List<RegistryProvider>[] CopyImage {
            get {
                return _managerChange;
            }
        }

        private int _changeInteract;
        internal int CheckEmulator {
            get {
                return _changeInteract;
            }
            set {
                _changeInteract = value;
            }
        }

        internal int ExtractSelection(PartitionDesigner partitionType, out int pluginMessage)
        {
            _workspaceDock.activeCategory = partitionType;
            var configuration = userDataToken.BinarySearch(_workspaceDock, _workspaceDock);
            // A negative search result means no entry has the key; the method then reports 0 for
            // both the out value and the return value.
            DirectoryService designer = configuration >= 0 ? userDataToken[configuration] : null;
            pluginMessage = designer != null ? designer.idToken : 0;
            return designer?.userDataToken ?? 0;
        }

        internal bool DeployAddin(PartitionDesigner partitionType)
        {
            _workspaceDock.activeCategory = partitionType;
            var configuration = userDataToken.BinarySearch(_workspaceDock, _workspaceDock);
            DirectoryService designer = configuration >= 0 ? userDataToken[configuration] : null;
            return designer?.captionMap ?? false;
        }

        internal int SplitTemplate(PartitionDesigner partitionType)
        {
            _workspaceDock.activeCategory = partitionType;
            var configuration = userDataToken.BinarySearch(_workspaceDock, _workspaceDock);
            DirectoryService designer = configuration >= 0 ? userDataToken[configuration] : null;
            return designer?.lastReason ?? 0;
        }

        internal uint UncheckNetwork(uint partitionType, PartitionDesigner partitionKey)
        {
            _workspaceDock.activeCategory = partitionKey;
            var configuration = userDataToken.BinarySearch(_workspaceDock, _workspaceDock);
            DirectoryService designer = configuration >= 0 ? userDataToken[configuration] : null;
            // A miss yields ushort.MaxValue widened to uint, which differs from the uint.MaxValue
            // default that QuoteResource returns.
            return designer?.nextLine[(int)partitionType] ?? ushort.MaxValue;
        }

        internal uint QuoteResource(uint partitionType, PartitionDesigner partitionKey)
        {
            _workspaceDock.activeCategory = partitionKey;
            var configuration = userDataToken.BinarySearch(_workspaceDock, _workspaceDock);
            DirectoryService designer = configuration >= 0 ? userDataToken[configuration] : null;
            return designer?.manager[(int)partitionType] ?? uint.MaxValue;
        }

        internal List<ViewInfo> BatchBuildComponent(uint partitionType, uint partitionKey)
        {
            // Segment k runs from the end offset of provider k-1 (or 0 when k is 0) to the end
            // offset of provider k, and k equal to the provider count selects the tail up to the
            // end of lastReason. Example: offsets 3 and 7 over 10 items give k=0 as items 0-2, k=1
            // as 3-6, k=2 as 7-9, and k=3 an empty list.
            ulong density = partitionKey;
            if ((long)density > CopyImage[(int)partitionType].Count) {
                return new List<ViewInfo>();
            }

            var start = partitionKey == 0 ? 0 : (int)CopyImage[(int)partitionType][(int)partitionKey - 1].activeCategory;
            uint startIndex = (uint)start;
            ulong systemKey = partitionKey;
            var mainControl = (long)systemKey >= CopyImage[(int)partitionType].Count
                ? lastReason[(int)partitionType].Count
                : (int)CopyImage[(int)partitionType][(int)partitionKey].activeCategory;
            uint endIndex = (uint)mainControl;

            // GetRange returns a new list, so changing it does not alter lastReason.
            var temp = lastReason[(int)partitionType].GetRange((int)startIndex, (int)(endIndex - startIndex));

            return temp;
        }

        internal void OrderPage(uint partitionType, HashSet<uint> readingOrder)
        {
            int i = 0;
            while (i < lastReason[(int)partitionType].Count)
            {
                // The set keeps each activeCategory value once, however many ViewInfo entries
                // share it.
                readingOrder.Add((uint)lastReason[(int)partitionType][i].activeCategory);
                ++i;
            }
        }

        /// <summary>
        /// Walks the queue forward while ClearControl is below OpenMemory. An entry counts only if
        /// it passes the PluginConverter filter, shares a bit with the loader's OpenMemory mask and
        /// is accepted by DisconnectIcon; only then is IncreaseFunction asked for the result.
        /// ChangeServer is called only when the current entry gave no match.
        /// </summary>
        internal static bool SearchPlugin(WindowLoader partitionType, PluginConverter partitionKey)
        {
            bool handled = false;
            ToolbarQueue rtl_line = partitionType.UpdateFile;
            while (rtl_line.ClearControl < rtl_line.OpenMemory)
            {
                var targetWindow = false;
                ContextStack ti = rtl_line.ViewFunction();
                if (partitionKey.DisconnectProject(ti.UncheckNetwork))
                {
                    if ((ti.BatchBuildComponent & partitionType.OpenMemory) != 0)
                    {
                        if (partitionType.DisconnectIcon(ti, partitionType.ConnectAspect))
                        {
                            targetWindow = partitionKey.IncreaseFunction(partitionType);
                        }
                    }
                }

                if (targetWindow)
                {
                    handled = true;
                }
                else
                {
                    rtl_line.ChangeServer();
                }
            }
            return handled;
        }

        /// <summary>
        /// Walks the queue backward: the do-while runs the body before the first check and stops
        /// once --ClearControl drops below 0, so a start of 2 gives three passes, at 2, 1 and 0.
        /// Unlike SearchPlugin it keeps going after a match and ORs every result.
        /// </summary>
        internal static bool BuildActivator(WindowLoader partitionType, PluginConverter partitionKey)
        {
            bool handled = false;
            ToolbarQueue rtl_line = partitionType.UpdateFile;
            do
            {
                ContextStack ti = rtl_line.ViewFunction();
                if (partitionKey.DeleteNetwork.SelectFunction(ti.UncheckNetwork))
                {
                    if ((ti.BatchBuildComponent & partitionType.OpenMemory) != 0)
                    {
                        if (partitionType.DisconnectIcon(ti, partitionType.ConnectAspect))
                        {
                            handled |= partitionKey.IncreaseFunction(partitionType);
                        }
                    }
                }
            } while (--rtl_line.ClearControl >= 0);
            return handled;
        }

        internal static bool UpdateFile(WindowLoader partitionType, DiskDesigner partitionKey, PluginConverter manager)
        {
            ToolbarQueue rtl_line = partitionType.UpdateFile;

            // An empty queue leaves nothing to walk and a zero mask fails the bit test for every
            // entry, so the result is false before the loader is changed.
            if (rtl_line.OpenMemory == 0 || partitionType.OpenMemory == 0)
            {
                return false;
            }

            bool handled = false;

            partitionType.BatchBuildDevice(manager.DeleteNetwork.UnregisterActivator());

            // SplitFile chooses the direction. False runs the forward walk from index 0, with
            // DisposeDevice before it and SearchResource after it unless the DiskDesigner's
            // DeleteNetwork flag is set. True starts the backward walk at the last index, which is
            // at least 0 because OpenMemory is non-zero here.
            if (!manager.DeleteNetwork.SplitFile())
            {
                if (!partitionKey.DeleteNetwork)
                {
                    rtl_line.DisposeDevice();
                }
                rtl_line.ClearControl = 0;
                handled = SearchPlugin(partitionType, manager);

                if (!partitionKey.DeleteNetwork)
                {
                    bool buffer = rtl_line.SearchResource();
                }
            }
            else
            {
                rtl_line.ClearControl = rtl_line.OpenMemory - 1;
                handled = BuildActivator(partitionType, manager);
            }
            return handled;
        }

        internal void SelectFile(DiskDesigner partitionType, ActivityList partitionKey, MivaFen.Graphics.Fonts.Otf.OtfFont manager, ToolbarQueue zoomMode)
        {
            var partition = partitionType.NavigateEditor;

            // data is shared across all segments and never reset, so each provider's inner loop
            // resumes where the previous one stopped and ends at that provider's end offset;
            // ViewInfo entries past the last offset are not visited here.
            uint data = 0;

            WindowLoader dev = new WindowLoader(partition, manager, zoomMode, partitionType);
            dev.DeleteEditor(new WindowLoader.ProcessTree(partitionType));

            for (int i = 0; i < _managerChange[partition].Count; i++)
            {
                RegistryProvider reuseEvent = _managerChange[partition][i];

                for (; data < reuseEvent.activeCategory; ++data)
                {
                    ViewInfo infoSum = lastReason[partition][(int)data];
                    int systemState = infoSum.activeCategory;
                    // Each ViewInfo's settings are applied to the one shared WindowLoader before
                    // UpdateFile runs for it.
                    PluginConverter wb = partitionType.SaveIcon(systemState);
                    dev.RegisterPath(systemState);
                    dev.DetachDirectory(infoSum.lastReason, false);
                    dev.DeployActivity(infoSum.manager, false);
                    dev.DetachActivator(infoSum.nextLine, false);
                    dev.SearchAddin = infoSum.idToken;
                    dev.ResolveAction(infoSum.userDataToken, false);

                    UpdateFile(dev, partitionType, wb);
                }

                // The TemplateList step runs once per segment, after all of that segment's items,
                // and is skipped when the provider has none.
                if (reuseEvent.nextLine != null)
                {
                    bool go = reuseEvent.nextLine.IncreaseFunction(partitionKey, manager, zoomMode);
                }
            }
        }

        internal void DisposeClient(ActivityList partitionType, MivaFen.Graphics.Fonts.Otf.OtfFont partitionKey, ToolbarQueue manager)
        {
            VectorQueue value = new VectorQueue(partitionKey.ChangeView);
            SelectFile(value, partitionType, partitionKey, manager);
        }

        /// <summary>
        /// Differs from DisposeClient only in building a WindowCollection from the font's
        /// OpenMemory instead of a VectorQueue from ChangeView.
        /// </summary>
        internal void OrderDevice(ActivityList partitionType, MivaFen.Graphics.Fonts.Otf.OtfFont partitionKey, ToolbarQueue manager)
        {
            WindowCollection value = new WindowCollection(partitionKey.OpenMemory);
            SelectFile(value, partitionType, partitionKey, manager);
        }

        /// <summary>
        /// Entries are ordered and compared only by activeCategory. The parameterless constructor
        /// allocates the two-slot nextLine and manager arrays, while the keyed one leaves them
        /// null.
        /// </summary>
        internal class DirectoryService : IComparer<DirectoryService>
        {
            internal DirectoryService()
            {
                nextLine = new uint[2];
                manager = new uint[2];
            }

            internal DirectoryService(PartitionDesigner partitionType)
            {
                this.activeCategory = partitionType;
            }

            internal PartitionDesigner activeCategory;
            internal uint[] nextLine;
            internal uint[] manager;
            internal int idToken;
            internal int userDataToken;
            internal int lastReason;
            internal bool captionMap;
            internal bool idAvailable;
            internal bool managerHandle;
            internal bool generatorHeader;
            internal bool lockToken;

            public int Compare(DirectoryService x, DirectoryService y)
            {
                return x.activeCategory < y.activeCategory ? -1 : x.activeCategory > y.activeCategory ? 1 : 0;
            }
        }

        internal class ViewInfo : IComparer<ViewInfo>
        {
            internal ushort activeCategory;
            internal bool nextLine;
            internal bool manager;
            internal bool idToken;
            internal bool userDataToken;
            internal int lastReason;
            internal PartitionDesigner captionMap;

            public ViewInfo()
            {
            }

            /// <summary>
            /// Orders by activeCategory alone; entries with equal values compare as 0 whatever
            /// their other fields hold.
            /// </summary>
            public int Compare(ViewInfo x, ViewInfo y)
            {
                return x.activeCategory < y.activeCategory ? -1 : x.activeCategory > y.activeCategory ? 1 : 0;
            }
        }

        /// <summary>
        /// activeCategory is the exclusive end offset of this segment in the slot's lastReason
        /// list; nextLine, when set, is invoked after the segment is processed.
        /// </summary>
        internal class RegistryProvider
        {
            internal uint activeCategory;
            internal TemplateList nextLine;
        }
    }
}
