/*
 * Collects feature requests and stage markers for two tables, then compiles them into a
 * ControlSet. The constructor resolves per-table script and language indices through
 * BuilderEditor. BatchBuildBitmap, SortConfig and SplitCondition queue FeatureInfo entries stamped
 * with the current stage counts, and RebuildSymbol and FreeReference append stages to table 0 or
 * table 1. CleanXmlFile merges duplicate feature requests, allocates mask bits, then emits lookups
 * stage by stage and merges duplicate lookups. Requests must come before CleanXmlFile, which
 * clears the queued features and appends a final null stage to each table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    internal class SelectionLayout
    {
        private OtfFont font;

        private ReferenceType properties;

        /// <summary>
        /// Number of stages added so far per table; a feature copies these counts as its stage
        /// indexes, and AddStage uses them as the new stage's Index.
        /// </summary>
        private uint[] stageCounts;


        private List<FeatureInfo> featureInfos;

        private List<StageInfo>[] stages;

        /// <summary>
        /// The four per-table arrays below are filled once by the constructor and copied or reused
        /// by the later lookups for the same table.
        /// </summary>
        internal uint[] nextReason;

        internal bool[] optionsCache;

        internal uint[] managerCollection;

        internal uint[] lineID;

        /// <summary>
        /// Only read and written through AddContext; nothing else in this class consults it.
        /// </summary>
        private bool contextEnabled;

        internal SelectionLayout(OtfFont font, ReferenceType properties)
        {
            this.font = font;
            this.properties = properties;
            stageCounts = new uint[2];
            featureInfos = new List<FeatureInfo>();
            stages = new List<StageInfo>[2]
            {
                new List<StageInfo>(),
                new List<StageInfo>()
            };
            nextReason = new uint[2];
            optionsCache = new bool[2];
            managerCollection = new uint[2];
            lineID = new uint[2];
            // Both counts start at the array length 3 and are passed by ref, so the call can
            // change them; the lookups below use whatever counts it leaves.
            uint scriptCount = 3u;
            uint languageCount = 3u;
            uint[] scriptTags = new uint[3];
            uint[] languageTags = new uint[3];
            FunctionQueue.AddContext(properties.ReduceOptions, properties.filterSet, scriptTags, ref scriptCount, languageTags, ref languageCount);
            for (uint table = 0u; table < 2; table++)
            {
                uint tableTag = FunctionQueue.nextName[table];
                // This call must run before the language lookup because managerCollection[table],
                // which it sets, is passed to that lookup.
                optionsCache[table] = BuilderEditor.RegisterMemory(font, tableTag, scriptTags, scriptCount, out managerCollection[table], out nextReason[table]);
                BuilderEditor.ReduceOptions(font, tableTag, managerCollection[table], languageTags, languageCount, out lineID[table]);
            }
        }

        internal bool AddContext {
            get {
                return contextEnabled;
            }

            set {
                contextEnabled = value;
            }
        }

        /// <summary>
        /// Index is the count before the increment, so the first stage of a table gets 0 and the
        /// third gets 2, matching the stage indexes that features record.
        /// </summary>
        private void AddStage(uint table, RegistryContext pauseCallback)
        {
            StageInfo stageInfo = new StageInfo();
            stages[table].Add(stageInfo);
            stageInfo.Index = stageCounts[table];
            stageInfo.PauseCallback = pauseCallback;
            stageCounts[table]++;
        }

        private void AddLookups(ControlSet map, uint table, uint featureIndex, uint variationsIndex, int mask, bool autoZwnj,
            bool autoZwj, bool random, bool perSyllable, PageSet featureTag)
        {
            // Lookup indexes at or above the table's lookup count are skipped. Duplicates are not
            // merged here; CleanXmlFile merges them per stage after sorting.
            uint lookupCount = BuilderEditor.RegisterConnection(font, FunctionQueue.nextName[table]);
            ushort[] lookupIndexes = BuilderEditor.DetachActivator(font, FunctionQueue.nextName[table], featureIndex, variationsIndex);
            for (int i = 0; i < lookupIndexes.Length; i++)
            {
                if (lookupIndexes[i] >= lookupCount)
                {
                    continue;
                }

                ControlSet.ProjectList projectList = new ControlSet.ProjectList();
                map.nextReason[table].Add(projectList);
                projectList.nextReason = mask;
                projectList.parentLine = lookupIndexes[i];
                projectList.childLock = autoZwnj;
                projectList.currentUrl = autoZwj;
                projectList.filterSet = random;
                projectList.nextName = perSyllable;
                projectList.optionsCache = featureTag;
            }
        }

        /// <summary>
        /// Returns true as soon as either table has the tag under the chosen script and language;
        /// the found feature index is discarded.
        /// </summary>
        internal bool TestProcess(uint featureTag)
        {
            for (uint table = 0u; table < 2; table++)
            {
                uint featureIndex;
                if (BuilderEditor.OpenCondition(font, FunctionQueue.nextName[table], managerCollection[table],
                    lineID[table], featureTag, out featureIndex))
                {
                    return true;
                }
            }

            return false;
        }

        internal void BatchBuildBitmap(uint tag, ProcessEventArgs optimizeMode = ProcessEventArgs.parentLine,
            uint order = 1u)
        {
            // A zero tag adds nothing.
            if (tag == 0)
            {
                return;
            }

            FeatureInfo featureInfo = new FeatureInfo();
            featureInfos.Add(featureInfo);
            featureInfo.Tag = (PageSet)tag;
            // Sequence is the list count after the add, so requests are numbered from 1 in call
            // order; Compare uses it to keep that order among equal tags.
            featureInfo.Sequence = (uint)featureInfos.Count;
            featureInfo.MaxValue = order;
            featureInfo.Flags = optimizeMode;
            // DefaultValue equals order only when the childLock flag is present; otherwise it is
            // 0.
            featureInfo.DefaultValue =
                (optimizeMode & ProcessEventArgs.childLock) == ProcessEventArgs.childLock ? order : 0u;
            // The feature belongs to the stage whose Index equals these counts, which is the next
            // stage added to each table after this call.
            featureInfo.StageIndexes[0] = stageCounts[0];
            featureInfo.StageIndexes[1] = stageCounts[1];
        }

        internal void SortConfig(uint tag, ProcessEventArgs optimizeMode = ProcessEventArgs.parentLine,
            uint order = 1u)
        {
            // Always adds the childLock flag to the caller's mode.
            BatchBuildBitmap(tag, ProcessEventArgs.childLock | optimizeMode, order);
        }

        internal void SplitCondition(uint tag)
        {
            // Registers the tag with MaxValue 0. CleanXmlFile skips features whose MaxValue is 0,
            // and on a merge a later childLock entry overwrites MaxValue. So calling this after
            // SortConfig for the same tag leaves the merged feature at 0, and it is not emitted.
            BatchBuildBitmap(tag, ProcessEventArgs.childLock, 0u);
        }

        internal void RebuildSymbol(RegistryContext group)
        {
            AddStage(0u, group);
        }

        internal void FreeReference(RegistryContext group)
        {
            AddStage(1u, group);
        }

        internal void CleanXmlFile(ControlSet tableManager, ToolbarLoader options)
        {
            int globalBitShift = 31;
            // Bit 31 is the sign bit of an int, so globalMask is int.MinValue; AddContext starts
            // with only that bit set.
            int globalMask = 1 << globalBitShift;
            tableManager.AddContext = globalMask;
            uint[] requiredFeatureIndexes = new uint[2];
            uint[] requiredFeatureTags = new uint[2];
            uint[] requiredFeatureStages = new uint[2];
            for (uint table = 0u; table < 2; table++)
            {
                tableManager.currentUrl[table] = nextReason[table];
                tableManager.filterSet[table] = optionsCache[table];
                BuilderEditor.AddContext(font, FunctionQueue.nextName[table], managerCollection[table],
                    lineID[table], out requiredFeatureIndexes[table], out requiredFeatureTags[table]);
            }

            if (featureInfos.Count > 0)
            {
                // Any FeatureInfo instance can serve as the comparer because Compare reads only
                // its arguments. List.Sort is not stable, but the Sequence tie-break gives equal
                // tags a fixed order.
                featureInfos.Sort(featureInfos[0]);
                int last = 0;
                int next = 1;
                while (next < featureInfos.Count)
                {
                    if (featureInfos[next].Tag != featureInfos[last].Tag)
                    {
                        // Compacts in place. Each new tag is copied to the slot after the last
                        // kept entry, and each repeat is folded into that kept entry.
                        featureInfos[++last] = featureInfos[next];
                    }
                    else
                    {
                        // A later childLock entry overwrites MaxValue and DefaultValue. A later
                        // entry without childLock clears childLock on the kept entry and takes the
                        // larger MaxValue. For example, childLock with max 1 followed by a plain
                        // entry with max 3 yields a non-childLock feature with max 3 and default
                        // 1.
                        if ((featureInfos[next].Flags & ProcessEventArgs.childLock) != 0)
                        {
                            featureInfos[last].Flags |= ProcessEventArgs.childLock;
                            featureInfos[last].MaxValue = featureInfos[next].MaxValue;
                            featureInfos[last].DefaultValue = featureInfos[next].DefaultValue;
                        }
                        else
                        {
                            if ((featureInfos[last].Flags & ProcessEventArgs.childLock) != 0)
                            {
                                featureInfos[last].Flags ^= ProcessEventArgs.childLock;
                            }

                            featureInfos[last].MaxValue = Math.Max(featureInfos[last].MaxValue, featureInfos[next].MaxValue);
                        }

                        // The currentUrl flag is OR-ed in, and each table keeps the smaller of the
                        // two stage indexes.
                        featureInfos[last].Flags |= featureInfos[next].Flags & ProcessEventArgs.currentUrl;
                        featureInfos[last].StageIndexes[0] = Math.Min(featureInfos[last].StageIndexes[0],
                            featureInfos[next].StageIndexes[0]);
                        featureInfos[last].StageIndexes[1] = Math.Min(featureInfos[last].StageIndexes[1],
                            featureInfos[next].StageIndexes[1]);
                    }

                    next++;
                }

                // Drops the slots past the last kept entry.
                featureInfos.RemoveRange(last + 1, featureInfos.Count - last - 1);
            }

            Dictionary<int, int>[] featureIndexMaps = new Dictionary<int, int>[2]
            {
                new Dictionary<int, int>(),
                new Dictionary<int, int>()
            };
            for (uint table = 0u; table < 2; table++)
            {
                BuilderEditor.OpenDrive(font, FunctionQueue.nextName[table], managerCollection[table],
                    lineID[table], featureIndexMaps[table]);
            }

            // The first free bit comes from PluginFactory.ChangeGroup. Per-feature fields are
            // packed upward from there, and bit 31 stays reserved for the global mask.
            int nextBit = PluginFactory.ChangeGroup(7L, 1) + 1;
            int index = 0;
            while (index < featureInfos.Count)
            {
                FeatureInfo info = featureInfos[index];
                // A childLock feature with MaxValue 1 needs no bits of its own because it shares
                // the global bit; any other feature takes at most 8 bits.
                int bitsNeeded = (info.Flags & ProcessEventArgs.childLock) == 0 ||
                            info.MaxValue != 1
                    ? Math.Min(8, PluginFactory.ConnectView(info.MaxValue, 1))
                    : 0;
                // A feature is dropped when MaxValue is 0 or its bits would not fit below bit 31.
                // For example, nextBit 28 with 3 bits gives 31, which is not below 31, so it is
                // dropped.
                if (info.MaxValue != 0 && nextBit + bitsNeeded < globalBitShift)
                {
                    bool found = false;
                    uint[] featureIndexes = new uint[2];
                    for (int i = 0; i < 2; i++)
                    {
                        // When this tag is a table's required feature, that feature's stage is set
                        // to this feature's stage for the table.
                        if (requiredFeatureTags[i] == (uint)info.Tag)
                        {
                            requiredFeatureStages[i] = info.StageIndexes[i];
                        }

                        if (featureIndexMaps[i].ContainsKey((int)info.Tag))
                        {
                            featureIndexes[i] = (uint)featureIndexMaps[i][(int)info.Tag];
                            found = true;
                        }
                        else
                        {
                            // 65535 marks the feature as absent from this table.
                            featureIndexes[i] = 65535u;
                        }
                    }

                    // Only when the tag is absent from both tables and the lineID flag is set does
                    // DisposeOutline get a second chance to find an index per table.
                    if (!found && (info.Flags & ProcessEventArgs.lineID) != 0)
                    {
                        for (int j = 0; j < 2; j++)
                        {
                            found |= BuilderEditor.DisposeOutline(font, FunctionQueue.nextName[j],
                                (uint)info.Tag, out featureIndexes[j]);
                        }
                    }

                    // The currentUrl flag keeps a feature even when no table has it; optionsCache
                    // below marks that case.
                    if (found || (info.Flags & ProcessEventArgs.currentUrl) != 0)
                    {
                        ControlSet.SymbolSettings symbolSettings = new ControlSet.SymbolSettings();
                        tableManager.nextName.Add(symbolSettings);
                        symbolSettings.parentLine = info.Tag;
                        symbolSettings.childLock[0] = featureIndexes[0];
                        symbolSettings.childLock[1] = featureIndexes[1];
                        symbolSettings.currentUrl[0] = info.StageIndexes[0];
                        symbolSettings.currentUrl[1] = info.StageIndexes[1];
                        symbolSettings.managerCollection =
                            (info.Flags & ProcessEventArgs.filterSet) == 0;
                        symbolSettings.lineID = (info.Flags & ProcessEventArgs.nextName) == 0;
                        symbolSettings.captionLength = (info.Flags & ProcessEventArgs.captionLength) != 0;
                        symbolSettings.reasonPosition =
                            (info.Flags & ProcessEventArgs.reasonPosition) != 0;
                        if ((info.Flags & ProcessEventArgs.childLock) != 0 &&
                            info.MaxValue == 1)
                        {
                            // childLock features with MaxValue 1 all share bit 31 and globalMask,
                            // and they add nothing to AddContext.
                            symbolSettings.filterSet = globalBitShift;
                            symbolSettings.nextName = globalMask;
                        }
                        else
                        {
                            symbolSettings.filterSet = nextBit;
                            // Addition binds tighter than shift, so the mask covers bits nextBit
                            // through nextBit+bitsNeeded-1. For example, nextBit 4 with 2 bits
                            // gives 64-16=48.
                            symbolSettings.nextName = (1 << nextBit + bitsNeeded) - (1 << nextBit);
                            nextBit += bitsNeeded;
                            // The default value is shifted into its bits and masked before being
                            // OR-ed in. In the example above, default 1 adds 16 to AddContext.
                            tableManager.AddContext |=
                                (int)(info.DefaultValue << symbolSettings.filterSet &
                                      symbolSettings.nextName);
                        }

                        // Holds the lowest bit of the feature's range; in the shared case this is
                        // globalMask itself.
                        symbolSettings.nextReason = (1 << symbolSettings.filterSet) & symbolSettings.nextName;
                        symbolSettings.optionsCache = !found;
                    }
                }

                index++;
            }

            // Clearing the list means a second call starts with no features. The two null stages
            // close each table, so features requested after the last explicit stage still get a
            // stage with their index.
            featureInfos.Clear();
            RebuildSymbol(null);
            FreeReference(null);
            for (uint table = 0u; table < 2; table++)
            {
                int stageIndex = 0;
                int lastLookupCount = 0;
                for (int stage = 0; stage < stageCounts[table]; stage++)
                {
                    // A table's required feature is emitted first in its stage and uses globalMask
                    // with every flag false.
                    if (requiredFeatureIndexes[table] != 65535 && requiredFeatureStages[table] == stage)
                    {
                        AddLookups(tableManager, table, requiredFeatureIndexes[table], options.parentLine[table], globalMask, false,
                            false, false, false, default(PageSet));
                    }

                    int l = 0;
                    while (l < tableManager.nextName.Count)
                    {
                        if (tableManager.nextName[l].currentUrl[table] == stage)
                        {
                            // Emits lookups for each feature assigned to this stage in this table,
                            // passing the feature's mask and flags through to AddLookups.
                            AddLookups(tableManager, table, tableManager.nextName[l].childLock[table],
                                options.parentLine[table], tableManager.nextName[l].nextName,
                                tableManager.nextName[l].managerCollection, tableManager.nextName[l].lineID,
                                tableManager.nextName[l].captionLength, tableManager.nextName[l].reasonPosition,
                                tableManager.nextName[l].parentLine);
                        }

                        l++;
                    }

                    // Only the lookups added in this stage are sorted and merged, and only when
                    // there are at least two. Element 0 of the list serves as the comparer object.
                    if (lastLookupCount + 1 < tableManager.nextReason[table].Count)
                    {
                        tableManager.nextReason[table].Sort(lastLookupCount, tableManager.nextReason[table].Count - lastLookupCount,
                            tableManager.nextReason[table][0]);
                        int m = lastLookupCount;
                        int n = m + 1;
                        while (n < tableManager.nextReason[table].Count)
                        {
                            // Entries with the same parentLine are merged. Their masks are OR-ed,
                            // while childLock and currentUrl are AND-ed, so the merged entry keeps
                            // a flag only if every duplicate had it.
                            if (tableManager.nextReason[table][n].parentLine !=
                                tableManager.nextReason[table][m].parentLine)
                            {
                                tableManager.nextReason[table][++m] = tableManager.nextReason[table][n];
                            }
                            else
                            {
                                tableManager.nextReason[table][m].nextReason |=
                                    tableManager.nextReason[table][n].nextReason;
                                tableManager.nextReason[table][m].childLock &= tableManager.nextReason[table][n]
                                    .childLock;
                                tableManager.nextReason[table][m].currentUrl &= tableManager.nextReason[table][n].currentUrl;
                            }

                            n++;
                        }

                        tableManager.nextReason[table].RemoveRange(m + 1,
                            tableManager.nextReason[table].Count - m - 1);
                    }

                    // Stages were added in increasing Index order, so at most one stage record
                    // matches each stage number. Its parentLine is the lookup count at the end of
                    // that stage, and childLock is the stage's callback, which may be null.
                    lastLookupCount = tableManager.nextReason[table].Count;
                    if (stageIndex < stages[table].Count && stages[table][stageIndex].Index == stage)
                    {
                        ControlSet.IconAttribute iconAttribute = new ControlSet.IconAttribute();
                        tableManager.IncreaseStub[table].Add(iconAttribute);
                        iconAttribute.parentLine = (uint)lastLookupCount;
                        iconAttribute.childLock = stages[table][stageIndex].PauseCallback;
                        stageIndex++;
                    }
                }
            }
        }

        /// <summary>
        /// Orders features by tag as an int, then by request order. It returns 0 only for the same
        /// tag and the same Sequence.
        /// </summary>
        private class FeatureInfo : IComparer<FeatureInfo>
        {
            internal PageSet Tag;

            internal uint Sequence;

            internal uint MaxValue;

            internal ProcessEventArgs Flags;

            internal uint DefaultValue;

            /// <summary>
            /// One stage index per table, taken from stageCounts when the feature was requested and
            /// lowered on merge.
            /// </summary>
            internal uint[] StageIndexes = new uint[2];

            public FeatureInfo()
            {
            }

            public int Compare(FeatureInfo x, FeatureInfo y)
            {
                if (x.Tag == y.Tag)
                {
                    if (x.Sequence < y.Sequence)
                    {
                        return -1;
                    }

                    return x.Sequence > y.Sequence ? 1 : 0;
                }

                if ((int)x.Tag < (int)y.Tag)
                {
                    return -1;
                }

                return 1;
            }
        }

        /// <summary>
        /// Marks one stage boundary: its Index is the stage number within its table, and
        /// PauseCallback is the object attached to the stage, which may be null.
        /// </summary>
        private class StageInfo
        {
            internal uint Index;

            internal RegistryContext PauseCallback;

            public StageInfo()
            {
            }
        }
    }
}
