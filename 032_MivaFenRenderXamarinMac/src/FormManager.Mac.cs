/*
 * Maps byte-encoded codes to integer values, taking code boundaries and mapping ranges either from
 * a PDF stream's tokens or from a fixed identity layout. Building adds range entries through
 * PublishIcon or InsertResource and then calls SplitVector, which sorts them and merges
 * neighbours. OrderServer and ResolveConnection binary-search that sorted list, so SplitVector
 * must run after the last insertion. OrderBuilder cuts one code of one to four bytes from the
 * input using the code-space ranges, and that code is the key for the lookups. Entries of kind
 * lockHandle and nextPath hold positions in the shared values pool rather than results, and a
 * lookup miss falls through to the parent node.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class TreeNodeList
    {
        /// <summary>
        /// Display name returned by ToggleBuilder; UpdatePath composes it, while ChangeDrive leaves
        /// it null.
        /// </summary>
        private string         name;
        /// <summary>
        /// Fallback node: when a code lies in none of this node's entries, OrderServer and
        /// ResolveConnection repeat the lookup here, and null ends the chain.
        /// </summary>
        private TreeNodeList   parent;
        private bool           flag;
        /// <summary>
        /// Code-space ranges; OrderBuilder reads each one's UnregisterConfig as a byte count and
        /// FreePane..DeleteNetwork as the inclusive code bounds valid at that count.
        /// </summary>
        private List<ServerStream> codeRanges;
        /// <summary>
        /// Mapping entries, each with a first code (FreePane), a span (DeleteNetwork), a kind and a
        /// value; lookups need them in the order SplitVector leaves.
        /// </summary>
        private List<FormManager> mappings;
        /// <summary>
        /// Shared pool that lockHandle and nextPath entries index into; ProcessBookmark caps it at
        /// 65536 items, so every index fits the ushort SearchDeployment field.
        /// </summary>
        private List<ushort> values;

        /// <summary>
        /// The three lists are created once and never replaced, so the getters below always return
        /// the same live lists for callers to fill.
        /// </summary>
        internal TreeNodeList()
        {
            codeRanges = new List<ServerStream>();
            mappings = new List<FormManager>();
            values = new List<ushort>();
        }

        internal string ToggleBuilder
        {
            get { return this.name; }
            set { name = value; }
        }

        internal TreeNodeList           InsertNetwork
        {
            get { return parent; }
            set { parent = value; }
        }

        internal bool     SearchDeployment
        {
            get { return flag; }
            set { flag = value; }
        }

        /// <summary>
        /// Live list; ranges added through it are seen by OrderBuilder at once, since it scans the
        /// list linearly on every call.
        /// </summary>
        internal List<ServerStream> ClonePackage
        {
            get { return codeRanges; }
        }

        /// <summary>
        /// Live list; entries added directly through it are found by lookups only after SplitVector
        /// sorts the list again.
        /// </summary>
        internal List<FormManager> DisconnectPartition
        {
            get { return mappings; }
        }

        internal List<ushort> DisposeMenuItem
        {
            get { return values; }
        }

        /// <summary>
        /// Appends one value to the pool and reports success; once the pool holds 65536 items it
        /// refuses, and SplitVector then keeps entries apart instead of growing a lockHandle run.
        /// </summary>
        private bool ProcessBookmark(ushort value)
        {
            if (values.Count >= 65536)
            {
                return false;
            }
            values.Add(value);
            return true;
        }

        /// <summary>
        /// Records codes start..end as one entry whose kind and value say how a code becomes its
        /// result; start greater than end adds nothing, and entries are appended unsorted.
        /// </summary>
        internal void PublishIcon(ushort start, ushort end, BookmarkDesigner kind, ushort value)
        {
            if (start > end)
            {
                return;
            }
            // Spans wider than 16383 are cut recursively, the value advancing with the start. E.g.
            // 0..40000 with value 0 becomes 0..16383 (value 0), 16383..32766 (value 16383) and
            // 32766..40000 (value 32766).
            if (end - start > 16383)
            { //0x3FFF
                PublishIcon(start, (ushort) (start + 16383), kind, value); //0x3FFF
                PublishIcon((ushort) (start + 16383), end, kind, (ushort) (value + 16383));
                return;
            }
            FormManager mapping = new FormManager();
            mapping.FreePane = start;
            // The span, end minus start, is stored rather than the end code; 0 means a single
            // code.
            mapping.DeleteNetwork = (ushort) (end - start);
            mapping.InsertNetwork = kind;
            mapping.SearchDeployment = value;
            mappings.Add(mapping);
        }

        /// <summary>
        /// The kind follows the width: a single code becomes previousFilter and anything wider
        /// firstValues; lookups treat both by adding the code's distance from start to value.
        /// </summary>
        internal void InsertResource(ushort start, ushort end, ushort value)
        {
            PublishIcon(start, end,
                (end - start == 0) ? BookmarkDesigner.previousFilter : BookmarkDesigner.firstValues, value);
        }

        /// <summary>
        /// Sorts entries with FormManager.ClonePackage, then compacts in place: last indexes the
        /// entry being grown, index walks the rest, and each entry is either folded into
        /// mappings[last] or copied to the slot after it.
        /// </summary>
        internal void SplitVector()
        {
            // Zero or one entry needs neither sorting nor merging.
            if (mappings.Count <= 1)
            {
                return;
            }

            mappings.Sort(FormManager.ClonePackage);
            int   last = 0;
            int   index = 1;
            FormManager second = mappings[index];
            while (index < mappings.Count)
            {
                // second is read from index 1 once before the loop; when its kind is nextPath,
                // every later entry is copied forward unmerged.
                if (second.InsertNetwork == BookmarkDesigner.nextPath)
                {
                    mappings[last = last + 1] = mappings[index];
                }
                else
                {
                    // Merging is considered only when the next entry's first code directly follows
                    // the grown entry's last code, which the code reads from ToggleBuilder.
                    if (mappings[last].ToggleBuilder + 1 == mappings[index].FreePane)
                    {
                        // Left side is the value the grown entry would give the code just past its
                        // end. E.g. 0x41..0x42 from 5 gives 0x42 - 0x41 + 5 + 1 = 7, so a next
                        // entry with value 7 continues the run.
                        if ((mappings[last].ToggleBuilder - mappings[last].FreePane + mappings[last].SearchDeployment + 1) ==
                            mappings[index].SearchDeployment)
                        {
                            // A single or ranged entry absorbs the next one by becoming
                            // firstValues with a longer span, as long as the whole span stays
                            // within 16383; e.g. 0x41→5 and 0x42→6 become 0x41..0x42 from 5.
                            if ((mappings[last].InsertNetwork == BookmarkDesigner.previousFilter ||
                                 mappings[last].InsertNetwork == BookmarkDesigner.firstValues) &&
                                (mappings[index].ToggleBuilder - mappings[last].FreePane <= 16383))
                            {
                                mappings[last].InsertNetwork = BookmarkDesigner.firstValues;
                                mappings[last].DeleteNetwork = (ushort)(mappings[index].ToggleBuilder - mappings[last].FreePane);
                            }
                            else
                                if ((mappings[last].InsertNetwork == BookmarkDesigner.lockHandle) &&
                                    (mappings[index].InsertNetwork == BookmarkDesigner.previousFilter) &&
                                    (mappings[index].ToggleBuilder - mappings[last].FreePane <= 16383))
                            { // 0x3FFF
                                // A lockHandle run grows by pushing the next single code's value
                                // onto the end of the pool, where lookups read it as the run's
                                // next item; a full pool keeps the entry separate.
                                if (ProcessBookmark(mappings[index].SearchDeployment))
                                {
                                    mappings[last].DeleteNetwork =
                                        (ushort) (mappings[index].ToggleBuilder - mappings[last].FreePane);
                                }
                                else
                                {
                                    mappings[last = last + 1] = mappings[index];
                                }
                            }
                            else
                                    if ((mappings[last].InsertNetwork   == BookmarkDesigner.lockHandle) &&
                                        (mappings[index].InsertNetwork == BookmarkDesigner.firstValues))
                            {
                                // A ranged entry following a lockHandle run is kept as its own
                                // entry.
                                mappings[last = last + 1] = mappings[index];
                            }
                            else
                            {
                                mappings[last = last + 1] = mappings[index];
                            }
                        }
                        else
                        {
                            // Codes are adjacent but values are not contiguous: two single codes
                            // become a lockHandle run whose results are listed in the pool.
                            if ((mappings[last].InsertNetwork == BookmarkDesigner.previousFilter) &&
                                (mappings[index].InsertNetwork == BookmarkDesigner.previousFilter))
                            {
                                // The second push is attempted only if the first one succeeds;
                                // if either fails, the entries stay separate.
                                if (!(ProcessBookmark(mappings[last].SearchDeployment) &&
                                    ProcessBookmark(mappings[index].SearchDeployment)))
                                {
                                    mappings[last = last + 1] = mappings[index];
                                }
                                else
                                {
                                    // SearchDeployment points at the first of the two values just
                                    // pushed (Count - 2). E.g. 0x41→5 and 0x42→9 with an empty
                                    // pool give values [5, 9] and index 0, so OrderServer(0x42)
                                    // returns values[1] = 9.
                                    mappings[last].InsertNetwork = BookmarkDesigner.lockHandle;
                                    mappings[last].DeleteNetwork =
                                        (ushort) (mappings[index].ToggleBuilder - mappings[last].FreePane);
                                    mappings[last].SearchDeployment = (ushort)(values.Count - 2);
                                }
                            }
                            else
                                 if ((mappings[last].InsertNetwork == BookmarkDesigner.lockHandle) &&
                                     (mappings[index].InsertNetwork == BookmarkDesigner.previousFilter) &&
                                     (mappings[index].ToggleBuilder - mappings[last].FreePane <= 16383))
                            {
                                 // 0x3FFF
                                if (ProcessBookmark(mappings[index].SearchDeployment))
                                {
                                    mappings[last].DeleteNetwork =
                                        (ushort)(mappings[index].ToggleBuilder - mappings[last].FreePane);
                                }
                                else
                                {
                                    // A full pool leaves the code as its own previousFilter entry.
                                    mappings[last = last + 1] = mappings[index];
                                }
                            }
                            else
                            {
                                mappings[last = last + 1] = mappings[index];
                            }
                        }
                    }
                    else
                    {
                        // The entry moves to the slot after last; last always stays below index,
                        // so this overwrites only slots already read.
                        mappings[last = last + 1] = mappings[index];
                    }
                }
                index++;
            }
            // Drops the tail left by compaction; e.g. five entries folded into two remove the last
            // three.
            mappings.RemoveRange(last + 1, mappings.Count - last - 1);
        }

        /// <summary>
        /// Grows a code big-endian one byte at a time, up to four bytes, and returns it as soon as
        /// a code-space range declares that byte count and contains it, with length set to the
        /// bytes used.
        /// </summary>
        internal int OrderBuilder(byte[] data, int offset, out int length)
        {
            int code = 0;
            int   rangeIndex;
            // Near the end of data fewer bytes are tried; an offset at or past the end gives a
            // bound of zero or less, so no byte is read.
            int   maxLength = Math.Min(data.Length - offset, 4);
            int byteIndex;
            for (byteIndex = 0; (byteIndex < maxLength); byteIndex++)
            {
                // E.g. bytes 0x81 0x40 give 0x81 after the first pass and 0x8140 after the second;
                // with a two-byte range 0x8140..0x9FFC, the second pass returns 0x8140 with length
                // 2.
                code = (code << 8) | data[byteIndex + offset];
                for (rangeIndex = 0; rangeIndex < codeRanges.Count; rangeIndex++)
                {
                    // The byte-count test stops a short prefix from matching a range meant for
                    // longer codes, even when its numeric value falls inside.
                    if ((codeRanges[rangeIndex].UnregisterConfig == (byteIndex + 1)) && (code >= codeRanges[rangeIndex].FreePane) &&
                        (code <= codeRanges[rangeIndex].DeleteNetwork))
                    {
                        length = byteIndex + 1;
                        return code;
                    }
                }
            }
            // With no match at any length, the result is code 0 with length 1, so an unmatched
            // byte and a real code 0 look the same to the caller.
            length = 1;
            return 0;
        }

        /// <summary>
        /// Binary search for the entry whose FreePane..ToggleBuilder holds code; it relies on the
        /// ordering SplitVector leaves.
        /// </summary>
        internal int OrderServer(int code)
        {
            var  valueIndex = 0;
            int   low = 0;
            int high = mappings.Count - 1;
            while (low <= high)
            {
                int middle = (low + high) >> 1;
                if (code < mappings[middle].FreePane)
                {
                    high = middle - 1;
                }
                else
                {
                    if (code > mappings[middle].ToggleBuilder)
                    {
                        low = middle + 1;
                    }
                    else
                    {
                        // Offset into the entry plus its value: for firstValues and previousFilter
                        // this is the result, for lockHandle a pool index. E.g. entry 0x20..0x7E
                        // from 1 maps 0x41 to 0x41 - 0x20 + 1 = 34.
                        valueIndex = code - mappings[middle].FreePane + mappings[middle].SearchDeployment;
                        if (mappings[middle].InsertNetwork == BookmarkDesigner.lockHandle)
                        {
                            // A pool index outside the list yields -1, the same as a miss.
                            if (valueIndex < 0 || valueIndex >= values.Count)
                            {
                                return -1;
                            }
                            return values[valueIndex];
                        }
                        // nextPath entries carry several results; this single-value lookup reports
                        // them as -1, and ResolveConnection reads them.
                        if (mappings[middle].InsertNetwork == BookmarkDesigner.nextPath)
                        {
                            return -1;
                        }
                        return valueIndex;
                    }
                }
            }
            // A miss in this node defers to the parent chain; -1 when no node holds the code.
            if (this.parent != null)
            {
                return this.parent.OrderServer(code);
            }
            return -1;
        }

        /// <summary>
        /// Same search as OrderServer, but it writes into results and returns how many it wrote, 0
        /// for a miss; the length of results caps the count.
        /// </summary>
        internal int ResolveConnection(int code, int[] results)
        {
            int   i;
            int   low, valueIndex, offset;
            low = 0;
            int high = mappings.Count - 1;
            while (low <= high)
            {
                int middle = (low + high) >> 1;
                if (code < mappings[middle].FreePane)
                {
                    high = middle - 1;
                }
                else
                {
                    if (code > mappings[middle].ToggleBuilder)
                    {
                        low = middle + 1;
                    }
                    else
                    {
                        valueIndex = code - mappings[middle].FreePane + mappings[middle].SearchDeployment;
                        if (mappings[middle].InsertNetwork == BookmarkDesigner.lockHandle)
                        {
                            if (valueIndex < 0 || valueIndex >= values.Count || results.Length < 1)
                            {
                                return 0;
                            }
                            results[0] = values[valueIndex];
                            return 1;
                        }
                        else
                            if (mappings[middle].InsertNetwork == BookmarkDesigner.nextPath)
                            {
                                // For nextPath, SearchDeployment points at a length-prefixed block
                                // in the pool: values[offset] is the count and the results follow
                                // it.
                                offset = mappings[middle].SearchDeployment;
                                if (offset < 0 || offset >= values.Count)
                                {
                                    return 0;
                                }
                                // The count is cut to what the pool holds after the prefix and to
                                // the length of results; e.g. values [7, 3, 10, 11, 12] at offset
                                // 1 give 10, 11, 12, or only 10 and 11 with a two-slot results.
                                int resultCount = Math.Min(Math.Min((int) values[offset], values.Count - offset - 1), results.Length);
                                for (i = 0; i < resultCount; i++)
                                {
                                    results[i] = values[offset + i + 1];
                                }
                                return resultCount;
                            }
                            else
                            {
                                results[0] = valueIndex;
                                return 1;
                            }
                    }
                }
            }
            if (this.parent != null)
            {
                return this.parent.ResolveConnection(code, results);
            }
            return 0;
        }

        /// <summary>
        /// Builds a node that maps every code 0..65535 to itself: one code-space range of byteCount
        /// bytes spans all codes, and one mapping from value 0 covers them.
        /// </summary>
        internal static TreeNodeList UpdatePath(bool flag, int byteCount)
        {
            TreeNodeList treeList;
            treeList = new TreeNodeList();
            // The name is one fixed string plus a suffix chosen by flag.
            treeList.ToggleBuilder = ComponentLoader.AttachToolbar(144) + (!(flag) ? ComponentLoader.AttachToolbar(163) : ComponentLoader.AttachToolbar(166));
            treeList.SearchDeployment = flag;
            treeList.ClonePackage.Add(new ServerStream((ushort) byteCount, 0, 65535));
            //0xFFFF
            treeList.InsertResource(0, 65535, 0);
            treeList.SplitVector();
            return treeList;
        }

        /// <summary>
        /// Scans tokens from the stream's decoded content. Marker tokens open and close code-space,
        /// single-code and range sections, and tokens inside a section collect in numbers as
        /// (value, token length) pairs until a full entry is available.
        /// </summary>
        internal static TreeNodeList ChangeDrive(PdfCosStream stream)
        {
            TreeNodeList treeList = new TreeNodeList();
            treeList.SearchDeployment = true;

            byte[] buffer = new byte[16384];

            bool inSingle = false;
            bool   inRange = false;
            bool   inCodespace = false;

            PdfBlockStream blockStream = stream.DecodedStream as PdfBlockStream;
            bool   done = false;
            int length = 0;
            int count = 0;
            var   numbers = new ushort[128];
            ClientList tokenizer = new ClientList(blockStream);
            PaneSettings tokenType = PaneSettings.previousNames;

            while (!done)
            {
                length = tokenizer.DisconnectPartition(buffer, out tokenType);
                // A negative length or the previousNames type ends the scan; entries gathered so
                // far are still sorted and returned.
                if ((length < 0) || (tokenType == PaneSettings.previousNames))
                {
                    done = true;
                    break;
                }
                // Tokens are compared as trimmed UTF-8 text against fixed marker strings.
                string token = Encoding.UTF8.GetString(buffer, 0, length).Trim();
                if (token == ComponentLoader.AttachToolbar(169))
                {
                    inCodespace = true;
                    // Each section marker resets count, so a pair left unfinished by an earlier
                    // section does not shift the next entry.
                    count = 0;
                    continue;
                }
                if (token == ComponentLoader.AttachToolbar(208))
                {
                    inCodespace = false;
                    continue;
                }
                if (token == ComponentLoader.AttachToolbar(243))
                {
                    inSingle = true;
                    count = 0;
                    continue;
                }
                if (token == ComponentLoader.AttachToolbar(268))
                {
                    inRange = true;
                    count = 0;
                    continue;
                }
                if (token == ComponentLoader.AttachToolbar(295))
                {
                    inSingle = false;
                    continue;
                }
                if (token == ComponentLoader.AttachToolbar(316))
                {
                    inRange = false;
                    continue;
                }
                if (inCodespace)
                {
                    // Code-space tokens are always read as raw bytes: numbers[0] and numbers[1]
                    // hold the low bound and its length, and numbers[2] holds the high bound.
                    numbers[count++] = ChangeMenu(buffer, length);
                    numbers[count++] = (ushort) length;
                    if (count == 4)
                    {
                        // The low bound's byte length is passed first, where UpdatePath passes its
                        // byte count; e.g. one-byte tokens 0x00 and 0xFF give a one-byte range
                        // 0..255.
                        treeList.ClonePackage.Add(new ServerStream(numbers[1], numbers[0], numbers[2]));
                        count = 0;
                    }
                    continue;
                }
                if (inSingle || inRange)
                {
                    // Tokens of type firstSession are taken as raw bytes through ChangeMenu; any
                    // other type is parsed as decimal digits by GeneratePlugin.
                    if (tokenType == PaneSettings.firstSession)
                    {
                        numbers[count++] = ChangeMenu(buffer, length);
                    }
                    else
                    {
                        numbers[count++] = (ushort) GeneratePlugin(buffer, length);
                    }
                    numbers[count++] = (ushort) length;
                    if (count == 4)
                    {
                        if (inSingle)
                        {
                            // After two tokens, a single section has its code and value, recorded
                            // as one previousFilter entry.
                            treeList.PublishIcon(numbers[0], numbers[0], BookmarkDesigner.previousFilter, numbers[2]);
                            count = 0;
                        }
                        else
                            if (!(inRange))
                        {
                            count = 0;
                        }
                    }
                    // A range section fills six slots: low code, high code and starting value,
                    // each with its length.
                    if (count == 6)
                    {
                        if (inRange)
                        {
                            // E.g. codes 0x20 and 0x7E with value 1 map 0x20 to 1 through 0x7E to
                            // 95.
                            treeList.PublishIcon(numbers[0], numbers[2], BookmarkDesigner.firstValues, numbers[4]);
                        }
                        count = 0;
                    }
                }
            }
            // Sorting and merging run once, after every entry is in.
            treeList.SplitVector();
            return treeList;
        }

        /// <summary>
        /// Read and parse next token from stream
        /// </summary>
        /// <param name="stream">Source stream</param>
        /// <param name="buffer">Destination buffer</param>
        /// <returns>Token length</returns>
        private static int ResolveMenu(Stream stream, byte[] buffer)
        {
            int   length = 0;
            int   value = 0;
            bool   started = false;

            // Leading space, LF, CR and tab bytes are skipped; the first such byte after the token
            // ends it and is consumed. Reading also stops at end of stream or when buffer is full,
            // so 0 comes back when the stream ends before any token byte.
            while (length < buffer.Length)
            {
                value = stream.ReadByte();
                if (value == -1)
                {
                    break;
                }
                if (value == 32 || value == 10 || value == 13 || value == 9)
                {
                    if (started)
                    {
                        break;
                    }
                    continue;
                }
                buffer[length++] = (byte) value;
                started = true;
            }
            return length;
        }

        /// <summary>
        /// Convert one or two bytes to number (0..65535)
        /// </summary>
        /// <param name="buffer">Token bytes</param>
        /// <param name="length">Token length</param>
        /// <returns>Number</returns>
        private static ushort ChangeMenu(byte[] buffer, int length)
        {
            // Lengths other than 1 or 2 yield 0; e.g. bytes 0x12 0x34 give 256 * 18 + 52 = 4660.
            ushort value = 0;
            if (length == 1)
            {
                value = buffer[0];
            }
            else
                if (length == 2)
            {
                value = (ushort)((256 * buffer[0] + buffer[1]));
            }
            return value;
        }

        /// <summary>
        /// Convert decimal digits to number
        /// </summary>
        /// <param name="buffer">Token bytes</param>
        /// <param name="length">Token length</param>
        /// <returns>Number</returns>
        private static int GeneratePlugin(byte[] buffer, int length)
        {
            // Digits are weighted from the rightmost, each byte minus 48; e.g. "407" gives 7 + 0 *
            // 10 + 4 * 100.
            int   value = 0;
            int   factor = 1;
            for (int i = length - 1; (i >= 0); i--)
            {
                value += ((buffer[i] - 48) * factor);
                factor *= 10;
            }
            return value;
        }

        /// <summary>
        /// Returns the builder for a fixed name; unknown names throw NotSupportedException with the
        /// name in the message.
        /// </summary>
        internal static TreeNodeList AllocateConfig(string name)
        {
            // The hash only narrows the choice, and each case still compares the whole name, so a
            // different name sharing a hash falls through to the exception. PrintForm,
            // OpenOutline, RebuildEditor, DisableTreeNode and BuildControl each serve two names.
            switch (FileAttribute.SearchPlugin(name))
            {
                case 4263314825U:
                    if (name == ComponentLoader.AttachToolbar(339))
                    {
                        return SelectBookmark();
                    }
                    break;

                case 1582044006:
                    if (name == ComponentLoader.AttachToolbar(372))
                    {
                        return OrderSymbol();
                    }
                    break;

                case 2486247263U:
                    if (name == ComponentLoader.AttachToolbar(403))
                    {
                        return PrintForm();
                    }
                    break;

                case 2853211756U:
                    if (name == ComponentLoader.AttachToolbar(440))
                    {
                        return PrintForm();
                    }
                    break;

                case 2044433993:
                    if (name == ComponentLoader.AttachToolbar(477))
                    {
                        return AllocateVector();
                    }
                    break;

                case 670269791:
                    if (name == ComponentLoader.AttachToolbar(514))
                    {
                        return ExitReference();
                    }
                    break;

                case 727162453:
                    if (name == ComponentLoader.AttachToolbar(539))
                    {
                        return OpenOutline();
                    }
                    break;

                case 492275787:
                    if (name == ComponentLoader.AttachToolbar(564))
                    {
                        return OpenOutline();
                    }
                    break;

                case 1666120111:
                    if (name == ComponentLoader.AttachToolbar(589))
                    {
                        return SearchOutline();
                    }
                    break;

                case 4276642653U:
                    if (name == ComponentLoader.AttachToolbar(616))
                    {
                        return ReplaceGroup();
                    }
                    break;

                case 2578414776U:
                    if (name == ComponentLoader.AttachToolbar(645))
                    {
                        return ResolvePlugin();
                    }
                    break;

                case 3515917100U:
                    if (name == ComponentLoader.AttachToolbar(676))
                    {
                        return IncreaseDockingPane();
                    }
                    break;

                case 3885024718U:
                    if (name == ComponentLoader.AttachToolbar(703))
                    {
                        return FreeServer();
                    }
                    break;

                case 665989503:
                    if (name == ComponentLoader.AttachToolbar(730))
                    {
                        return CloseQueue();
                    }
                    break;

                case 2616882323U:
                    if (name == ComponentLoader.AttachToolbar(759))
                    {
                        return RebuildEditor();
                    }
                    break;

                case 2331790659U:
                    if (name == ComponentLoader.AttachToolbar(780))
                    {
                        return RebuildEditor();
                    }
                    break;

                case 858053874U:
                    if (name == ComponentLoader.AttachToolbar(803))
                    {
                        return DisableTreeNode();
                    }
                    break;

                case 1160051016U:
                    if (name == ComponentLoader.AttachToolbar(820))
                    {
                        return DisableTreeNode();
                    }
                    break;

                case 119755987:
                    if (name == ComponentLoader.AttachToolbar(837))
                    {
                        return ReplaceStream();
                    }
                    break;

                case 623084557:
                    if (name == ComponentLoader.AttachToolbar(858))
                    {
                        return CopyWindow();
                    }
                    break;

                case 3000590789U:
                    if (name == ComponentLoader.AttachToolbar(879))
                    {
                        return BuildControl();
                    }
                    break;

                case 3302587931U:
                    if (name == ComponentLoader.AttachToolbar(908))
                    {
                        return GenerateAction();
                    }
                    break;

                case 812699211:
                    if (name == ComponentLoader.AttachToolbar(937))
                    {
                        return DeployToolbox();
                    }
                    break;

                case 447284496:
                    if (name == ComponentLoader.AttachToolbar(972))
                    {
                        return BuildControl();
                    }
                    break;

                case 1841403943:
                    if (name == ComponentLoader.AttachToolbar(1003))
                    {
                        return ConnectView();
                    }
                    break;

                case 1142403802:
                    if (name == ComponentLoader.AttachToolbar(1028))
                    {
                        return TestDirectory();
                    }
                    break;

                case 927157739:
                    if (name == ComponentLoader.AttachToolbar(1049))
                    {
                        return ShowToolbox();
                    }
                    break;

                case 100171260:
                    if (name == ComponentLoader.AttachToolbar(1074))
                    {
                        return ConnectCommand();
                    }
                    break;

                case 3667469633U:
                    if (name == ComponentLoader.AttachToolbar(1103))
                    {
                        return ViewForm();
                    }
                    break;
            }
            // Reached by every name that matched no case; a new builder needs both a hash case and
            // its exact name check.
            throw new NotSupportedException(ComponentLoader.AttachToolbar(1130) + name + ComponentLoader.AttachToolbar(1149));
        }
    }
}
