/*
 * Builds the feature and lookup plan that DockingPaneContext holds for two tables, and adds a
 * dotted-circle pass and a small item cursor. OptionsProvider queues feature requests and stage
 * pauses, and each request remembers how many stages existed when it was made. FormatMemory then
 * merges duplicate requests, gives each surviving feature a bit range in a 31-bit mask, and fills
 * the map's feature list, per-stage lookup lists and stage end markers. ConfigResolver supplies
 * the per-table variations index that FormatMemory uses when expanding features into lookups.
 * ServerList walks a DialogList and hands a U+25CC glyph record to it at each broken syllable, and
 * MenuItemScope keeps a position into a ViewLayout array.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Otf = MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Requests must be made before FormatMemory, which compiles them into a DockingPaneContext and
    /// then clears them.
    /// </summary>
    class OptionsProvider
    {
        Otf.OtfFont font;
        ClientProvider properties;
        /// <summary>
        /// Number of stages marked so far per table; each request takes a snapshot of it to know
        /// the stage in which its lookups run.
        /// </summary>
        uint[] currentStage = new uint[2];

        List<FeatureInfo> featureInfos = new List<FeatureInfo>();
        List<StageInfo>[] stages = new List<StageInfo>[] { new List<StageInfo>(), new List<StageInfo>() };

        internal uint[] wrapperAvailable = new uint[2];
        internal bool[] childGenerator = new bool[2];
        internal uint[] filterCollection = new uint[2];
        internal uint[] optionsList = new uint[2];

        bool flag = false;

        internal OptionsProvider(Otf.OtfFont font, ClientProvider properties)
        {
            this.font = font;
            this.properties = properties;

            // Both lists hold at most three entries; the lengths go in as capacity and are passed
            // by ref to TreeNodeSite.CopyAction.
            uint lookupList0Length = 3, lookupList1Length = 3;
            var lookupList0 = new uint[3];
            var lookupList1 = new uint[3];
            TreeNodeSite.CopyAction(properties.ExitAssembly, properties.handler, lookupList0, ref lookupList0Length, lookupList1, ref lookupList1Length);

            // Per table, the result and outputs of GenerateServer and the output of ExitAssembly
            // are stored and reused for every feature query against that table.
            for (uint lh = 0; lh < 2; lh++)
            {
                var tableTag = TreeNodeSite.nodeMap[(int)lh];
                childGenerator[lh] = ImageAttribute.GenerateServer(font, tableTag, lookupList0, lookupList0Length, out filterCollection[(int)lh], out wrapperAvailable[(int)lh]);
                ImageAttribute.ExitAssembly(font, tableTag, filterCollection[(int)lh], lookupList1, lookupList1Length, out optionsList[(int)lh]);
            }
        }

        internal bool CopyAction { get => flag; set => flag = value; }

        void ProcessCondition(uint tableIndex, ActivatorManager pauseFunc)
        {
            var stage = new StageInfo();
            stages[(int)tableIndex].Add(stage);
            // The stage index is the count before the increment, so a table's markers are numbered
            // 0, 1, 2 in the order they were added.
            stage.index = currentStage[(int)tableIndex];
            stage.pauseFunc = pauseFunc;
            currentStage[(int)tableIndex]++;
        }

        void FormatBitmap(DockingPaneContext map, uint tableIndex, uint featureIndex, uint variationsIndex, int mask, bool autoZwnj, bool autoZwj, bool random, bool perSyllable, BookmarkInvoker featureTag)
        {
            uint lookupCount = (uint)ImageAttribute.PrintActivity(this.font, TreeNodeSite.nodeMap[(int)tableIndex]);
            var lookupIndexes = ImageAttribute.ViewSelection(this.font, TreeNodeSite.nodeMap[(int)tableIndex], featureIndex, variationsIndex);
            for (int lh = 0; lh < (lookupIndexes.Length); lh++)
            {
                var li = (uint)(lookupIndexes[lh]);
                // Lookup indexes at or beyond the table's lookup count are skipped.
                if (li >= lookupCount)
                    continue;
                // One entry per lookup, carrying the feature's mask, flags and tag; duplicates
                // within a stage are merged later in FormatMemory.
                var feature = new DockingPaneContext.TeltanexCollection();
                map.wrapperAvailable[tableIndex].Add(feature);
                feature.wrapperAvailable = mask;
                feature.keywordsToken = lookupIndexes[lh];
                feature.idInitialized = autoZwnj;
                feature.pathAvailable = autoZwj;
                feature.handler = random;
                feature.nodeMap = perSyllable;
                feature.childGenerator = featureTag;
            }

        }

        internal bool EditOptions(uint featureTag)
        {
            for (uint lh = 0; lh < 2; lh++)
            {
                uint featureIndex;
                // Returns true as soon as either table has the tag; the found index is discarded.
                if (ImageAttribute.PublishFile(this.font, TreeNodeSite.nodeMap[(int)lh], filterCollection[(int)lh], optionsList[(int)lh], featureTag, out featureIndex))
                {
                    return true;
                }
            }
            return false;
        }
        internal void DeleteGroup(uint tag, ProcessContext flags=ProcessContext.keywordsToken, uint value=1)
        {
            // Tag 0 is ignored.
            if (tag == 0) return;
            var info = new FeatureInfo();
            featureInfos.Add(info);
            info.tag = (BookmarkInvoker)tag;
            // seq is the 1-based insertion position, used to order requests that share a tag.
            info.seq = (uint)featureInfos.Count;
            info.maxValue = value;
            info.flags = flags;
            // Only global requests keep value as their default; all others default to 0.
            info.defaultValue = (flags & ProcessContext.idInitialized) == ProcessContext.idInitialized ? value : (uint)0;
            // The feature's lookups run in the stage that was open when it was requested.
            info.stage[0] = this.currentStage[0];
            info.stage[1] = this.currentStage[1];
        }
        internal void RegisterOutline(uint tag, ProcessContext flags=ProcessContext.keywordsToken, uint value=1)
        {
            DeleteGroup(tag, ProcessContext.idInitialized | flags, value);
        }
        /// <summary>
        /// A global request with value 0: after merging, it overrides an earlier DeleteGroup for
        /// the same tag, and maxValue 0 then makes FormatMemory skip the feature.
        /// </summary>
        internal void IncreaseXmlFile(uint tag) { DeleteGroup(tag, ProcessContext.idInitialized, 0); }
        internal void InsertActivity(ActivatorManager pauseFunc) { ProcessCondition(0, pauseFunc); }
        internal void CopyDevice(ActivatorManager pauseFunc) { ProcessCondition(1, pauseFunc); }

        internal void FormatMemory(DockingPaneContext map, ConfigResolver key)
        {
            int feature_count = 31;
            // 1 << 31 in int is int.MinValue, the sign bit; it marks global features with value 1.
            int feature_mask_limit = 1 << feature_count;
            map.CopyAction = feature_mask_limit;
            var required_feature_index = new uint[2];
            var required_feature_tag = new uint[2];
            var required_feature_stage = new uint[2];

            for (uint lh = 0; lh < 2; lh++)
            {
                map.pathAvailable[lh] = wrapperAvailable[lh];
                map.handler[lh] = childGenerator[lh];
                ImageAttribute.ProcessCondition(this.font, TreeNodeSite.nodeMap[(int)lh], filterCollection[(int)lh], optionsList[(int)lh], out required_feature_index[lh], out required_feature_tag[lh]);
            }

            /* --- merge sorted */
            if (featureInfos.Count > 0)
            {
                /* remove duplicated features, sorted by tag and then by sequence */
                featureInfos.Sort(featureInfos[0]);
                // After sorting by tag and then seq, with featureInfos[0] used only as the
                // comparer, an in-place dedupe runs: i is the last kept entry, j scans ahead, and
                // a later request for the same tag is folded into entry i.
                int i = 0, j = 1;
                for (; j < featureInfos.Count; j++)
                {
                    if (featureInfos[j].tag != featureInfos[i].tag)
                        featureInfos[++i] = featureInfos[j];
                    else
                    {

                        // A later global request wins outright, and its maxValue and default
                        // replace the earlier ones.
                        if ((featureInfos[j].flags & ProcessContext.idInitialized) != 0)
                        {
                            featureInfos[i].flags |= ProcessContext.idInitialized;
                            featureInfos[i].maxValue = featureInfos[j].maxValue;
                            featureInfos[i].defaultValue = featureInfos[j].defaultValue;
                        }
                        else
                        {
                            // A later non-global request drops the global flag and keeps the
                            // larger maxValue, while the earlier default stays; for example,
                            // maxValue 1 followed by 3 gives 3.
                            if ((featureInfos[i].flags & ProcessContext.idInitialized) != 0)
                                featureInfos[i].flags ^= ProcessContext.idInitialized;
                            featureInfos[i].maxValue = Math.Max(featureInfos[i].maxValue, featureInfos[j].maxValue);
                        }

                        // The pathAvailable flag is kept if any request had it, and the earliest
                        // stage per table wins.
                        featureInfos[i].flags |= featureInfos[j].flags & (ProcessContext.pathAvailable);
                        featureInfos[i].stage[0] = Math.Min(featureInfos[i].stage[0], featureInfos[j].stage[0]);
                        featureInfos[i].stage[1] = Math.Min(featureInfos[i].stage[1], featureInfos[j].stage[1]);
                    }
                }
                // Drops the tail left behind by the compaction.
                featureInfos.RemoveRange(i + 1, (featureInfos.Count - i - 1));
            }

            /* --- collect feature indexes */
            var lookup_indexes = new Dictionary<int, int>[] { new Dictionary<int, int>(), new Dictionary<int, int>() };
            for (uint lh = 0; lh < 2; lh++)
            {
                // Fills tag-to-feature-index maps per table, used below before the ShowCommand
                // fallback.
                ImageAttribute.FormatBitmap(this.font, TreeNodeSite.nodeMap[(int)lh], filterCollection[(int)lh], optionsList[(int)lh], lookup_indexes[lh]);
            }

            /* --- construct the masks */

            int bit_index = File.ConnectPlugin(7L, 1) + 1;

            // featureInfos is in tag order here, so map.nodeMap is filled in tag order, which
            // DockingPaneContext's binary search needs.
            for (int k = 0; k < featureInfos.Count; k++)
            {
                FeatureInfo fl = featureInfos[k];

                /* --- compute the bit count required for this tag */
                int bit_count;
                // A global feature with maxValue 1 takes no range bits; it uses bit 31 instead.
                if ((fl.flags & ProcessContext.idInitialized) != 0 && fl.maxValue == 1) bit_count = 0;
                /* global mask */
                else
                {
                    // The range width is capped at 8 bits.
                    bit_count = Math.Min(8, File.Disable(fl.maxValue, 1));
                }
                /* ---- */

                /* --- check whether we have enough space */
                if (fl.maxValue == 0 || bit_index + bit_count >= feature_count)
                {
                    // Features with maxValue 0, or with bit_index + bit_count >= 31, are dropped
                    // without using bits, so a later, narrower feature may still fit.
                    continue;
                }

                bool found = false;
                uint[] lookup_index = new uint[2];


                for (int li = 0; li < 2; li++)
                {
                    // Records the stage of the table's required feature when its tag is among the
                    // requests; otherwise that stage stays 0.
                    if (required_feature_tag[li] == (uint)fl.tag) { required_feature_stage[li] = fl.stage[li]; }

                    // A table without the tag gets 0xFFFF as its feature index.
                    if (lookup_indexes[li].ContainsKey((int)fl.tag))
                    {
                        lookup_index[li] = (uint)lookup_indexes[li][(int)fl.tag];
                        found = true;
                    }
                    else
                        lookup_index[li] = 0xFFFF;
                }

                // When neither table listed the tag and the optionsList flag is set, ShowCommand
                // is tried per table as a fallback.
                if (!found && (fl.flags & ProcessContext.optionsList) != 0)
                {
                    for (int lh = 0; lh < 2; lh++)
                        found |= ImageAttribute.ShowCommand(this.font, TreeNodeSite.nodeMap[lh], (uint)fl.tag, out lookup_index[lh]);
                }

                // A feature is kept when it is found in either table or when pathAvailable is set;
                // childGenerator later records that it was not found.
                if (found || (fl.flags & ProcessContext.pathAvailable) != 0)
                {
                    var feature = new DockingPaneContext.ConditionSet();
                    map.nodeMap.Add(feature);
                    feature.keywordsToken = fl.tag;
                    feature.idInitialized[0] = lookup_index[0];
                    feature.idInitialized[1] = lookup_index[1];
                    feature.pathAvailable[0] = fl.stage[0];
                    feature.pathAvailable[1] = fl.stage[1];
                    // The handler and nodeMap flags are stored inverted and the other two as they
                    // are; all four flow into each lookup entry below.
                    feature.filterCollection = (fl.flags & ProcessContext.handler) == 0;
                    feature.optionsList = (fl.flags & ProcessContext.nodeMap) == 0;
                    feature.rootCategory = (fl.flags & ProcessContext.rootCategory) != 0;
                    feature.messageEnabled = (fl.flags & ProcessContext.messageEnabled) != 0;
                    /* store mask and shift */
                    if ((fl.flags & ProcessContext.idInitialized) != 0 && fl.maxValue == 1)
                    {
                        // Shift 31 with the sign-bit mask, so the one-bit value mask below is
                        // int.MinValue.
                        feature.handler = feature_count;
                        feature.nodeMap = feature_mask_limit;
                    }
                    else
                    {
                        feature.handler = bit_index;
                        // The mask covers bits bit_index up to bit_index + bit_count - 1; for
                        // example, bit_index 4 and bit_count 2 give 64 - 16 = 48, which is bits 4
                        // and 5.
                        feature.nodeMap = (1 << (bit_index + bit_count)) - (1 << bit_index);
                        bit_index += bit_count;
                        // The default value, shifted into the range and clipped by the mask, is
                        // set in the global mask; unchecked allows values that reach the sign bit.
                        map.CopyAction |= unchecked((int)(fl.defaultValue << feature.handler) & feature.nodeMap);
                    }
                    // Value 1 in this feature's range is the lowest bit of its mask.
                    feature.wrapperAvailable = (1 << feature.handler) & feature.nodeMap;
                    feature.childGenerator = !found;
                }
            }

            featureInfos.Clear();
            // Closes each table with a final stage that has no callback, so the last lookups also
            // end up inside a stage marker.
            InsertActivity(null);
            CopyDevice(null);




            /* --- add lookup indexes */
            for (uint lh = 0; lh < 2; lh++)
            {
                int lookup_list_index = 0, last_lookup_index = 0;

                // currentStage now equals the marker count per table, and marker k has index k.
                for (int li = 0; li < (currentStage[lh]); li++)
                {
                    // The table's required feature, if any (0xFFFF means none), adds its lookups
                    // in its recorded stage with the sign-bit mask, no flags and tag 0.
                    if (required_feature_index[lh] != 0xFFFF && required_feature_stage[lh] == (uint)li)
                        FormatBitmap(map, lh, required_feature_index[lh], key.keywordsToken[lh], feature_mask_limit, false, false, false, false, (BookmarkInvoker)0);

                    for (int ui = 0; ui < map.nodeMap.Count; ui++)
                    {
                        // Each feature adds its lookups in the stage it was requested for this
                        // table, using ConfigResolver's per-table value as the variations index.
                        if ((int)map.nodeMap[ui].pathAvailable[lh] == li)
                            FormatBitmap(map, lh, map.nodeMap[ui].idInitialized[lh], key.keywordsToken[lh], map.nodeMap[ui].nodeMap, map.nodeMap[ui].filterCollection, map.nodeMap[ui].optionsList, map.nodeMap[ui].rootCategory, map.nodeMap[ui].messageEnabled, map.nodeMap[ui].keywordsToken);
                    }

                    // Only the entries added for this stage are sorted and merged, and only when
                    // there are at least two of them.
                    if (last_lookup_index + 1 < map.wrapperAvailable[lh].Count)
                    {
                        // Sorts by lookup index, using the first entry as the comparer.
                        map.wrapperAvailable[lh].Sort(last_lookup_index, map.wrapperAvailable[lh].Count -last_lookup_index, map.wrapperAvailable[lh][0]);
                        int fi = last_lookup_index;
                        for (int j = fi + 1; j < map.wrapperAvailable[lh].Count; j++)
                        {
                            if (map.wrapperAvailable[lh][j].keywordsToken != map.wrapperAvailable[lh][fi].keywordsToken)
                                map.wrapperAvailable[lh][++fi] = map.wrapperAvailable[lh][j];
                            else
                            {
                                // Duplicate lookups merge: masks are ORed together, the two flags
                                // stay set only if both entries set them, and the remaining fields
                                // keep the first entry's values; for example, masks 0x10 and 0x20
                                // give 0x30.
                                map.wrapperAvailable[lh][fi].wrapperAvailable |= map.wrapperAvailable[lh][j].wrapperAvailable;
                                map.wrapperAvailable[lh][fi].idInitialized &= map.wrapperAvailable[lh][j].idInitialized;
                                map.wrapperAvailable[lh][fi].pathAvailable &= map.wrapperAvailable[lh][j].pathAvailable;
                            }

                        }
                        map.wrapperAvailable[lh].RemoveRange(fi + 1, map.wrapperAvailable[lh].Count - fi - 1);
                    }

                    // End of this stage's range, stored in the marker below.
                    last_lookup_index = map.wrapperAvailable[lh].Count;
                    /* ---- */

                    /* check for stage ends */
                    if (lookup_list_index < stages[lh].Count)
                    {
                        // Markers are in index order, so comparing only the next one is enough.
                        if ((int)this.stages[lh][lookup_list_index].index == li)
                        {
                            var list = new DockingPaneContext.ReferenceSerializer();
                            map.ViewSelection[lh].Add(list);
                            list.keywordsToken = (uint)(last_lookup_index);
                            list.idInitialized = stages[lh][lookup_list_index].pauseFunc;


                            lookup_list_index++;
                        }

                    }
                }
                /* ---- */
            }
        }
        /// <summary>
        /// A pending request; Compare orders by tag, then by seq, so later requests for one tag
        /// follow earlier ones.
        /// </summary>
        class FeatureInfo : IComparer<FeatureInfo>
        {
            internal BookmarkInvoker tag;
            internal uint seq;
            internal uint maxValue;
            internal ProcessContext flags;
            internal uint defaultValue;
            internal uint[] stage = new uint[2];
            public int Compare(FeatureInfo x, FeatureInfo y)
            {
                if (x.tag == y.tag)
                {
                    if (x.seq < y.seq)
                        return -1;
                    else if (x.seq > y.seq)
                        return 1;
                    else
                        return 0;
                }
                return x.tag.CompareTo(y.tag) < 0 ? -1 : 1;
            }
        }
        /// <summary>
        /// A stage marker: index is its position in the table's stage list, and pauseFunc is the
        /// callback run after that stage.
        /// </summary>
        class StageInfo
        {
            internal uint index;
            internal ActivatorManager pauseFunc;
        }
    }

    /// <summary>
    /// Holds one value per table, which FormatMemory passes on as the variations index.
    /// </summary>
    class ConfigResolver
    {
        internal uint[] keywordsToken = new uint[2];

        internal void Disable(Otf.OtfFont font, int[] coords, uint coordsLength)
        {
            // coordsLength is passed by ref to both calls, so the second table receives whatever
            // the first call leaves in it.
            for (uint lh = 0; lh < 2; lh++)
                ImageAttribute.CopyAction(font, TreeNodeSite.nodeMap[(int)lh], coords, ref coordsLength, out this.keywordsToken[lh]);
        }

        internal bool ResolveSymbol(ConfigResolver other)
        {
            // Equal only when both per-table values match.
            return this.keywordsToken[0] == other.keywordsToken[0] && this.keywordsToken[1] == other.keywordsToken[1];
        }
    }

    class ServerList
    {
        /// <summary>
        /// Returns false and leaves the buffer untouched when bit 16 of colorList is set, bit 64 of
        /// childUri is clear, or the font has no glyph for U+25CC; otherwise it returns true.
        /// </summary>
        internal static bool ConnectPlugin(Otf.OtfFont font, DialogList buffer, int brokenSyllableType, int dottedCircleCategory, int rephaCategory, int dottedCirclePosition)
        {
            if ((buffer.colorList & 16) != 0)
            {
                return false;
            }
            if ((buffer.childUri & 64) == 0)
            {
                return false;
            }
            var glyph_index = font.ResolveXmlFile(0x25CC, null);
            if (glyph_index == -1)
            {
                return false;
            }
            var dotted_circle = new DatabaseManager
            {
                DeleteGroup = 0x25CC,
                PublishTemplate = unchecked((byte)dottedCircleCategory)
            };
            // A position of -1 leaves EnableAspect at its default.
            if (dottedCirclePosition != -1)
                dotted_circle.EnableAspect = unchecked((byte)dottedCirclePosition);
            // The code point set above is replaced by the glyph index.
            dotted_circle.DeleteGroup = glyph_index;

            buffer.FormatProject();
            buffer.LoadActivity = 0;

            int last_syllable = 0;
            while (buffer.LoadActivity < buffer.CopyPane)
            {
                int syllable = buffer.ConnectPage().EnableControl;
                // The low four bits of the syllable value give its type, and last_syllable keeps a
                // syllable from being handled twice; for example, syllable 0x23 with
                // brokenSyllableType 3 qualifies once.
                if (last_syllable != syllable && (syllable & 15) == brokenSyllableType)
                {
                    last_syllable = syllable;
                    var info = new DatabaseManager(dotted_circle);
                    // InsertActivity, IncreaseXmlFile and EnableControl are copied from the
                    // syllable's first glyph, before any skipping below.
                    info.InsertActivity = buffer.ConnectPage().InsertActivity;
                    info.IncreaseXmlFile = buffer.ConnectPage().IncreaseXmlFile;
                    info.EnableControl = buffer.ConnectPage().EnableControl;
                    if (rephaCategory != -1)
                    {
                        // Moves past leading glyphs of the same syllable whose category equals
                        // rephaCategory, so ViewView is called at the first position after them.
                        while (buffer.LoadActivity < buffer.CopyPane && last_syllable == buffer.ConnectPage().EnableControl && buffer.ConnectPage().PublishTemplate == rephaCategory)
                        {
                            buffer.RegisterStream();
                        }
                    }
                    buffer.ViewView(info);
                }
                else
                {
                    buffer.RegisterStream();
                }
            }

            buffer.ExtractIcon();
            return true;
        }
    }

    class AddinService : LineSite
    {
    }

    class MenuItemScope
    {
        int position;
        ViewLayout[] items;
        bool reversed;
        internal MenuItemScope(ViewLayout[] items)
        {
            this.position = 0;
            this.items = items;
            reversed = false;
        }
        /// <summary>
        /// position is still 0 here, so the new cursor lands at b - a; for example, a first-item
        /// value of 2 and the other's current value of 5 give position 3.
        /// </summary>
        internal MenuItemScope(MenuItemScope other)
        {
            items = other.items;
            reversed = other.reversed;
            int a = items[this.position].ResolveSymbol, b = other.items[other.position].ResolveSymbol;
            if (a < b) this.position += (b - a);
            else if (a > b) this.position -= (a - b);
        }
        /// <summary>
        /// Returns the item after the current position, so position + 1 must lie within the array.
        /// </summary>
        internal ViewLayout CheckLine { get { return items[position + 1]; } }
        internal void GenerateServer() { reversed = true; }
        internal MenuItemScope ExitAssembly(int offset) { return null; }
        internal MenuItemScope PublishFile(int offset) { return null; }
        internal void ShowCommand() { }
        internal void PrintActivity() { }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
