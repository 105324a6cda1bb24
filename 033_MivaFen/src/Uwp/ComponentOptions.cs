/*
 * Holds a character-code map for CID-keyed fonts. Code space ranges say how many bytes form one
 * code, and a list of code ranges turns a code into a CID or into a short run of values.
 * CleanServer builds a map from the tokens of a decoded CMap stream, ShowPlugin builds an identity
 * map, and EditToolbar picks a builder for a predefined encoding name. BatchBuildDrive and
 * UnregisterStub append ranges, and ReduceComponent has to run after the last append because it
 * sorts the list that UncheckAssembly and RebuildAssembly binary-search. SortImage splits a byte
 * string into codes, and a lookup that finds no range falls through to the map held in Data.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Uwp
{
    // See http://partners.adobe.com/public/developer/en/opentype/ChineseJapaneseKorean.PDFwriting.pdf
    internal partial class ComponentOptions
    {
        #region Private members
        /// <summary>
        /// Map name. ShowPlugin sets it to "Identity-" plus a one-letter suffix; CleanServer leaves
        /// it null.
        /// </summary>
        private String name;
        /// <summary>
        /// Second map that UncheckAssembly and RebuildAssembly consult when no range here contains
        /// the code; null ends the chain.
        /// </summary>
        private ComponentOptions data;
        private Boolean is_vertical;
        /// <summary>
        /// Code space ranges used by SortImage, each holding a byte count and an inclusive low and
        /// high code.
        /// </summary>
        private List<ProjectAttribute> code_ranges;
        /// <summary>
        /// Code ranges, each with a start (HideRegistry), a span of high minus low
        /// (RebuildActivity), a mapping kind (ExtractResource) and a start value or table offset
        /// (Allocate).
        /// </summary>
        private List<ReferenceLayout> cid_ranges;
        /// <summary>
        /// Shared value table. Table-mapped ranges index into it starting at Allocate, and for
        /// ranges of kind reasonHeader the entry at Allocate is a count followed by that many
        /// values.
        /// </summary>
        private List<UInt16> cid_single_ranges;
        #endregion

        #region Construction and destruction
        /// <summary>
        /// Starts with empty lists and no fallback map. The list properties hand out these same
        /// instances, so all filling goes through their getters.
        /// </summary>
        internal ComponentOptions()
        {
            this.code_ranges = new List<ProjectAttribute>();
            this.cid_ranges = new List<ReferenceLayout>();
            this.cid_single_ranges = new List<UInt16>();
        }
        #endregion

        #region Public members
        internal String Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        internal ComponentOptions Data
        {
            get
            {
                return this.data;
            }
            set
            {
                this.data = value;
            }
        }

        internal Boolean IsVertical
        {
            get
            {
                return this.is_vertical;
            }
            set
            {
                this.is_vertical = value;
            }
        }

        // code space ranges, e.g. a 0x20..0x7F code range means that single-byte codes can be from 20 to 7F only
        internal List<ProjectAttribute> RemoveProject
        {
            // The list has no setter. ShowPlugin fills it through a collection initializer and
            // CleanServer through Add, and both add to this same instance.
            get
            {
                return this.code_ranges;
            }
        }

        /// <summary>
        /// Returns the live range list. Entries added here directly skip the splitting in
        /// BatchBuildDrive, and lookups only work on the list after ReduceComponent has sorted it.
        /// </summary>
        internal List<ReferenceLayout> ClearStub
        {
            get
            {
                return this.cid_ranges;
            }
        }

        /// <summary>
        /// Returns the live value table. Offsets stored in ranges are positions in it, so removing
        /// or inserting entries would shift what those ranges point to.
        /// </summary>
        internal List<UInt16> SelectBitmap
        {
            get
            {
                return this.cid_single_ranges;
            }
        }
        #endregion

        #region Implementation
        // add cid value to the table else return false when the table is full
        private Boolean SelectLine(UInt16 value)
        {
            // The cap of 65536 entries keeps every index, 0 through 65535, representable in the
            // UInt16 Allocate field that points into the table.
            if (this.cid_single_ranges.Count >= 65536)
                return false;
            this.cid_single_ranges.Add(value);
            return true;
        }

        // add cid range from low to high mapped to value
        // new subrange is ALWAYS added to cid range table
        internal void BatchBuildDrive(UInt16 low, UInt16 high, VectorTree code_usage_hint, UInt16 value)
        {
            // wrong range
            if (low > high)
                return;
            // split ranges larger then 16383
            if ((high - low) > (UInt16.MaxValue / 4))
            {
                // Splits the range in two. The first call covers low to low+16383 with the
                // original start value. The second call starts at low+16383 and shifts the value
                // by the same 16383, so the code-to-value offset stays continuous. Example:
                // 0..40000 from value 0 becomes 0..16383 from 0 and 16383..40000 from 16383, and
                // that second part is split again because 40000-16383 is greater than 16383.
                this.BatchBuildDrive(low, (UInt16)(low + UInt16.MaxValue / 4), code_usage_hint, value);
                this.BatchBuildDrive((UInt16)(low + UInt16.MaxValue / 4), high, code_usage_hint, (UInt16)(value + UInt16.MaxValue / 4));
                return;
            }

            // The span is stored as high minus low, so a single code has RebuildActivity 0.
            // Entries are appended unsorted and are not checked against existing ranges;
            // ReduceComponent sorts them later.
            ReferenceLayout item = new ReferenceLayout();
            item.HideRegistry = low;
            item.RebuildActivity = (UInt16)(high - low);
            item.ExtractResource = code_usage_hint;
            item.Allocate = value;
            this.cid_ranges.Add(item);
        }

        internal void UnregisterStub(UInt16 low, UInt16 high, UInt16 value)
        {
            // A one-code range gets kind activeCount and a wider one gets lastData.
            // ReduceComponent treats both as directly mapped, and both lookups return code minus
            // start plus Allocate for either kind.
            VectorTree code_usage_hint = (high - low) != 0 ? VectorTree.lastData : VectorTree.activeCount;
            this.BatchBuildDrive(low, high, code_usage_hint, value);
        }


        // join adjacent ranges with equal displacement
        internal void ReduceComponent()
        {
            // nothing to compact or compact only one range
            if (this.cid_ranges.Count < 2)
                return;

            // Both lookups binary-search this list on range bounds, so it has to be ordered before
            // they run. The compaction below also only joins entries that end up next to each
            // other after this sort.
            this.cid_ranges.Sort(ReferenceLayout.RemoveProject);

            // i indexes the last kept range and j the candidate. A candidate is either folded into
            // cid_ranges[i] (continue without moving i) or copied into slot i+1, where it becomes
            // the new merge target.
            Int32 i = 0;
            Int32 j = 1;

            for (; j < this.cid_ranges.Count; j++)
            {
                // ranges of this kind are kept as they are
                if (this.cid_ranges[j].ExtractResource == VectorTree.reasonHeader)
                {
                    // Ranges of kind reasonHeader map to a value sequence rather than an offset,
                    // so they are never joined; each one becomes the next merge target as it is.
                    this.cid_ranges[++i] = this.cid_ranges[j];
                    continue;
                }

                // Two ranges are adjacent when the next one starts right after the RegisterView of
                // the current one, which all the comparisons here and in the lookups treat as the
                // inclusive end.
                ReferenceLayout current = this.cid_ranges[i];
                ReferenceLayout next = this.cid_ranges[j];

                // is range adjacent
                if ((current.RegisterView + 1) == next.HideRegistry)
                {
                    // do they have same displacement
                    if ((current.RegisterView - current.HideRegistry + current.Allocate + 1) == next.Allocate)
                    {
                        // first one is directly mapped
                        if (current.ExtractResource == VectorTree.activeCount || current.ExtractResource == VectorTree.lastData)
                        {
                            // join if joined range is not > 16383
                            if ((next.RegisterView - current.HideRegistry) <= (UInt16.MaxValue / 4))
                            {
                                // Example of equal displacement: current 0x20..0x2F from 1 and
                                // next 0x30..0x3F from 17 give 0x2F-0x20+1+1 = 17. Both then
                                // become one directly mapped range 0x20..0x3F from 1, but only
                                // while the joined span stays at or under 16383.
                                current.ExtractResource = VectorTree.lastData;
                                current.RebuildActivity = (UInt16)(next.RegisterView - current.HideRegistry);
                                continue;
                            }
                        }
                        // first one is by table
                        else if (current.ExtractResource == VectorTree.colorInitialized)
                        {
                            // if second one is directly mapped and can be joined
                            if (next.ExtractResource == VectorTree.activeCount)
                            {
                                if ((next.RegisterView - current.HideRegistry) <= (UInt16.MaxValue / 4))
                                {
                                    // A table-mapped range absorbs a following single code (kind
                                    // activeCount) by appending that code's value to the shared
                                    // table and widening its span. If the table is full, the two
                                    // ranges stay separate.
                                    if (this.SelectLine(next.Allocate))
                                    {
                                        current.RebuildActivity = (UInt16)(next.RegisterView - current.HideRegistry);
                                        continue;
                                    }

                                    // or split
                                    this.cid_ranges[++i] = this.cid_ranges[j];
                                    continue;
                                }
                            }

                            // second one is a joined range
                            if (next.ExtractResource == VectorTree.lastData)
                            {
                                // A multi-code directly mapped range cannot be folded into a table
                                // range, so it is kept on its own.
                                this.cid_ranges[++i] = this.cid_ranges[j];
                                continue;
                            }
                        }
                        this.cid_ranges[++i] = this.cid_ranges[j];
                    }
                    else
                    {
                        // When the offsets differ, ranges can only be joined through the value
                        // table, and only single-code ranges (kind activeCount) qualify for that
                        // here.
                        if (current.ExtractResource == VectorTree.activeCount)
                        {
                            if (next.ExtractResource == VectorTree.activeCount)
                            {
                                // different displacement needs a map table
                                if (!(this.SelectLine(current.Allocate) | this.SelectLine(next.Allocate)))
                                {
                                    current.ExtractResource = VectorTree.colorInitialized;
                                    current.RebuildActivity = (UInt16)(next.RegisterView - current.HideRegistry);
                                    current.Allocate = (UInt16)(this.cid_single_ranges.Count - 2);
                                    continue;
                                }

                                // or split ranges
                                this.cid_ranges[++i] = this.cid_ranges[j];
                                continue;
                            }
                        }
                        else if (current.ExtractResource == VectorTree.colorInitialized)
                        {
                            // or first one is with table and second directly mapped and fitting table
                            if (next.ExtractResource == VectorTree.activeCount)
                            {
                                // As in the equal-offset case, a table range followed by a single
                                // code appends that code's value to the table and widens its span.
                                // This only happens while the joined span stays at or under 16383
                                // and the table has room.
                                if ((next.RegisterView - current.HideRegistry) <= (UInt16.MaxValue / 4))
                                {
                                    if (this.SelectLine(next.Allocate))
                                    {
                                        current.RebuildActivity = (UInt16)(next.RegisterView - current.HideRegistry);
                                        continue;
                                    }  

                                    // or split
                                    this.cid_ranges[++i] = this.cid_ranges[j];
                                    continue;
                                }
                            }
                        }
                        this.cid_ranges[++i] = this.cid_ranges[j];
                    }
                }
                else
                {
                    // Ranges with a gap between them are never joined.
                    this.cid_ranges[++i] = this.cid_ranges[j];
                }
            }
        }

        // decode array of bytes using code space ranges.
        // return code as ushort
        // code_length out - how many bytes was used to decode
        // especially useful for variable length decoding
        // returns zero if deconding failed when decoding failes also code_length is 1
        internal Int32 SortImage(Byte[] codes, Int32 position, out Int32 code_length)
        {
            // Bytes are accumulated big-endian, one more on each pass, up to four or until the end
            // of the array. After each byte the code is tested against the code space ranges of
            // exactly that many bytes, so the shortest match wins. Example: bytes 0x81 0x40 with a
            // one-byte range 0x00..0x80 and a two-byte range 0x8140..0x9FFC. After one byte, 0x81
            // fits no one-byte range; after two bytes, 0x8140 fits the two-byte range, giving code
            // 0x8140 and code_length 2.
            Int32 code = 0;
            // A position at or past the end of the array gives zero passes and goes straight to
            // the failure result.
            for (Int32 i = 0; i < Math.Min((codes.Length - position), 4); i++)
            {
                code = (code << 8) | codes[i + position];
                Int32 k = 0;
                while (k < this.code_ranges.Count)
                {
                    // CloseConnection is compared with the number of bytes read so far, and
                    // HideRegistry and RebuildActivity serve as the inclusive low and high bounds.
                    if (this.code_ranges[k].CloseConnection == (i + 1))
                    {
                        if (code >= this.code_ranges[k].HideRegistry)
                        {
                            if (code <= this.code_ranges[k].RebuildActivity)
                            {
                                code_length = i + 1;
                                return code;
                            }

                        }
                    }
                    k++;
                }
            }
            // worst case: after 4 bytes we still fail to find a match so use 1 to progress this is non defined situation
            code_length = 1;
            return 0;
        }

        // returns cid of code or -1 if the code is not mapped
        internal Int32 UncheckAssembly(Int32 version_uid)
        {
            // search values in cid ranges
            Int32 low = 0;
            // Binary search over the sorted ranges. A code below the middle entry's start moves
            // high down, a code above its RegisterView moves low up, and otherwise the code lies
            // in that range. An empty list gives high = -1 and goes straight to the Data fallback.
            Int32 high = this.cid_ranges.Count - 1;

            while (low <= high)
            {
                Int32 index = (low + high) >> 1;
                if (version_uid < this.cid_ranges[index].HideRegistry)
                {
                    high = index - 1;
                    continue;
                }

                if (version_uid > this.cid_ranges[index].RegisterView)
                {
                    low = index + 1;
                    continue;
                }

                // Example: code 0x25 in range 0x20..0x3F from 1 gives 0x25-0x20+1 = 6. For
                // table-mapped ranges the same sum is an index into the shared table and is
                // checked against its bounds.
                Int32 displacement = version_uid - this.cid_ranges[index].HideRegistry + this.cid_ranges[index].Allocate;
                // Table ranges read the CID from the shared table. Ranges of kind reasonHeader
                // return -1 here because they stand for a value sequence that only RebuildAssembly
                // hands back.
                if (this.cid_ranges[index].ExtractResource == VectorTree.colorInitialized)
                {
                    if (displacement < 0 || displacement >= this.cid_single_ranges.Count)
                        return -1;
                    return this.cid_single_ranges[displacement];
                }
                else if (this.cid_ranges[index].ExtractResource == VectorTree.reasonHeader)
                    return -1;

                // Any other kind, including the versionID entries CleanServer creates for single
                // codes, returns the direct sum.
                return displacement;
            }

            // check data if any
            if (this.data != null)
                return this.data.UncheckAssembly(version_uid);

            // Only a code outside every range reaches the fallback; a range that contains the code
            // but yields -1 does not consult Data.
            return -1;
        }

        /// <summary>
        /// Uses the same search as UncheckAssembly, but writes results into code_words and returns
        /// how many were written, or 0 when nothing is mapped.
        /// </summary>
        internal Int32 RebuildAssembly(Int32 version_uid, Int32[] code_words)
        {
            // search values in cid ranges
            Int32 low = 0;
            Int32 high = this.cid_ranges.Count - 1;

            while (low <= high)
            {
                Int32 index = (low + high) >> 1;
                if (version_uid < this.cid_ranges[index].HideRegistry)
                {
                    high = index - 1;
                    continue;
                }

                if (version_uid > this.cid_ranges[index].RegisterView)
                {
                    low = index + 1;
                    continue;
                }

                Int32 displacement = version_uid - this.cid_ranges[index].HideRegistry + this.cid_ranges[index].Allocate;
                if (this.cid_ranges[index].ExtractResource == VectorTree.colorInitialized)
                {
                    // The table case needs the index to lie inside the table and at least one slot
                    // in code_words.
                    if (displacement < 0 || displacement >= this.cid_single_ranges.Count || code_words.Length < 1)
                        return 0;
                    code_words[0] = this.cid_single_ranges[displacement];
                    return 1;
                }
                else if (this.cid_ranges[index].ExtractResource == VectorTree.reasonHeader)
                {
                    // For a reasonHeader range, the code's position inside the range is not used.
                    // Allocate points at a count entry and the values follow it. Example: a table
                    // holding 3, 0x4E00, 0x4E01, 0x4E02 from Allocate onward writes three values,
                    // or fewer if the table ends early or code_words is shorter.
                    displacement = this.cid_ranges[index].Allocate;
                    if (displacement >= this.cid_single_ranges.Count)
                        return 0;
                    Int32 count = this.cid_single_ranges[displacement];
                    count = Math.Min(count, this.cid_single_ranges.Count - displacement - 1);
                    count = Math.Min(count, code_words.Length);
                    for (Int32 i = 0; i < count; i++)
                    {
                        code_words[i] = this.cid_single_ranges[displacement + i + 1];
                    }
                    return count;
                }

                // The direct case writes code_words[0] without a length check, so callers must
                // pass an array with at least one slot.
                code_words[0] = displacement;
                return 1;
            }

            // check data if any
            if (this.data != null)
                return this.data.RebuildAssembly(version_uid, code_words);

            // Returns 0 when neither this map nor any map in the Data chain contains the code.
            return 0;
        }
        #endregion

        #region Static methods
        // identity code space range
        internal static ComponentOptions ShowPlugin(Boolean is_vertical, Int32 limit)
        {
            String name = "Identity-" + (is_vertical ? "H" : "V");
            // The single code space range passes limit as the first constructor argument, the slot
            // CleanServer fills with a byte count, so limit sets how many bytes form one code
            // across 0..0xFFFF.
            ComponentOptions codespace_range = new ComponentOptions
            {
                Name = name,
                IsVertical = is_vertical,
                // make 0xFFFF cmap table with identity
                RemoveProject = { new ProjectAttribute((UInt16)limit, 0, UInt16.MaxValue) }
            };

            // All 65536 codes map to themselves. UnregisterStub marks the span as directly mapped,
            // BatchBuildDrive cuts it into pieces of at most 16384 codes, and ReduceComponent then
            // sorts the pieces and tries to rejoin them within the same size limit.
            codespace_range.UnregisterStub(0, UInt16.MaxValue, 0);
            codespace_range.ReduceComponent();

            return codespace_range;
        }

        // parse cmap stream
        internal static ComponentOptions CleanServer(PdfCosStream cmap)
        {
            ComponentOptions result = new ComponentOptions();

            // The result is marked vertical regardless of what the stream contains.
            result.IsVertical = true;
            // Token buffer filled by the parser. Its size is the longest token read whole, and the
            // parser's return value gives the length of each token.
            Byte[] value = new Byte[0x4000];

            // there are 3 states encoding direct/cid single/cid range
            Boolean mapping_cid_value = false;
            // At most one of these flags is meant to be set at a time. Each one is set by its
            // begin keyword and cleared by its end keyword.
            Boolean mapping_cid_range = false;
            Boolean mapping_code_range = false;
            PdfBlockStream decoded_cmap = cmap.DecodedStream as PdfBlockStream;

            // loop vars
            Boolean stop = false;
            Int32 length = 0;
            FormContext parser = new FormContext(decoded_cmap);
            // The loop stops when the parser reports a negative length or a token of type
            // wrapperToken, so starting with that type has no effect until the first read replaces
            // it.
            PaneScope type = PaneScope.wrapperToken;
            Int32 j = 0;
            // values read so far
            UInt16[] values = new UInt16[0x80];
            while (!stop)
            {
                length = parser.RemoveProject(value, out type);
                if (length < 0 || type == PaneScope.wrapperToken)
                {
                    stop = true;
                    break;
                }

                // Each token is compared as trimmed UTF-8 text against the section keywords.
                // Tokens outside any section, such as other operators, fall through without being
                // stored.
                String command = System.Text.Encoding.UTF8.GetString(value, 0, length).Trim();

                if (command == "begincodespacerange")
                {
                    mapping_code_range = true;
                    j = 0;
                    continue;
                }
                else if (command == "endcodespacerange")
                {
                    mapping_code_range = false;
                    continue;
                }
                else if (command == "begincidchar")
                {
                    mapping_cid_value = true;
                    j = 0;
                    continue;
                }
                else if (command == "begincidrange")
                {
                    mapping_cid_range = true;
                    j = 0;
                    continue;
                }
                else if (command == "endcidchar")
                {
                    mapping_cid_value = false;
                    continue;
                }
                else if (command == "endcidrange")
                {
                    mapping_cid_range = false;
                    continue;
                }

                // Restarts the entry when j would pass 126, so the two writes that follow always
                // stay inside the 128-slot array.
                if ((mapping_code_range || mapping_cid_value || mapping_cid_range) && j > values.Length - 2)
                    j = 0;

                if (mapping_code_range)
                {
                    // Inside a codespacerange, each token pair fills values[0..3] as low, its byte
                    // length, high and its byte length. At j == 4 the range is added with the low
                    // token's length as byte count. Example: two-byte tokens 0x81 0x40 and 0x9F
                    // 0xFC give byte count 2 and range 0x8140..0x9FFC.
                    values[j++] = ComponentOptions.GenerateServer(value, length);
                    values[j++] = (UInt16)length;

                    if (j == 4)
                    {
                        result.RemoveProject.Add(new ProjectAttribute(values[1], values[0], values[2]));
                        j = 0;
                        continue;
                    }
                }
                else if (mapping_cid_value | mapping_cid_range)
                {
                    // load code or cid
                    if (type == PaneScope.idCount)
                        values[j++] = ComponentOptions.GenerateServer(value, length);
                    else
                        values[j++] = (UInt16)ComponentOptions.EnableXmlFile(value, length);
                    // load byte length
                    values[j++] = (UInt16)length;

                    // In cidchar and cidrange sections, tokens of type idCount are read as binary
                    // codes via GenerateServer and others as decimal text via EnableXmlFile, each
                    // followed by its length. A cidchar entry is complete at four slots (code,
                    // CID) and becomes a one-code range of kind versionID. A cidrange entry needs
                    // six slots (low, high, CID) and becomes a range of kind lastData.
                    if (j == 4)
                    {
                        if (mapping_cid_value)
                        {
                            result.BatchBuildDrive(values[0], values[0], VectorTree.versionID, values[2]);

                            j = 0;
                            continue;
                        }

                        if (!mapping_cid_range)
                        {
                            j = 0;
                            continue;
                        }
                    }
                    if (j == 6)
                    {
                        if (mapping_cid_range)
                        {
                            result.BatchBuildDrive(values[0], values[2], VectorTree.lastData, values[4]);
                        }
                        j = 0;
                        continue;
                    }
                }
            }

            // Sorting and compaction have to come after the last range is added and before any
            // lookup is made on the result.
            result.ReduceComponent();

            return result;
        }

        // read one whitespace separated token
        // return chars read
        private static Int32 BuildAction(System.IO.Stream source, Byte[] buffer)
        {
            // Reads one token from the stream. Leading space, LF, CR and tab are skipped, the
            // first whitespace after the token ends it and is consumed, and the token is cut off
            // at buffer.Length bytes. Returns 0 at end of stream or when only whitespace remains.
            Int32 i = 0;
            Int32 b = 0;
            Boolean read = false;
            while (i < buffer.Length)
            {
                b = source.ReadByte();
                if (b == -1)
                    break;
                if (b == 0x20 | b == 0x0A | b == 0x0D | b == 0x09)
                {
                    if (read)
                        break;
                    continue;
                }

                buffer[i++] = (Byte)b;
                read = true;
            }
            return i;
        }

        // convert value to unsigned integer
        private static UInt16 GenerateServer(Byte[] value, Int32 length)
        {
            // One or two bytes are read big-endian, e.g. 0x81 0x40 gives 0x8140. Any other length,
            // including 0 or more than 2, gives 0.
            UInt16 result = 0;
            if (length == 1)
            {
                result = value[0];
            }
            else if (length == 2)
            {
                result = (UInt16)(value[0] * 0x100 + value[1]);
            }

            return result;
        }

        // convert ascii text to integer
        private static Int32 EnableXmlFile(Byte[] value, Int32 length)
        {
            // Digits are summed from the last byte with weights 1, 10, 100 and so on, so "123"
            // gives 3 + 20 + 100 = 123. Each byte is taken as an ASCII digit by subtracting 0x30.
            // CleanServer casts the result to UInt16, which keeps only the low 16 bits.
            Int32 code = 0;
            Int32 Param_pos = 1;
            for (Int32 i = length - 1; i >= 0; i--)
            {
                code = code + (value[i] - 0x30) * Param_pos;
                Param_pos *= 10;
            }
            return code;
        }
        #endregion

        /// <summary>
        /// Resolves a predefined CMap name in three steps: it switches on string length, then on
        /// one character position that differs between the candidates, then compares the exact
        /// name. A null name returns null, and any name not listed throws NotSupportedException.
        /// Example: "/UniGB-UCS2-H" has 13 characters and 'G' at index 4, so it reaches
        /// SearchDrive.
        /// </summary>
        internal static ComponentOptions EditToolbar(String encoding)
        {
            ComponentOptions result = null;
            if (encoding != null)
            {
                switch (encoding.Length)
                {
                    // For 15-character names, index 4 is 'b' in /Adobe-GB1-UCS2, 'C' in
                    // /UniCNS-UTF16-H and 'J' in /UniJIS-UTF16-H.
                    case 15:
                        switch (encoding[4])
                        {
                            case 'b':

                                switch (encoding)
                                {
                                    case "/Adobe-GB1-UCS2":
                                        result = PublishReference();
                                        break;
                                    default:
                                        throw new NotSupportedException("Encoding " + encoding + " is not supported");
                                }
                                break;
                            case 'C':

                                if (encoding == "/UniCNS-UTF16-H")
                                {
                                    result = ShowContext();
                                    break;
                                }

                                throw new NotSupportedException("Encoding " + encoding + " is not supported");
                            case 'J':

                                if (encoding == "/UniJIS-UTF16-H")
                                {
                                    result = DisablePane();
                                    break;
                                }

                                throw new NotSupportedException("Encoding " + encoding + " is not supported");
                            default:
                                throw new NotSupportedException("Encoding " + encoding + " is not supported");
                        }
                        break;
                    case 18:
                        switch (encoding[7])
                        {
                            case 'J':
                                
                                // The Japan1 and Japan2 names both build the same map.
                                if (encoding == "/Adobe-Japan1-UCS2" | encoding == "/Adobe-Japan2-UCS2")
                                {
                                    result = CloneProcess();
                                    break;
                                }
                                
                                throw new NotSupportedException("Encoding " + encoding + " is not supported");
                            case 'K':

                                switch (encoding)
                                {
                                    case "/Adobe-Korea1-UCS2":
                                        result = Deploy();
                                        break;
                                    default:
                                        throw new NotSupportedException("Encoding " + encoding + " is not supported");
                                }
                                break;
                            default:
                                throw new NotSupportedException("Encoding " + encoding + " is not supported");
                        }
                        break;
                    case 12:
                        switch (encoding[4])
                        {
                            case 'v':
                                switch (encoding)
                                {
                                    case "/83pv-RKSJ-H":
                                        result = ClearPlugin();
                                        break;
                                    default:
                                        throw new NotSupportedException("Encoding " + encoding + " is not supported");
                                }
                                break;
                            case 's':

                                // The H and V names share one builder here. Likewise the two GBK2K
                                // names share one, and /GBK-EUC-H and /GBKp-EUC-H share another.
                                if (encoding == "/90ms-RKSJ-H" || encoding == "/90ms-RKSJ-V")
                                {
                                    result = SplitAssistant();
                                    break;
                                }

                                throw new NotSupportedException("Encoding " + encoding + " is not supported");
                            case 'p':

                                if (encoding == "/KSCpc-EUC-H")
                                {
                                    result = CheckEditor();
                                    break;
                                }

                                throw new NotSupportedException("Encoding " + encoding + " is not supported");
                            case 'm':

                                if (encoding == "/KSCms-UHC-H")
                                {
                                    result = RemoveDomain();
                                    break;
                                }

                                throw new NotSupportedException("Encoding " + encoding + " is not supported");

                            default:
                                throw new NotSupportedException("Encoding " + encoding + " is not supported");
                        }
                        break;
                    case 13:
                        switch (encoding[4])
                        {
                            case 's':

                                if (encoding == "/90msp-RKSJ-H")
                                {
                                    result = SortWindow();
                                    break;
                                }

                                throw new NotSupportedException("Encoding " + encoding + " is not supported");
                            case 'G':

                                if (encoding == "/UniGB-UCS2-H")
                                {
                                    result = SearchDrive();
                                    break;
                                }

                                if (encoding == "/UniGB-UCS2-V")
                                {
                                    result = CheckIcon();
                                    break;
                                }

                                throw new NotSupportedException("Encoding " + encoding + " is not supported");
                            case 'K':

                                switch (encoding)
                                {
                                    case "/UniKS-UCS2-H":
                                        result = RebuildAction();
                                        break;
                                    default:
                                        throw new NotSupportedException("Encoding " + encoding + " is not supported");
                                }
                                break;
                            default:
                                throw new NotSupportedException("Encoding " + encoding + " is not supported");
                        }
                        break;
                    case 14:
                        switch (encoding[4])
                        {
                            case 'C':

                                if (encoding == "/UniCNS-UCS2-H")
                                {
                                    result = InsertCommand();
                                    break;
                                }

                                throw new NotSupportedException("Encoding " + encoding + " is not supported");
                            case 'G':

                                switch (encoding)
                                {
                                    case "/UniGB-UTF16-H":
                                        result = AddTextFile();
                                        break;
                                    default:
                                        throw new NotSupportedException("Encoding " + encoding + " is not supported");
                                }
                                break;
                            case 'J':

                                // /UniJIS-UCS2-H builds the same map as /UniJIS-UTF16-H.
                                if (encoding == "/UniJIS-UCS2-H")
                                {
                                    result = DisablePane();
                                    break;
                                }

                                if (encoding == "/UniJIS-UCS2-V")
                                {
                                    result = SelectView();
                                    break;
                                }

                                throw new NotSupportedException("Encoding " + encoding + " is not supported");
                            case 'K':

                                switch (encoding)
                                {
                                    case "/UniKS-UTF16-H":
                                        result = PublishActivity();
                                        break;
                                    default:
                                        throw new NotSupportedException("Encoding " + encoding + " is not supported");
                                }
                                break;
                            default:
                                throw new NotSupportedException("Encoding " + encoding + " is not supported");
                        }
                        break;
                    // For 10-character names, index 1 is the first letter after the slash.
                    case 10:
                        switch (encoding[1])
                        {
                            case 'G':

                                if (encoding == "/GBK-EUC-H")
                                {
                                    result = ChangeComponent();
                                    break;
                                }

                                throw new NotSupportedException("Encoding " + encoding + " is not supported");
                            case 'E':

                                if (encoding == "/ETen-B5-H")
                                {
                                    result = ConnectDrive();
                                    break;
                                }

                                if (encoding == "/ETen-B5-V")
                                {
                                    result = BatchBuildDatabase();
                                    break;
                                }

                                throw new NotSupportedException("Encoding " + encoding + " is not supported");
                            case 'K':

                                switch (encoding)
                                {
                                    case "/KSC-EUC-H":
                                        result = ViewDialog();
                                        break;
                                    default:
                                        throw new NotSupportedException("Encoding " + encoding + " is not supported");
                                }
                                break;
                            default:
                                throw new NotSupportedException("Encoding " + encoding + " is not supported");
                        }
                        break;
                    case 8:
                        // For 8-character names, the last character, H or V, is the switch key.
                        switch (encoding[7])
                        {
                            case 'H':

                                if (encoding == "/GBK2K-H")
                                {
                                    result = CloneIcon();
                                    break;
                                }

                                throw new NotSupportedException("Encoding " + encoding + " is not supported");
                            case 'V':

                                switch (encoding)
                                {
                                    case "/GBK2K-V":
                                        result = CloneIcon();
                                        break;
                                    default:
                                        throw new NotSupportedException("Encoding " + encoding + " is not supported");
                                }
                                break;
                            default:
                                throw new NotSupportedException("Encoding " + encoding + " is not supported");
                        }
                        break;
                    case 16:
                        switch (encoding)
                        {
                            case "/Adobe-CNS1-UCS2":
                                result = DisconnectBookmark();
                                break;
                            default:
                                throw new NotSupportedException("Encoding " + encoding + " is not supported");
                        }
                        break;
                    case 11:
                        switch (encoding)
                        {
                            case "/GBKp-EUC-H":
                                result = ChangeComponent();
                                break;
                            default:
                                throw new NotSupportedException("Encoding " + encoding + " is not supported");
                        }
                        break;
                    case 17:

                        // /UniJIS-UCS2-HW-H is the only 17-character name accepted.
                        if (encoding == "/UniJIS-UCS2-HW-H")
                        {
                            result = UncheckConnection();
                            break;
                        }

                        throw new NotSupportedException("Encoding " + encoding + " is not supported");
                    default:
                        throw new NotSupportedException("Encoding " + encoding + " is not supported");
                }
            }
            // Reaches this line only for a null name or a recognized one; every other path has
            // already thrown.
            return result;
        }
    }
}
