/*
 * Builds and queries a map from character codes to CIDs. ProcessFunction reads a cmap stream token
 * by token into codespace ranges and CID ranges, JoinMenu builds an identity map, and AddContext
 * returns a predefined map by name. Ranges enter through RebuildIcon or AllocateStream, which cap
 * each range at 16384 codes, and ResolveDeployment then sorts and merges them, moving scattered
 * single mappings into the shared cidsvector. To look up text, BuildAspect cuts one code of 1 to 4
 * bytes using the codespace ranges, then TestNetwork or ConnectView binary-search the sorted
 * ranges and fall back to the parent map. ResolveDeployment must run after the last range is added
 * and before any lookup, because the search depends on the order it leaves.
 */
using MivaFen.Core.Cos;
using System.Collections.Generic;
using System;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Represents a class allowing to work with char mapping.
    /// </summary>
    internal partial class PageConverter
    {
        /// <summary>
        /// Name of the map; JoinMenu and the FormatAssembly setter assign it, while ProcessFunction
        /// leaves it unset.
        /// </summary>
        string cmapName;
        /// <summary>
        /// Map that TestNetwork and ConnectView consult when no range here holds the code; null
        /// ends the chain.
        /// </summary>
        PageConverter parent;
        /// <summary>
        /// ProcessFunction sets this to true for every parsed stream; JoinMenu takes it from its
        /// argument.
        /// </summary>
        bool vertical;
        /// <summary>
        /// Codespace ranges that BuildAspect tests to decide how many bytes make up one code.
        /// </summary>
        List<SelectionTable> codespaceRanges;
        /// <summary>
        /// Code-to-CID ranges; TestNetwork and ConnectView binary-search them, so they must be in
        /// the order ResolveDeployment leaves.
        /// </summary>
        List<ConnectionStream> cids;
        /// <summary>
        /// Shared CID storage for indirect and one-to-many ranges, addressed through each range's
        /// FindMenu; SortActivator keeps it to 65536 entries so every index fits in a ushort.
        /// </summary>
        List<ushort> cidsvector;

        /// <summary>
        /// Initializes new instance of char mapping object.
        /// </summary>
        internal PageConverter()
        {
            // All lists start empty, so a new map resolves nothing and its lookups fall straight
            // through to the parent.
            this.codespaceRanges = new List<SelectionTable>();
            this.cids = new List<ConnectionStream>();
            this.cidsvector = new List<ushort>();
        }

        /// <summary>
        /// Gets or sets cmap name.
        /// </summary>
        internal string FormatAssembly
        {
            get { return this.cmapName; }
            set { this.cmapName = value; }
        }

        /// <summary>
        /// Gets or sets parent cmap.
        /// </summary>
        internal PageConverter IncreaseServer
        {
            get { return parent; }
            set { parent = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether char mapping is vertical.
        /// </summary>
        internal bool FindMenu
        {
            get { return this.vertical; }
            set { this.vertical = value; }
        }

        /// <summary>
        /// Gets list if codespace ranges.
        /// </summary>
        internal List<SelectionTable> ShowBuilder
        {
            // Returns the live list, so entries added by callers, as JoinMenu and ProcessFunction
            // do, take effect in BuildAspect at once.
            get { return this.codespaceRanges; }
        }

        /// <summary>
        /// Gets list of cid ranges.
        /// </summary>
        internal List<ConnectionStream> SearchToolbox
        {
            // Live list; ranges added here directly skip the splitting in AllocateStream and still
            // need ResolveDeployment before lookups.
            get { return this.cids; }
        }

        /// <summary>
        /// Gets vector of cids. 
        /// </summary>
        internal List<ushort> CloneVector
        {
            // Ranges refer to positions in this vector, so inserting or removing entries would
            // shift the CIDs of indirect and one-to-many ranges.
            get { return this.cidsvector; }
        }

        /// <summary>
        /// Add cids to the vector of cids. Returns false if unable to do.
        /// </summary>
        /// <param name="cid">The cid.</param>
        /// <returns></returns>
        private bool SortActivator(ushort cid)
        {
            // The cap keeps every index handed out within ushort range; callers treat false as a
            // signal to keep the range unmerged.
            if (this.cidsvector.Count >= 65536)
                return false;

            this.cidsvector.Add(cid);
            return true;
        }

        /// <summary>
        /// Adds cid range.
        /// </summary>
        /// <param name="start">Start code.</param>
        /// <param name="end">End code.</param>
        /// <param name="mode">Range mode.</param>
        /// <param name="cid">Target cid.</param>
        internal void AllocateStream(ushort start, ushort end, AssistantSite mode, ushort cid)
        {
            // Reversed bounds add nothing.
            if (start > end)
                return;

            // Spans of more than 16383 are split recursively. For start 0, end 40000 and cid 0
            // this yields (0, 16383, cid 0), (16383, 32766, cid 16383) and (32766, 40000, cid
            // 32766); each later part starts on the code the part before it ends on.
            if (end - start > 16383)
            {
                this.AllocateStream(start, (ushort)(start + 16383), mode, cid);
                this.AllocateStream((ushort)(start + 16383), end, mode, (ushort)(cid + 16383));
            }
            else
            {
                ConnectionStream cidrange = new ConnectionStream();
                cidrange.OrderQueue = start;
                // EditAction stores the offset from start, not the end code, so a single code
                // stores 0 here and the split above keeps it at most 16383.
                cidrange.EditAction = (ushort)(end - start);
                cidrange.IncreaseServer = mode;
                // For direct ranges FindMenu is the CID of the start code; ResolveDeployment may
                // later replace it with a cidsvector index.
                cidrange.FindMenu = cid;
                this.cids.Add(cidrange);
            }
        }

        /// <summary>
        /// Adds cid range.
        /// </summary>
        /// <param name="start">Start code.</param>
        /// <param name="end">End code.</param>
        /// <param name="cid">Target cid.</param>
        internal void RebuildIcon(ushort start, ushort end, ushort cid)
        {
            ushort localStart = start;
            ushort localEnd = end;
            // Equal bounds mean one code and mode 0 (single); any wider span gets mode 1
            // (multiple), cast straight to AssistantSite.
            int localEndOffset = end - start;
            int mode = 0; // single
            if (localEndOffset != 0)
            {
                mode = 1; // multiple
            }

            // Goes through AllocateStream so long spans are still split into pieces of at most
            // 16384 codes.
            this.AllocateStream(localStart, localEnd, (AssistantSite)mode, cid);
        }

        /// <summary>
        /// Tries to decrease number of ranges in char collection.
        /// </summary>
        internal void ResolveDeployment()
        {
            // With no range or one range there is nothing to merge; the check also guards the read
            // of cids[1] below.
            if (this.cids.Count <= 1)
                return;

            // sort ranges
            this.cids.Sort(new System.Comparison<ConnectionStream>(ConnectionStream.ShowBuilder));
            // indexer is the slot of the last kept range and index the range being read; merged
            // ranges are absorbed into cids[indexer], and every kept range is copied to ++indexer,
            // compacting the list in place.
            int indexer = 0;

            int index = 1;
            ConnectionStream rangeB = this.cids[index];

            // compares current with next range, merges if possible, and deletes the next one
            for (; index < this.cids.Count; index++)
            {
                // One-to-many ranges are never merged; they are copied forward unchanged.
                if (this.cids[index].IncreaseServer == AssistantSite.generatorAvailable)
                {
                    this.cids[++indexer] = this.cids[index];
                    continue;
                }

                // A merge is only tried when the next range starts right after the kept range's
                // FormatAssembly, which the loop treats as the kept range's last code.
                if (this.cids[indexer].FormatAssembly + 1 == this.cids[index].OrderQueue)
                {
                    // Checks that the CIDs also continue: the kept start CID plus its span plus 1.
                    // For single codes 0x41→5 then 0x42→6 (span 0) this is 5 + 0 + 1 = 6, so it
                    // passes; for 0x42→9 it fails and the else branch runs.
                    if ((this.cids[indexer].FormatAssembly - this.cids[indexer].OrderQueue + this.cids[indexer].FindMenu + 1) == this.cids[index].FindMenu)
                    {
                        // Two direct ranges with continuous CIDs become one colorInitialized
                        // range, provided the joined span stays within 16383, the same limit
                        // AllocateStream keeps.
                        if (this.cids[indexer].IncreaseServer == AssistantSite.lineSet || this.cids[indexer].IncreaseServer == AssistantSite.colorInitialized)
                        {
                            if ((this.cids[index].FormatAssembly - this.cids[indexer].OrderQueue) <= 16383) // 2^14 -1
                            {
                                this.cids[indexer].IncreaseServer = AssistantSite.colorInitialized;
                                this.cids[indexer].EditAction = (ushort)(this.cids[index].FormatAssembly - this.cids[indexer].OrderQueue);
                                continue;
                            }
                        }

                        // An indirect range absorbs a following single code by appending that
                        // code's CID to cidsvector and widening its span; if the vector is full,
                        // the single code stays as its own range.
                        if (this.cids[indexer].IncreaseServer == AssistantSite.cancelInitialized)
                        {
                            if (this.cids[index].IncreaseServer == AssistantSite.lineSet)
                            {
                                if ((this.cids[index].FormatAssembly - this.cids[indexer].OrderQueue) <= 16383)// 2^14 -1
                                {
                                    if (this.SortActivator(this.cids[index].FindMenu))
                                    {
                                        this.cids[indexer].EditAction = (ushort)(this.cids[index].FormatAssembly - this.cids[indexer].OrderQueue);
                                        continue;
                                    }
                                    else
                                    {
                                        this.cids[++indexer] = this.cids[index];
                                        continue;
                                    }
                                }
                            }
                        }

                        // A colorInitialized range after an indirect one always stays separate.
                        if (this.cids[indexer].IncreaseServer == AssistantSite.cancelInitialized)
                        {
                            if (this.cids[index].IncreaseServer == AssistantSite.colorInitialized)
                            {
                                this.cids[++indexer] = this.cids[index];
                                continue;
                            }
                        }

                        // Any other pair with continuous CIDs is kept as two ranges.
                        this.cids[++indexer] = this.cids[index];
                    }
                    else
                    {
                        // Two adjacent single codes with unrelated CIDs become one
                        // cancelInitialized range. For 0x41→5 and 0x42→9 with n entries already
                        // stored, the vector gets 5 at n and 9 at n+1, and the range 0x41..0x42
                        // gets FindMenu n.
                        if (this.cids[indexer].IncreaseServer == AssistantSite.lineSet)
                        {
                            if (this.cids[index].IncreaseServer == AssistantSite.lineSet) // create indirect range
                            {
                                // The non-short-circuit & makes both SortActivator calls run even
                                // when the first one fails.
                                if (this.SortActivator(this.cids[indexer].FindMenu) & this.SortActivator(this.cids[index].FindMenu))
                                {
                                    this.cids[indexer].IncreaseServer = AssistantSite.cancelInitialized;
                                    this.cids[indexer].EditAction = (ushort)(this.cids[index].FormatAssembly - this.cids[indexer].OrderQueue);
                                    // Count - 2 is the position of the first of the two CIDs just
                                    // appended.
                                    this.cids[indexer].FindMenu = (ushort)(this.cidsvector.Count - 2);
                                    continue;
                                }
                                else
                                {
                                    this.cids[++indexer] = this.cids[index];
                                    continue;
                                }
                            }
                        }
                        // As in the branch above, an indirect range keeps absorbing single codes
                        // by appending their CIDs, as long as the joined span is at most 16383.
                        if (this.cids[indexer].IncreaseServer == AssistantSite.cancelInitialized)
                        {
                            if (this.cids[index].IncreaseServer == AssistantSite.lineSet)
                            {
                                if ((this.cids[index].FormatAssembly - this.cids[indexer].OrderQueue) <= 16383)// 2^14 -1
                                {
                                    if (this.SortActivator(this.cids[index].FindMenu))
                                    {
                                        this.cids[indexer].EditAction = (ushort)(this.cids[index].FormatAssembly - this.cids[indexer].OrderQueue);
                                        continue;
                                    }
                                    else
                                    {
                                        this.cids[++indexer] = this.cids[index];
                                        continue;
                                    }
                                }
                            }
                        }

                        this.cids[++indexer] = this.cids[index];
                    }
                }
                else
                {
                    // Ranges that are not adjacent in code are kept as they are.
                    this.cids[++indexer] = this.cids[index];
                }
            }
            // Drops the slots past indexer that the in-place compaction left behind.
            this.cids.RemoveRange(indexer + 1, this.cids.Count - indexer - 1);
        }

        /// <summary>
        /// Decodes character code.
        /// </summary>
        /// <param name="bytes">Array representing encoded text.</param>
        /// <param name="index">Offset of the character code. </param>
        /// <param name="bytecount">Bytes count in character code.</param>
        /// <returns></returns>
        internal int BuildAspect(byte[] bytes, int index, out int bytecount)
        {
            int result = 0;
            // Reads at most 4 bytes and never past the end of the array; if index is at or past
            // the end, the loop does not run.
            int indexer = System.Math.Min(bytes.Length - index, 4); // maximum code length 4 bytes
            for (int i = 0; i < indexer; i++)
            {
                // Bytes are combined big-endian, and after each byte only codespace ranges of
                // exactly that length are tested, so the shortest matching length wins. For bytes
                // 0x81 0x40 and a two-byte range 0x8140..0x9FFC, 0x81 matches no one-byte range,
                // then 0x8140 matches and bytecount becomes 2.
                result = (result << 8) | bytes[i + index];

                for (int r = 0; r < this.codespaceRanges.Count; r++)
                {
                    // CloseLine is compared as the code length in bytes; ProcessFunction fills it
                    // from the byte count of the range's low bound.
                    if (this.codespaceRanges[r].CloseLine == i + 1)
                    {
                        if (result >= this.codespaceRanges[r].OrderQueue && result <= this.codespaceRanges[r].EditAction)
                        {
                            bytecount = i + 1;
                            return result;
                        }
                    }
                }
            }

            // An unmatched input yields code 0 with bytecount 1, so callers still move forward; a
            // return of 0 can therefore also mean that nothing matched.
            bytecount = 1; // code not found will read single byte
            return 0;
        }

        /// <summary>
        /// Gets cid mapped to character code.
        /// </summary>
        /// <param name="charCode"></param>
        /// <returns></returns>
        internal int TestNetwork(int charCode)
        {
            // Binary search over cids in the order ResolveDeployment left them, treating each
            // range as OrderQueue through FormatAssembly.
            int lowerBound = 0;
            int upperBound = this.cids.Count - 1;
            while (lowerBound <= upperBound)
            {
                int pivot = (lowerBound + upperBound) >> 1;

                if (charCode < this.cids[pivot].OrderQueue)
                {
                    upperBound = pivot - 1;
                    continue;
                }

                if (charCode > this.cids[pivot].FormatAssembly)
                {
                    lowerBound = pivot + 1;
                    continue;
                }

                // The offset within the range plus FindMenu gives the CID itself for direct ranges
                // and a cidsvector position for indirect ones. For a direct range 0x20..0x7E
                // starting at CID 1, code 0x41 gives 0x41 - 0x20 + 1 = 34.
                int index = charCode - this.cids[pivot].OrderQueue + this.cids[pivot].FindMenu;
                if (this.cids[pivot].IncreaseServer == AssistantSite.cancelInitialized)
                {
                    return this.cidsvector[index];
                }
                else if (this.cids[pivot].IncreaseServer == AssistantSite.generatorAvailable)
                {
                    // A one-to-many range cannot be reported as one CID, so -1 is returned;
                    // ConnectView returns all of its CIDs.
                    return -1;
                }
                else
                {
                    return index;
                }


            }

            // Codes outside every range are passed up the parent chain; -1 means unmapped.
            return this.parent != null ? this.parent.TestNetwork(charCode) : -1;
        }

        /// <summary>
        /// Gets cids mapped to character code.
        /// </summary>
        /// <param name="charCode"></param>
        /// <param name="target"></param>
        /// <returns></returns>
        internal int ConnectView(int charCode, int[] target)
        {
            // Same search as TestNetwork, but CIDs are written into target and their count is
            // returned; target must be long enough for the longest one-to-many list.
            int lowerBound = 0;
            int upperBound = this.cids.Count - 1;
            while (lowerBound <= upperBound)
            {
                int pivot = (lowerBound + upperBound) >> 1;

                if (charCode < this.cids[pivot].OrderQueue)
                {
                    upperBound = pivot - 1;
                    continue;
                }

                if (charCode > this.cids[pivot].FormatAssembly)
                {
                    lowerBound = pivot + 1;
                    continue;
                }

                int index = charCode - this.cids[pivot].OrderQueue + this.cids[pivot].FindMenu;
                if (this.cids[pivot].IncreaseServer == AssistantSite.cancelInitialized)
                {
                    target[0] = this.cidsvector[index];
                    return 1;
                }
                else if (this.cids[pivot].IncreaseServer == AssistantSite.generatorAvailable)
                {
                    // For one-to-many ranges FindMenu points at a count n in cidsvector followed
                    // by n CIDs, and the offset of charCode within the range is not used. Entries
                    // 2, 7, 8 at that position give target {7, 8} and a result of 2.
                    int vindex = this.cids[pivot].FindMenu;
                    for (int i = 0; i < this.cidsvector[vindex]; i++)
                    {
                        target[i] = this.cidsvector[vindex + i + 1];
                    }
                    return this.cidsvector[vindex];
                }
                else
                {
                    target[0] = index;
                    return 1;
                }
            }

            // With no parent, 0 means no CIDs were found.
            return this.parent != null ? this.parent.ConnectView(charCode, target) : 0; 
        }

        /// <summary>
        /// Creates identity char mapping.
        /// </summary>
        /// <param name="vertical">if set to <c>true</c> [vertical].</param>
        /// <param name="codeLength">The character code length in bytes.</param>
        /// <returns></returns>
        internal static PageConverter JoinMenu(bool vertical, int codeLength)
        {
            PageConverter incumbent = new PageConverter();
            incumbent.cmapName = "Identity-" + (vertical ? "H" : "V");
            incumbent.vertical = vertical;
            // One codespace covering 0..65535 at codeLength bytes; for codeLength 2 every two-byte
            // value falls inside it, so BuildAspect always takes two bytes.
            incumbent.ShowBuilder.Add(new SelectionTable((ushort)codeLength, ushort.MinValue, ushort.MaxValue));
            // Maps code n to CID n; AllocateStream splits the 65536 codes into five ranges
            // starting at 0, 16383, 32766, 49149 and 65532, each with a CID equal to its start.
            incumbent.RebuildIcon(ushort.MinValue, ushort.MaxValue, ushort.MinValue);
            // Run before returning so lookups find the ranges in the order they need.
            incumbent.ResolveDeployment();
            return incumbent;
        }

        /// <summary>
        /// Decodes a stream representing char mapping.
        /// </summary>
        /// <param name="stream">Cmap stream.</param>
        /// <returns></returns>
        internal static PageConverter ProcessFunction(PdfCosStream stream)
        {
            PageConverter result = new PageConverter();
            // Every parsed map is marked vertical, whatever the stream contains.
            result.vertical = true;
            // Token buffer; a token can use at most 16384 bytes.
            byte[] bytes = new byte[16384]; // 2^14
            bool inCidChar = false;
            bool inCidRange = false;
            bool inCodeSpace = false;
            // IconHelper reads from the decoded stream; the as cast yields null when that stream
            // is not a PdfBlockStream.
            IconHelper charStream = new IconHelper(stream.DecodedStream as MivaFen.Core.PdfBlockStream);
            bool eof = false;
            int charLength = 0;
            int count = 0;
            // Holds the current entry's values, each followed by its byte count: codespace and
            // cidchar entries fill 4 slots and cidrange entries 6, so only the first six slots are
            // ever used.
            ushort[] c = new ushort[128];
            ComponentFactory token = ComponentFactory.addressPosition;

            while (eof == false)
            {
                // SearchToolbox fills bytes with the next token and reports its kind in token; a
                // negative length or the addressPosition kind ends the loop.
                charLength = charStream.SearchToolbox(bytes, out token);
                if (charLength < 0 || token == ComponentFactory.addressPosition)
                {
                    eof = true;
                    break;
                }

                // Keywords are matched after UTF-8 decoding and trimming; each begin keyword
                // resets count, so a partial entry left over from before is dropped.
                string command = System.Text.Encoding.UTF8.GetString(bytes, 0, charLength).Trim();

                if (command == "begincodespacerange")
                {
                    inCodeSpace = true;
                    count = 0;
                    continue;
                }

                if (command == "endcodespacerange")
                {
                    inCodeSpace = false;
                    continue;
                }

                if (command == "begincidchar")
                {
                    inCidChar = true;
                    count = 0;
                    continue;
                }

                if (command == "begincidrange")
                {
                    inCidRange = true;
                    count = 0;
                    continue;
                }

                if (command == "endcidchar")
                {
                    inCidChar = false;
                    continue;
                }

                if (command == "endcidrange")
                {
                    inCidRange = false;
                    continue;
                }

                // The bounds arrive as two tokens: c[0] low, c[1] its byte count, c[2] high, c[3]
                // its byte count. The range is stored with the low bound's byte count as its code
                // length.
                if(inCodeSpace)
                {
                    c[count++] = PageConverter.CloseResource(bytes, charLength);
                    c[count++] = (ushort)charLength;
                    if (count == 4)
                    {
                        result.ShowBuilder.Add(new SelectionTable((ushort)c[1], (ushort)c[0], (ushort)c[2]));
                        count = 0;
                    }
                    continue;
                }

                // Tokens of kind previousVariable are codes read from their bytes by
                // CloseResource; other tokens are decimal CIDs parsed by DisableDomain. Either
                // way, the token's byte count is stored after its value.
                if (inCidChar || inCidRange)
                {
                    if (token == ComponentFactory.previousVariable)
                    {
                        c[count++] = PageConverter.CloseResource(bytes, charLength);
                    }
                    else
                    {
                        c[count++] = (ushort)PageConverter.DisableDomain(bytes, charLength);
                    }
                    c[count++] = (ushort)charLength;
                    if (count == 4)
                    {
                        if (inCidChar)
                        {
                            // A cidchar entry is a code followed by a CID, at c[0] and c[2],
                            // stored as a one-code lineSet range.
                            result.AllocateStream(c[0], c[0], AssistantSite.lineSet, c[2]);
                            count = 0;
                        }
                        else if (!inCidRange) // in none
                        {
                            count = 0;
                        }
                    }

                    if (count == 6)
                    {
                        // A cidrange entry is low, high and CID at c[0], c[2] and c[4], stored as
                        // one colorInitialized range; AllocateStream splits it if it spans more
                        // than 16384 codes.
                        if (inCidRange)
                        {
                            result.AllocateStream(c[0], c[2], AssistantSite.colorInitialized, c[4]);
                        }
                        count = 0;
                    }

                    continue;
                }
            }

            // Sorts and merges once, after all entries are read, as the lookups require.
            result.ResolveDeployment();

            return result;
        }

        /// <summary>
        /// Reads text token.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="buffer"></param>
        /// <returns></returns>
        private static int FreeDeployment(System.IO.Stream stream, byte[] buffer)
        {
            // Reads one whitespace-separated token into buffer and returns its length: leading
            // space, LF, CR and tab are skipped, and the token ends at the next of these, at the
            // end of the stream, or when the buffer is full.
            int index = 0;
            int character = 0;
            bool data = false;
            while (index < buffer.Length)
            {
                character = stream.ReadByte();

                // break at the end of the stream
                if (character == -1)
                {
                    break;
                }

                // break at white texts
                if (character == 0x20 || character == 0xA || character == 0xD || character == 0x9)
                {
                    if (data)
                    {
                        // The whitespace byte that ends the token has already been read from the
                        // stream and is not kept.
                        break;
                    }
                    else
                    {
                        continue; // skip to next character
                    }
                }

                buffer[index++] = (byte)character;
                data = true;
            }
            // A return of 0 means the stream ended before any non-whitespace byte.
            return index;
        }

        /// <summary>
        /// Gets character code.
        /// </summary>
        /// <param name="source">Encoded text.</param>
        /// <param name="bytes">Number of bytes used to represent code.</param>
        /// <returns></returns>
        private static ushort CloseResource(byte[] source, int bytes)
        {
            ushort result = 0;
            // Only 1- and 2-byte codes are converted, big-endian; any other length gives 0. For
            // {0x81, 0x40}, 256 * 0x81 + 0x40 = 0x8140.
            if (bytes == 1)
            {
                result = source[0];
            }
            else if (bytes == 2)
            {
                result = (ushort)(256 * source[0] + source[1]);
            }

            return result;
        }

        /// <summary>
        /// Gets cid from the text.
        /// </summary>
        /// <param name="data">String representing cid.</param>
        /// <param name="length">String length.</param>
        /// <returns></returns>
        private static int DisableDomain(byte[] data, int length)
        {
            // cid is represents as integer value
            int cid = 0;
            int factor = 1;
            // Reads ASCII digits right to left, each weighted by the next power of ten: "123"
            // gives 3 + 20 + 100 = 123, and length 0 gives 0. ProcessFunction casts the result to
            // ushort, so values above 65535 wrap.
            for (int i = length - 1; i >= 0; i--)
            {
                cid = cid + ((data[i] - 48) * factor);
                factor = factor * 10;
            }
            return cid;
        }

        /// <summary>
        /// Gets predefined char mapping.
        /// </summary>
        /// <param name="name">PredefinedCmap name.</param>
        /// <returns></returns>
        internal static PageConverter AddContext(string name)
        {
            PageConverter result = null;

            // Names include the leading slash. Some names share a builder: /UniJIS-UTF16-H and
            // /UniJIS-UCS2-H both call ClearDeployment, and /90ms-RKSJ-H and /90ms-RKSJ-V both
            // call OrderToolbar, so the V name gets the same map as the H name.
            switch (name)
            {
                case "/UniCNS-UTF16-H":
                    result = DetachNode();
                    break;
                case "/UniJIS-UTF16-H":
                    result = ClearDeployment();
                    break;
                case "/Adobe-GB1-UCS2":
                    result = UncheckAddin();
                    break;
                case "/Adobe-Japan1-UCS2":
                case "/Adobe-Japan2-UCS2":
                    result = RemoveOptions();
                    break;
                case "/Adobe-Korea1-UCS2":
                    result = FindSymbol();
                    break;
                case "/90ms-RKSJ-H":
                case "/90ms-RKSJ-V":
                    result = OrderToolbar();
                    break;
                case "/83pv-RKSJ-H":
                    result = ExitPlugin();
                    break;
                case "/KSCpc-EUC-H":
                    result = DisconnectDialog();
                    break;
                case "/KSCms-UHC-H":
                    result = DisableSymbol();
                    break;
                case "/90msp-RKSJ-H":
                    result = UncheckSelection();
                    break;
                case "/UniKS-UCS2-H":
                    result = DetachComponent();
                    break;
                case "/UniGB-UCS2-H":
                    result = DeployEmulator();
                    break;
                case "/UniGB-UCS2-V":
                    result = OpenPartition();
                    break;
                case "/UniCNS-UCS2-H":
                    result = SplitConfig();
                    break;
                case "/UniGB-UTF16-H":
                    result = DeployLine();
                    break;
                case "/UniJIS-UCS2-H":
                    result = ClearDeployment();
                    break;
                case "/UniJIS-UCS2-V":
                    result = SplitMenuItem();
                    break;
                case "/UniKS-UTF16-H":
                    result = NavigatePackage();
                    break;
                case "/GBK-EUC-H":
                case "/GBKp-EUC-H":
                    result = Exit();
                    break;
                case "/KSC-EUC-H":
                    result = EditCondition();
                    break;
                case "/ETen-B5-H":
                    result = FormatDevice();
                    break;
                case "/ETen-B5-V":
                    result = ResolveConnection();
                    break;
                case "/GBK2K-H":
                case "/GBK2K-V":
                    result = HideProject();
                    break;
                case "/Adobe-CNS1-UCS2":
                    result = FormatReference();
                    break;
                case "/UniJIS-UCS2-HW-H":
                    result = ExtractDockingPane();
                    break;
                default:
                    // Unknown names throw NotSupportedException rather than returning the initial
                    // null.
                    throw new NotSupportedException("Encoding " + name + " is not supported");
            }

            return result;
        }
    }
}
