/*
 * Holds, for two tables indexed 0 and 1, the compiled feature entries, ordered lookup lists and
 * stage boundaries that SelectionList.ShowPlugin fills in, and replays them onto a glyph buffer.
 * Feature entries stay sorted by tag, so the tag queries can binary-search them with one reused
 * probe entry. BuildAction walks a table's stages in order. For each lookup it configures a
 * ConnectionLayout from the lookup entry's mask and flags and applies the lookup through
 * CleanServer, which picks either a forward pass or a backward pass from the last glyph. After a
 * stage's lookups, the stage callback runs. GenerateServer and EnableXmlFile differ only in the
 * table object they construct.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Text;
using MivaFen.Internal;

namespace MivaFen.Uwp
{
    internal class EditorCollection
    {
        internal const int versionID = 8;

        internal const int lastData = 255;

        internal uint[] colorInitialized = new uint[2];

        internal bool[] reasonHeader = new bool[2];

        /// <summary>
        /// Feature entries. The tag queries binary-search this list, so it must stay sorted by tag
        /// as a signed int; ShowPlugin keeps that order by appending entries in sorted request
        /// order.
        /// </summary>
        internal List<RegistrySerializer> currentData = new List<RegistrySerializer>();

        /// <summary>
        /// Per table, the lookups to apply, grouped by stage; within a stage they are sorted by
        /// lookup index with duplicates merged.
        /// </summary>
        internal List<DiskFactory>[] pathInstance = new List<DiskFactory>[2]
        {
            new List<DiskFactory>(),
            new List<DiskFactory>()
        };

        /// <summary>
        /// Per table, the stage boundaries in order; each entry's versionID is the exclusive end
        /// index of its stage within pathInstance.
        /// </summary>
        private List<AspectStream>[] stages = new List<AspectStream>[2]
        {
            new List<AspectStream>(),
            new List<AspectStream>()
        };

        /// <summary>
        /// Probe reused by every tag query. Only its tag is overwritten, and it doubles as the
        /// comparer because Compare ignores the instance it is called on.
        /// </summary>
        private RegistrySerializer searchKey = new RegistrySerializer();

        private int globalMask;

        internal List<AspectStream>[] RemoveProject => stages;

        /// <summary>
        /// Combined default mask: bit 31 plus each feature's default value shifted into that
        /// feature's bit range.
        /// </summary>
        internal int ClearStub
        {
            get
            {
                return globalMask;
            }
            set
            {
                globalMask = value;
            }
        }

        /// <summary>
        /// Returns the feature's bit mask and, through shift, the position of its lowest bit; an
        /// unknown tag gives 0 for both.
        /// </summary>
        internal int SelectBitmap(DomainConverter tag, out int shift)
        {
            searchKey.versionID = tag;
            int position = currentData.BinarySearch(searchKey, searchKey);
            RegistrySerializer registrySerializer = (position >= 0) ? currentData[position] : null;
            shift = registrySerializer?.reasonHeader ?? 0;
            if (registrySerializer == null)
            {
                return 0;
            }
            return registrySerializer.currentData;
        }

        /// <summary>
        /// True when the tag has an entry that was found in neither table's feature list.
        /// </summary>
        internal bool SelectLine(DomainConverter tag)
        {
            searchKey.versionID = tag;
            int position = currentData.BinarySearch(searchKey, searchKey);
            RegistrySerializer registrySerializer = (position >= 0) ? currentData[position] : null;
            if (registrySerializer == null)
            {
                return false;
            }
            return registrySerializer.firstOptions;
        }

        /// <summary>
        /// Returns the value 1 placed at the feature's lowest mask bit, or 0 for an unknown tag.
        /// </summary>
        internal int BatchBuildDrive(DomainConverter tag)
        {
            searchKey.versionID = tag;
            int position = currentData.BinarySearch(searchKey, searchKey);
            RegistrySerializer registrySerializer = (position >= 0) ? currentData[position] : null;
            if (registrySerializer == null)
            {
                return 0;
            }
            return registrySerializer.pathInstance;
        }

        /// <summary>
        /// Returns the feature index in the given table, or ushort.MaxValue for an unknown tag;
        /// tableIndex must be 0 or 1.
        /// </summary>
        internal uint UnregisterStub(uint tableIndex, DomainConverter tag)
        {
            searchKey.versionID = tag;
            int position = currentData.BinarySearch(searchKey, searchKey);
            RegistrySerializer registrySerializer = (position >= 0) ? currentData[position] : null;
            if (registrySerializer == null)
            {
                return ushort.MaxValue;
            }
            return registrySerializer.lastData[(int)tableIndex];
        }

        /// <summary>
        /// Returns the stage at which the feature's lookups are added in the given table, or
        /// uint.MaxValue for an unknown tag.
        /// </summary>
        internal uint ReduceComponent(uint tableIndex, DomainConverter tag)
        {
            searchKey.versionID = tag;
            int position = currentData.BinarySearch(searchKey, searchKey);
            RegistrySerializer registrySerializer = (position >= 0) ? currentData[position] : null;
            if (registrySerializer == null)
            {
                return uint.MaxValue;
            }
            return registrySerializer.colorInitialized[(int)tableIndex];
        }

        /// <summary>
        /// Copies out one stage's lookups as the range from the previous stage's end to this
        /// stage's end; a stageIndex equal to the stage count yields the tail after the last
        /// boundary. With boundaries 3 and 7 over 9 lookups, stages 0, 1 and 2 give [0,3), [3,7)
        /// and [7,9), and stage 3 gives an empty list.
        /// </summary>
        internal List<DiskFactory> SortImage(uint tableIndex, uint stageIndex)
        {
            uint start;
            if (stageIndex > stages[(int)tableIndex].Count)
            {
                return new List<DiskFactory>();
            }
            start = ((stageIndex == 0) ? 0u : ((uint)stages[(int)tableIndex][(int)stageIndex - 1].versionID));
            uint stop = ((long)stageIndex >= stages[(int)tableIndex].Count) ? ((uint)pathInstance[(int)tableIndex].Count) : ((uint)stages[(int)tableIndex][(int)stageIndex].versionID);
            List<DiskFactory> result = pathInstance[(int)tableIndex].GetRange((int)start, (int)(stop - start));
            return result;
        }

        /// <summary>
        /// Adds every lookup index of the table to lookupIndices; indices already in the set stay
        /// as they are.
        /// </summary>
        internal void UncheckAssembly(uint tableIndex, HashSet<uint> lookupIndices)
        {
            for (int i = 0; i < pathInstance[(int)tableIndex].Count; i++)
            {
                bool added = lookupIndices.Add((uint)pathInstance[(int)tableIndex][i].versionID);
            }
        }

        /// <summary>
        /// Forward pass from SortWindow to the end. A glyph gets the lookup only when the lookup
        /// accepts its UnregisterStub value, its SortImage bits meet the context mask, and
        /// UncheckConnection accepts it with the context's Deploy value.
        /// </summary>
        internal static bool RebuildAssembly(ConnectionLayout context, LineToken lookup)
        {
            bool result = false;
            ActivityScope buffer = context.CleanServer;
            while (buffer.SortWindow < buffer.CloneProcess)
            {
                bool applied = false;
                WindowConverter glyph = buffer.IncreaseAssistant();
                if (lookup.ToggleView(glyph.UnregisterStub) && (glyph.SortImage & context.CloneProcess) != 0 && context.UncheckConnection(glyph, context.Deploy))
                {
                    applied = lookup.EnableClient(context);
                }
                if (applied)
                {
                    result = true;
                }
                else
                {
                    // Only glyphs the lookup did not apply to are advanced here; after a
                    // successful EnableClient, the loop's progress comes from that call moving
                    // SortWindow.
                    buffer.FormatForm();
                }
            }
            return result;
        }

        /// <summary>
        /// Backward pass over every glyph from SortWindow down to 0, stepping back one glyph each
        /// time whether or not the lookup applied. Being a do-while, it reads one glyph before any
        /// check, so the buffer must not be empty; CleanServer rules that out.
        /// </summary>
        internal static bool ShowPlugin(ConnectionLayout context, LineToken lookup)
        {
            bool applied = false;
            ActivityScope buffer = context.CleanServer;
            do
            {
                WindowConverter glyph = buffer.IncreaseAssistant();
                if (lookup.HideRegistry.DisconnectProcess(glyph.UnregisterStub))
                {
                    if ((glyph.SortImage & context.CloneProcess) != 0 && context.UncheckConnection(glyph, context.Deploy))
                    {
                        applied |= lookup.EnableClient(context);
                    }
                }
                buffer.SortWindow--;
            }
            while (buffer.SortWindow >= 0);
            return applied;
        }

        internal static bool CleanServer(ConnectionLayout context, XmlFileSet table, LineToken lookup)
        {
            ActivityScope buffer = context.CleanServer;
            // With no glyphs or a zero lookup mask, nothing can match, so both passes are skipped.
            if (buffer.CloneProcess == 0 || context.CloneProcess == 0)
            {
                return false;
            }
            bool applied = false;
            context.DisablePane(lookup.HideRegistry.SelectDockingPane());
            // When NavigateComponent is true, the backward pass runs, starting at the last glyph.
            if (lookup.HideRegistry.NavigateComponent())
            {
                buffer.SortWindow = buffer.CloneProcess - 1;
                applied = ShowPlugin(context, lookup);
            }
            else
            {
                // When the table's RebuildActivity is false, the forward pass is wrapped in
                // CleanContext before and JoinResource after on the buffer.
                if (!table.RebuildActivity)
                {
                    buffer.CleanContext();
                }
                buffer.SortWindow = 0;
                applied = RebuildAssembly(context, lookup);
                if (!table.RebuildActivity)
                {
                    buffer.JoinResource();
                }
            }
            return applied;
        }

        /// <summary>
        /// Applies the table's lookups stage by stage. lookupIndex carries over between stages, so
        /// each stage takes the lookups from where the previous stage stopped up to its own
        /// boundary.
        /// </summary>
        internal void BuildAction(XmlFileSet table, AddinEditor plan, OtfFont font, ActivityScope buffer)
        {
            int tableIndex = table.RegisterView;
            int lookupIndex = 0;
            ConnectionLayout context = new ConnectionLayout(tableIndex, font, buffer, table);
            context.ConnectDrive(new ConnectionLayout.DiskConverter(table));
            for (int i = 0; i < stages[tableIndex].Count; i++)
            {
                AspectStream stage = stages[tableIndex][i];
                while (lookupIndex < (long)stage.versionID)
                {
                    DiskFactory lookupEntry = pathInstance[tableIndex][lookupIndex];
                    int lookupId = lookupEntry.versionID;
                    LineToken lookup = table.HideRegistry(lookupId);
                    context.BatchBuildDatabase(lookupId);
                    // The lookup entry's mask and four flags set up the context before the lookup
                    // runs. Going by SelectionList.AddLookups, lastData holds autoZwnj,
                    // colorInitialized holds autoZwj, reasonHeader holds random and currentData
                    // holds perSyllable.
                    context.CheckIcon(lookupEntry.pathInstance, false);
                    context.AddTextFile(lookupEntry.colorInitialized, false);
                    context.ChangeComponent(lookupEntry.lastData, false);
                    context.ShowContext = lookupEntry.reasonHeader;
                    context.CloneIcon(lookupEntry.currentData, false);
                    CleanServer(context, table, lookup);
                    lookupIndex++;
                }
                // The stage callback runs after all of its stage's lookups; the closing stages
                // that SelectionList.ShowPlugin adds carry no callback.
                if (stage.lastData != null)
                {
                    bool applied = stage.lastData.EnableClient(plan, font, buffer);
                }
            }
        }

        internal void GenerateServer(AddinEditor plan, OtfFont font, ActivityScope buffer)
        {
            FunctionStack table = new FunctionStack(font.PublishReference);
            BuildAction(table, plan, font, buffer);
        }

        internal void EnableXmlFile(AddinEditor plan, OtfFont font, ActivityScope buffer)
        {
            QueueTree table = new QueueTree(font.CloneProcess);
            BuildAction(table, plan, font, buffer);
        }

        /// <summary>
        /// Compiled feature entry: the feature index and stage for each table, the bit range the
        /// feature occupies in the mask, and the flags copied onto its lookups.
        /// </summary>
        internal class RegistrySerializer : IComparer<RegistrySerializer>
        {
            internal DomainConverter versionID;

            /// <summary>
            /// Feature index per table, ushort.MaxValue where that table lacks the feature.
            /// </summary>
            internal uint[] lastData;

            /// <summary>
            /// Stage per table at which the feature's lookups are added.
            /// </summary>
            internal uint[] colorInitialized;

            /// <summary>
            /// Shift of the feature's lowest bit; it is 31 for a feature that shares the global
            /// bit.
            /// </summary>
            internal int reasonHeader;

            /// <summary>
            /// Bit mask covering the feature's range, e.g. 0x30 for two bits at shift 4.
            /// </summary>
            internal int currentData;

            internal int pathInstance;

            /// <summary>
            /// True when neither table had the feature.
            /// </summary>
            internal bool firstOptions;

            internal bool userDataAvailable;

            internal bool childContainer;

            internal bool variable;

            internal bool addressInitialized;

            internal RegistrySerializer()
            {
                lastData = new uint[2];
                colorInitialized = new uint[2];
            }

            /// <summary>
            /// Sets only the tag; both arrays stay null.
            /// </summary>
            internal RegistrySerializer(DomainConverter tag)
            {
                versionID = tag;
            }

            /// <summary>
            /// Orders by tag as a signed int, the same order FeatureRequest sorts by, which the
            /// binary search on currentData depends on.
            /// </summary>
            public int Compare(RegistrySerializer x, RegistrySerializer y)
            {
                if ((int)x.versionID < (int)y.versionID)
                {
                    return -1;
                }
                if ((int)x.versionID <= (int)y.versionID)
                {
                    return 0;
                }
                return 1;
            }
        }

        /// <summary>
        /// Lookup to apply: its index, the mask of the features that enabled it, and its matching
        /// flags. Compare orders by lookup index, which the per-stage sort and merge in
        /// SelectionList rely on.
        /// </summary>
        internal class DiskFactory : IComparer<DiskFactory>
        {
            internal ushort versionID;

            internal bool lastData;

            internal bool colorInitialized;

            internal bool reasonHeader;

            internal bool currentData;

            internal int pathInstance;

            internal DomainConverter firstOptions;

            public int Compare(DiskFactory x, DiskFactory y)
            {
                if (x.versionID < y.versionID)
                {
                    return -1;
                }
                if (x.versionID <= y.versionID)
                {
                    return 0;
                }
                return 1;
            }
        }

        /// <summary>
        /// Stage boundary: the exclusive end index into the table's lookup list, plus the callback
        /// run after the stage.
        /// </summary>
        internal class AspectStream
        {
            internal uint versionID;

            internal FormDictionary lastData;
        }
    }
}
