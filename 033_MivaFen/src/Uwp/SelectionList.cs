/*
 * Collects feature requests and stage callbacks for two tables and compiles them into an
 * EditorCollection. The constructor resolves script and language indices per table from the font,
 * and every later SymbolList query is keyed by them. Each feature request records its stage as the
 * number of stages added so far. ShowPlugin merges the requests per tag and gives each surviving
 * feature a bit range in a 32-bit mask. For every stage it then adds the lookups of the features
 * due at that stage, sorted and merged by lookup index, followed by a boundary that carries the
 * stage callback. Requests and stages must all be added before ShowPlugin runs.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Text;
using MivaFen.Internal;

namespace MivaFen.Uwp
{
    internal class SelectionList
    {
        private OtfFont font;

        private TreeNodeInfo properties;

        /// <summary>
        /// Number of stages added so far per table; each feature request takes a snapshot of both
        /// counters.
        /// </summary>
        private uint[] currentStage = new uint[2];

        private List<FeatureRequest> featureRequests = new List<FeatureRequest>();

        private List<StageRequest>[] stageRequests = new List<StageRequest>[2]
        {
            new List<StageRequest>(),
            new List<StageRequest>()
        };

        /// <summary>
        /// Per-table results of the constructor's script and language searches; ShowPlugin copies
        /// pathInstance and firstOptions into the map.
        /// </summary>
        internal uint[] pathInstance;

        internal bool[] firstOptions;

        internal uint[] userDataAvailable;

        internal uint[] childContainer;

        private bool optionEnabled;

        internal SelectionList(OtfFont font, TreeNodeInfo properties)
        {
            this.font = font;
            this.properties = properties;
            // Each array holds up to three tags. The counts start at that capacity and are passed
            // by ref, so ComponentHelper.ClearStub can change them to the number it filled.
            uint scriptCount = 3u;
            uint languageCount = 3u;
            uint[] scriptTags = new uint[3];
            uint[] languageTags = new uint[3];
            ComponentHelper.ClearStub(properties.RebuildActivity, properties.reasonHeader, scriptTags, ref scriptCount, languageTags, ref languageCount);
            pathInstance = new uint[2];
            firstOptions = new bool[2];
            userDataAvailable = new uint[2];
            childContainer = new uint[2];
            for (uint tableIndex = 0u; tableIndex < 2; tableIndex++)
            {
                uint tableTag = ComponentHelper.currentData[(int)tableIndex];
                // The script search returns a flag and outputs pathInstance plus the index the
                // language search then starts from; the language search's result lands in
                // childContainer.
                firstOptions[tableIndex] = SymbolList.HideRegistry(font, tableTag, scriptTags, scriptCount, out userDataAvailable[tableIndex], out pathInstance[tableIndex]);
                bool languageFound = SymbolList.RebuildActivity(font, tableTag, userDataAvailable[tableIndex], languageTags, languageCount, out childContainer[tableIndex]);
            }
        }

        internal bool ClearStub
        {
            get
            {
                return optionEnabled;
            }
            set
            {
                optionEnabled = value;
            }
        }

        /// <summary>
        /// The stage's index is the counter value before the increment, so a callback added after n
        /// earlier stages runs after stage n's lookups.
        /// </summary>
        private void AddStage(uint tableIndex, FormDictionary callback)
        {
            StageRequest stageRequest = new StageRequest();
            stageRequests[tableIndex].Add(stageRequest);
            stageRequest.index = currentStage[tableIndex];
            stageRequest.callback = callback;
            currentStage[tableIndex]++;
        }

        /// <summary>
        /// Adds one DiskFactory per lookup index of the feature and drops indices that are not
        /// below the font's lookup count; ShowPlugin merges duplicates afterwards.
        /// </summary>
        private void AddLookups(EditorCollection map, uint tableIndex, uint featureIndex, uint variationsIndex, int mask, bool autoZwnj, bool autoZwj, bool random, bool perSyllable, DomainConverter tag)
        {
            uint lookupCount = SymbolList.Allocate(font, ComponentHelper.currentData[(int)tableIndex]);
            ushort[] lookupIndices = SymbolList.RemoveProject(font, ComponentHelper.currentData[(int)tableIndex], featureIndex, variationsIndex);
            for (int i = 0; i < lookupIndices.Length; i++)
            {
                if (lookupIndices[i] < lookupCount)
                {
                    EditorCollection.DiskFactory lookup = new EditorCollection.DiskFactory();
                    map.pathInstance[tableIndex].Add(lookup);
                    lookup.pathInstance = mask;
                    lookup.versionID = lookupIndices[i];
                    lookup.lastData = autoZwnj;
                    lookup.colorInitialized = autoZwj;
                    lookup.reasonHeader = random;
                    lookup.currentData = perSyllable;
                    lookup.firstOptions = tag;
                }
            }
        }

        /// <summary>
        /// True as soon as either table has featureTag under its chosen script and language.
        /// </summary>
        internal bool BatchBuildDrive(uint featureTag)
        {
            for (uint tableIndex = 0u; tableIndex < 2; tableIndex++)
            {
                if (SymbolList.RegisterView(font, ComponentHelper.currentData[(int)tableIndex], userDataAvailable[tableIndex], childContainer[tableIndex], featureTag, out var _))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A zero tag is ignored. sequence is the 1-based position in call order, used to break
        /// ties between equal tags so that later requests merge into earlier ones. The default
        /// equals value only when lastData is among the flags. The stage snapshot ties the feature
        /// to the stages added before this call.
        /// </summary>
        internal void UnregisterStub(uint featureTag, MenuDictionary flags = MenuDictionary.versionID, uint value = 1u)
        {
            if (featureTag != 0)
            {
                FeatureRequest request = new FeatureRequest();
                featureRequests.Add(request);
                request.tag = (DomainConverter)(int)featureTag;
                request.sequence = (uint)featureRequests.Count;
                request.maxValue = value;
                request.flags = flags;
                request.defaultValue = (((flags & MenuDictionary.lastData) != MenuDictionary.lastData) ? 0u : value);
                request.stage[0] = currentStage[0];
                request.stage[1] = currentStage[1];
            }
        }

        /// <summary>
        /// Same as UnregisterStub with lastData added, so value also becomes the default.
        /// </summary>
        internal void ReduceComponent(uint featureTag, MenuDictionary flags = MenuDictionary.versionID, uint value = 1u)
        {
            UnregisterStub(featureTag, MenuDictionary.lastData | flags, value);
        }

        /// <summary>
        /// Adds a lastData request with value 0. During merging it overrides earlier requests for
        /// the tag, and its maximum of 0 then drops the feature from the map.
        /// </summary>
        internal void SortImage(uint featureTag)
        {
            UnregisterStub(featureTag, MenuDictionary.lastData, 0u);
        }

        /// <summary>
        /// Adds a stage boundary with this callback to table 0.
        /// </summary>
        internal void UncheckAssembly(FormDictionary callback)
        {
            AddStage(0u, callback);
        }

        /// <summary>
        /// Adds a stage boundary with this callback to table 1.
        /// </summary>
        internal void RebuildAssembly(FormDictionary callback)
        {
            AddStage(1u, callback);
        }

        /// <summary>
        /// Compiles the collected requests into map. It copies the per-table data, merges the
        /// requests per tag, allocates mask bits, builds the feature entries, and then fills each
        /// table's lookups and stage boundaries.
        /// </summary>
        internal void ShowPlugin(EditorCollection map, ComponentSite key)
        {
            // Bit 31 is the global bit, shared by the required feature and by on/off lastData
            // features with a maximum of 1; the map's default mask starts with it set.
            int globalBitShift = 31;
            int globalBitMask = 1 << globalBitShift;
            map.ClearStub = globalBitMask;
            uint[] requiredFeatureIndex = new uint[2];
            uint[] requiredFeatureTag = new uint[2];
            uint[] requiredFeatureStage = new uint[2];
            for (uint tableIndex = 0u; tableIndex < 2; tableIndex++)
            {
                map.colorInitialized[(int)tableIndex] = pathInstance[tableIndex];
                map.reasonHeader[(int)tableIndex] = firstOptions[tableIndex];
                // Gets the required feature's index and tag per table; requiredFeatureStage stays
                // 0 unless a request names the same tag.
                SymbolList.SelectBitmap(font, ComponentHelper.currentData[(int)tableIndex], userDataAvailable[tableIndex], childContainer[tableIndex], out requiredFeatureIndex[tableIndex], out requiredFeatureTag[tableIndex]);
            }
            if (featureRequests.Count > 0)
            {
                // Sorting by tag and then sequence puts all requests for a tag together in call
                // order. Any request can serve as the comparer because Compare ignores the
                // instance.
                featureRequests.Sort(featureRequests[0]);
                int last = 0;
                for (int i = 1; i < featureRequests.Count; i++)
                {
                    if (featureRequests[i].tag != featureRequests[last].tag)
                    {
                        featureRequests[++last] = featureRequests[i];
                        continue;
                    }
                    // A later lastData request overrides the kept request's maximum and default. A
                    // later request without lastData clears the flag and keeps the larger maximum.
                    // For requests (1, lastData) then (3, no flags) on one tag, the result has no
                    // lastData, maximum 3 and default 1.
                    if ((featureRequests[i].flags & MenuDictionary.lastData) != 0)
                    {
                        featureRequests[last].flags |= MenuDictionary.lastData;
                        featureRequests[last].maxValue = featureRequests[i].maxValue;
                        featureRequests[last].defaultValue = featureRequests[i].defaultValue;
                    }
                    else
                    {
                        if ((featureRequests[last].flags & MenuDictionary.lastData) != 0)
                        {
                            featureRequests[last].flags ^= MenuDictionary.lastData;
                        }
                        featureRequests[last].maxValue = Math.Max(featureRequests[last].maxValue, featureRequests[i].maxValue);
                    }
                    // colorInitialized stays set once any duplicate has it, and each table's stage
                    // becomes the earliest one requested.
                    featureRequests[last].flags |= featureRequests[i].flags & MenuDictionary.colorInitialized;
                    featureRequests[last].stage[0] = Math.Min(featureRequests[last].stage[0], featureRequests[i].stage[0]);
                    featureRequests[last].stage[1] = Math.Min(featureRequests[last].stage[1], featureRequests[i].stage[1]);
                }
                // Drops the merged-away tail, leaving one request per tag in ascending tag order.
                featureRequests.RemoveRange(last + 1, featureRequests.Count - last - 1);
            }
            Dictionary<int, int>[] featureIndices = new Dictionary<int, int>[2]
            {
                new Dictionary<int, int>(),
                new Dictionary<int, int>()
            };
            for (uint tableIndex = 0u; tableIndex < 2; tableIndex++)
            {
                SymbolList.SelectLine(font, ComponentHelper.currentData[(int)tableIndex], userDataAvailable[tableIndex], childContainer[tableIndex], featureIndices[tableIndex]);
            }
            // First free bit for feature ranges, one above the value ConnectDatabase returns.
            int nextBit = ReferenceSerializer.ConnectDatabase(7L, 1) + 1;
            for (int j = 0; j < featureRequests.Count; j++)
            {
                FeatureRequest request = featureRequests[j];
                // On/off lastData features with a maximum of 1 use the global bit and need no bits
                // of their own. Every other feature takes the number of bits UnregisterClient
                // returns for its maximum, capped at 8.
                int bitsNeeded = (((request.flags & MenuDictionary.lastData) != 0 && request.maxValue == 1) ? 0 : Math.Min(8, ReferenceSerializer.UnregisterClient(request.maxValue, 1)));
                // A feature gets no entry when its maximum is 0 or when its range would reach bit
                // 31.
                if (request.maxValue == 0 || nextBit + bitsNeeded >= globalBitShift)
                {
                    continue;
                }
                bool found = false;
                uint[] featureIndex = new uint[2];
                for (int k = 0; k < 2; k++)
                {
                    // A request for the required feature's tag moves the required feature to that
                    // request's stage.
                    if (requiredFeatureTag[k] == (uint)(int)request.tag)
                    {
                        requiredFeatureStage[k] = request.stage[k];
                    }
                    if (featureIndices[k].ContainsKey((int)request.tag))
                    {
                        featureIndex[k] = (uint)featureIndices[k][(int)request.tag];
                        found = true;
                    }
                    else
                    {
                        // A table without the feature gets index ushort.MaxValue.
                        featureIndex[k] = ushort.MaxValue;
                    }
                }
                // With childContainer set, a feature missing from both lists is looked up again
                // through ExtractResource.
                if (!found && (request.flags & MenuDictionary.childContainer) != 0)
                {
                    for (int l = 0; l < 2; l++)
                    {
                        found |= SymbolList.ExtractResource(font, ComponentHelper.currentData[l], (uint)(int)request.tag, out featureIndex[l]);
                    }
                }
                // A feature that is still missing is kept only when colorInitialized is set.
                if (!found && (request.flags & MenuDictionary.colorInitialized) == 0)
                {
                    continue;
                }
                EditorCollection.RegistrySerializer mapEntry = new EditorCollection.RegistrySerializer();
                // Entries are appended in ascending tag order, which keeps map.currentData sorted
                // for the map's binary searches.
                map.currentData.Add(mapEntry);
                mapEntry.versionID = request.tag;
                mapEntry.lastData[0] = featureIndex[0];
                mapEntry.lastData[1] = featureIndex[1];
                mapEntry.colorInitialized[0] = request.stage[0];
                mapEntry.colorInitialized[1] = request.stage[1];
                // userDataAvailable and childContainer are set when their flags are absent;
                // variable and addressInitialized copy their flags directly.
                mapEntry.userDataAvailable = (request.flags & MenuDictionary.reasonHeader) == 0;
                mapEntry.childContainer = (request.flags & MenuDictionary.currentData) == 0;
                mapEntry.variable = (request.flags & MenuDictionary.variable) != 0;
                mapEntry.addressInitialized = (request.flags & MenuDictionary.addressInitialized) != 0;
                if ((request.flags & MenuDictionary.lastData) != 0 && request.maxValue == 1)
                {
                    mapEntry.reasonHeader = globalBitShift;
                    mapEntry.currentData = globalBitMask;
                }
                else
                {
                    // The feature gets bits nextBit through nextBit+bitsNeeded-1. With nextBit 4
                    // and 2 bits, the mask is 64-16 = 0x30 and nextBit becomes 6; a default of 3
                    // then adds (3<<4)&0x30 = 0x30 to the global mask.
                    mapEntry.reasonHeader = nextBit;
                    mapEntry.currentData = (1 << nextBit + bitsNeeded) - (1 << nextBit);
                    nextBit += bitsNeeded;
                    map.ClearStub |= (int)(request.defaultValue << mapEntry.reasonHeader) & mapEntry.currentData;
                }
                // The value 1 at the range's lowest bit; for the global bit this is 1<<31.
                mapEntry.pathInstance = (1 << mapEntry.reasonHeader) & mapEntry.currentData;
                mapEntry.firstOptions = !found;
            }
            featureRequests.Clear();
            // Closing stages without a callback, so lookups added after the last explicit stage
            // still get a boundary.
            UncheckAssembly(null);
            RebuildAssembly(null);
            for (uint tableIndex = 0u; tableIndex < 2; tableIndex++)
            {
                int stageIndex = 0;
                int lookupStart = 0;
                for (int stage = 0; stage < (long)currentStage[tableIndex]; stage++)
                {
                    // The required feature's lookups use the global mask, all flags false and a
                    // default tag.
                    if (requiredFeatureIndex[tableIndex] != ushort.MaxValue && (long)(ulong)requiredFeatureStage[tableIndex] == stage)
                    {
                        AddLookups(map, tableIndex, requiredFeatureIndex[tableIndex], key.versionID[(int)tableIndex], globalBitMask, autoZwnj: false, autoZwj: false, random: false, perSyllable: false, default(DomainConverter));
                    }
                    // Each entry's lookups join the stage recorded for this table.
                    for (int entryIndex = 0; entryIndex < map.currentData.Count; entryIndex++)
                    {
                        if ((long)(ulong)map.currentData[entryIndex].colorInitialized[tableIndex] == stage)
                        {
                            AddLookups(map, tableIndex, map.currentData[entryIndex].lastData[tableIndex], key.versionID[(int)tableIndex], map.currentData[entryIndex].currentData, map.currentData[entryIndex].userDataAvailable, map.currentData[entryIndex].childContainer, map.currentData[entryIndex].variable, map.currentData[entryIndex].addressInitialized, map.currentData[entryIndex].versionID);
                        }
                    }
                    // Lookups added during this stage, from lookupStart onward, are sorted by
                    // index and duplicates are merged. Masks are ORed, and the autoZwnj and
                    // autoZwj flags are ANDed, so each merged flag holds only if every duplicate
                    // had it; random, perSyllable and tag come from the surviving entry. Any entry
                    // serves as the comparer.
                    if (lookupStart + 1 < map.pathInstance[tableIndex].Count)
                    {
                        map.pathInstance[tableIndex].Sort(lookupStart, map.pathInstance[tableIndex].Count - lookupStart, map.pathInstance[tableIndex][0]);
                        int unique = lookupStart;
                        for (int next = unique + 1; next < map.pathInstance[tableIndex].Count; next++)
                        {
                            if (map.pathInstance[tableIndex][next].versionID != map.pathInstance[tableIndex][unique].versionID)
                            {
                                map.pathInstance[tableIndex][++unique] = map.pathInstance[tableIndex][next];
                                continue;
                            }
                            map.pathInstance[tableIndex][unique].pathInstance |= map.pathInstance[tableIndex][next].pathInstance;
                            map.pathInstance[tableIndex][unique].lastData &= map.pathInstance[tableIndex][next].lastData;
                            map.pathInstance[tableIndex][unique].colorInitialized &= map.pathInstance[tableIndex][next].colorInitialized;
                        }
                        map.pathInstance[tableIndex].RemoveRange(unique + 1, map.pathInstance[tableIndex].Count - unique - 1);
                    }
                    // Everything before lookupStart belongs to finished stages.
                    lookupStart = map.pathInstance[tableIndex].Count;
                    // Stage requests are matched in order by index. A stage with no request adds
                    // no boundary, so its lookups fall into the next boundary's stage.
                    if (stageIndex < stageRequests[tableIndex].Count && (long)(ulong)stageRequests[tableIndex][stageIndex].index == stage)
                    {
                        EditorCollection.AspectStream stageEntry = new EditorCollection.AspectStream();
                        map.RemoveProject[tableIndex].Add(stageEntry);
                        stageEntry.versionID = (uint)lookupStart;
                        stageEntry.lastData = stageRequests[tableIndex][stageIndex].callback;
                        stageIndex++;
                    }
                }
            }
        }

        /// <summary>
        /// Requests are ordered by tag as a signed int, then by sequence.
        /// </summary>
        private class FeatureRequest : IComparer<FeatureRequest>
        {
            internal DomainConverter tag;

            internal uint sequence;

            internal uint maxValue;

            internal MenuDictionary flags;

            internal uint defaultValue;

            internal uint[] stage = new uint[2];

            public int Compare(FeatureRequest x, FeatureRequest y)
            {
                if (x.tag == y.tag)
                {
                    if (x.sequence < y.sequence)
                    {
                        return -1;
                    }
                    if (x.sequence <= y.sequence)
                    {
                        return 0;
                    }
                    return 1;
                }
                if ((int)x.tag < (int)y.tag)
                {
                    return -1;
                }
                return 1;
            }
        }

        private class StageRequest
        {
            /// <summary>
            /// Stage number after whose lookups the callback runs.
            /// </summary>
            internal uint index;

            internal FormDictionary callback;
        }
    }
}
