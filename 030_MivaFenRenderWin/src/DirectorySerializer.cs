/*
 * Maps character codes to glyph ids and splits byte strings into codes, using tables built from a
 * parsed cmap stream, from a named predefined table, or as an identity mapping. Builders add code
 * ranges to OrderCondition and mapping entries through SelectNetwork or ProcessDeployment, then
 * call ProcessPackage, which sorts and merges the entries. ProcessTeltanex and CleanAction
 * binary-search those entries, so they need ProcessPackage to have run first. During merging,
 * non-consecutive glyph ids are moved into the shared DisposeResource list, which entries of kind
 * AssistantLayout.lastReason index into. A code no entry covers is looked up again in the encoding
 * held by AttachXmlFile.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
namespace MivaFen.Render.Win
{
    internal partial class DirectorySerializer
    {
        /// <summary>
        /// Name of the encoding, read and written through SearchQueue; DisconnectForm builds it
        /// from two looked-up strings.
        /// </summary>
        private string filterInstance;

        /// <summary>
        /// Encoding consulted by ProcessTeltanex and CleanAction when no local entry covers a code;
        /// null ends that chain.
        /// </summary>
        private DirectorySerializer queryList;

        /// <summary>
        /// Flag exposed as UnregisterAddin; ReplaceAddin always sets it true, DisconnectForm copies
        /// its bool argument into it.
        /// </summary>
        private bool lastReason;

        /// <summary>
        /// Code-space ranges, each holding a byte count and a low and high code, that PrintOutline
        /// tests after reading each byte.
        /// </summary>
        private List<GroupHelper> firstGenerator;

        /// <summary>
        /// Mapping entries; they stay unordered until ProcessPackage sorts and compacts them.
        /// </summary>
        private List<ProcessSite> currentWrapper;

        /// <summary>
        /// Shared glyph table, capped at 65536 items by UnregisterResource, so every index into it
        /// fits in a ushort.
        /// </summary>
        private List<ushort> previousUrl;

        /// <summary>
        /// All three lists are created here and have no setters, so the list properties never
        /// return null and callers only change their contents.
        /// </summary>
        internal DirectorySerializer()
        {
            firstGenerator = new List<GroupHelper>();
            currentWrapper = new List<ProcessSite>();
            previousUrl = new List<ushort>();
        }

        /// <summary>
        /// Holds the encoding name; nothing in this class validates or parses it.
        /// </summary>
        internal string SearchQueue
        {
            get
            {
                return filterInstance;
            }
            set
            {
                filterInstance = value;
            }
        }

        /// <summary>
        /// Fallback encoding for the lookup methods; setting it to this instance or to a cycle
        /// would make a miss recurse without end.
        /// </summary>
        internal DirectorySerializer AttachXmlFile
        {
            get
            {
                return queryList;
            }
            set
            {
                queryList = value;
            }
        }

        internal bool UnregisterAddin
        {
            get
            {
                return lastReason;
            }
            set
            {
                lastReason = value;
            }
        }

        /// <summary>
        /// Live list of code-space ranges; callers add to it directly, as DisconnectForm and
        /// ReplaceAddin do.
        /// </summary>
        internal List<GroupHelper> OrderCondition
        {
            get
            {
                return firstGenerator;
            }
        }

        /// <summary>
        /// Live list of mapping entries; adding to it directly skips the 16383-width split that
        /// SelectNetwork applies.
        /// </summary>
        internal List<ProcessSite> ExitIcon
        {
            get
            {
                return currentWrapper;
            }
        }

        /// <summary>
        /// Live glyph table, filled by ProcessPackage merging and indexed by table-kind entries and
        /// CleanAction's counted lists.
        /// </summary>
        internal List<ushort> DisposeResource
        {
            get
            {
                return previousUrl;
            }
        }

        // returns true if ushort value is added to list or false if limit is reached
        private bool UnregisterResource(ushort filterInstance)
        {
            // The cap of 65536 keeps the largest index at 65535, the highest value a ushort entry
            // offset can store.
            if (previousUrl.Count >= 65536)
            {
                return false;
            }

            previousUrl.Add(filterInstance);
            return true;
        }

        /// <summary>
        /// Adds one mapping entry for codes filterInstance..queryList, storing the width rather
        /// than the upper code, plus the kind and the first glyph (or table index) in
        /// firstGenerator.
        /// </summary>
        internal void SelectNetwork(ushort filterInstance, ushort queryList, AssistantLayout lastReason, ushort firstGenerator)
        {
            // invalid cid range
            if (filterInstance > queryList) { return; }

            // Ranges wider than 16383 are split recursively, and the second half's glyph start
            // moves forward by the same 16383. Example: 0..40000 from glyph 0 becomes 0..16383 at
            // glyph 0, then 16383..32766 at glyph 16383, then 32766..40000 at glyph 32766.
            if (queryList - filterInstance > 16383)
            {
                this.SelectNetwork(filterInstance, (ushort)(filterInstance + 16383), lastReason, firstGenerator);
                this.SelectNetwork((ushort)(filterInstance + 16383), queryList, lastReason, (ushort)(firstGenerator + 16383));
                return;
            }

            // The sum cannot overflow here: this point is reached only when queryList -
            // filterInstance is at most 16383, and the split calls above pass a high end of
            // filterInstance + 16383, which is still no greater than queryList.
            var preGzr = new ProcessSite();
            preGzr.EnableDialog = filterInstance;
            preGzr.ResolveActivity = (ushort)(queryList - filterInstance);
            preGzr.AttachXmlFile = lastReason;
            preGzr.UnregisterAddin = firstGenerator;
            this.currentWrapper.Add(preGzr);
        }

        /// <summary>
        /// Picks the kind from the width: a single code (low equals high) gets kind value 0, and
        /// any wider range gets kind value 1. The entry's glyph start is then lastReason.
        /// </summary>
        internal void ProcessDeployment(ushort filterInstance, ushort queryList, ushort lastReason)
        {
            ushort firstGenerator = filterInstance;
            ushort currentWrapper = queryList;
            // Example: 10..10 gives 0, while 10..20 gives 1.
            int previousUrl = queryList - filterInstance == 0 ? 0 : 1;
            this.SelectNetwork(firstGenerator, currentWrapper, (AssistantLayout)previousUrl, lastReason);
        }

        /// <summary>
        /// Merges neighbouring entries in place. currentUrl_id is the write position and nextUrl_id
        /// the read position, so each entry is either folded into the entry at currentUrl_id or
        /// copied to the slot after it. Entries are joined only when their code ranges touch and
        /// the merged span stays within 16383.
        /// </summary>
        internal void ProcessPackage()
        {
            // Zero or one entry needs neither sorting nor merging, and the code below reads index
            // 1.
            if (this.currentWrapper.Count <= 1)
            {
                // nothing to optimize, only one item is available.
                return;
            }

            // Sorting must come before merging, because merging only compares neighbours.
            // ProcessTeltanex and CleanAction also binary-search this list and depend on the order.
            currentWrapper.Sort(ProcessSite.OrderCondition);
            // currentUrl and nextUrl are only set here; the loop reads the list by index.
            int currentUrl_id = 0;
            var currentUrl = currentWrapper[currentUrl_id];
            int nextUrl_id = 1;
            var nextUrl = currentWrapper[nextUrl_id];

            // Each pass either merges entry nextUrl_id into entry currentUrl_id or copies it to
            // ++currentUrl_id. Because the write index never passes the read index, copying never
            // overwrites an entry that has not been read yet.
            while (nextUrl_id < currentWrapper.Count)
            {
                // Entries of kind firstGenerator hold a counted glyph list that CleanAction reads,
                // so they are never merged and are only compacted.
                if (currentWrapper[nextUrl_id].AttachXmlFile == AssistantLayout.firstGenerator)
                {
                    currentWrapper[++currentUrl_id] = currentWrapper[nextUrl_id];    // just move next to current position.
                }
                else if (currentWrapper[currentUrl_id].SearchQueue + 1 == currentWrapper[nextUrl_id].EnableDialog)
                {
                    // Tests whether next's glyph start continues current's glyph sequence.
                    // Example: current 65..70 from glyph 3 ends at glyph 3 + 5 = 8, so next must
                    // start at glyph 9.
                    if (currentWrapper[currentUrl_id].SearchQueue - currentWrapper[currentUrl_id].EnableDialog + currentWrapper[currentUrl_id].UnregisterAddin + 1 == currentWrapper[nextUrl_id].UnregisterAddin)
                    {
                        // A single-code or sequential entry takes in the next range and becomes
                        // sequential (queryList). Example: 65..70 from 3 plus 71..75 from 9 gives
                        // 65..75 from 3, with width 10.
                        if ((currentWrapper[currentUrl_id].AttachXmlFile == 0 || currentWrapper[currentUrl_id].AttachXmlFile == AssistantLayout.queryList) && currentWrapper[nextUrl_id].SearchQueue - currentWrapper[currentUrl_id].EnableDialog <= 16383)
                        {
                            // extend range
                            currentWrapper[currentUrl_id].AttachXmlFile = AssistantLayout.queryList;
                            // The new width is measured from the current start to next's upper
                            // code, which SearchQueue reads.
                            currentWrapper[currentUrl_id].ResolveActivity = (ushort)(currentWrapper[nextUrl_id].SearchQueue - currentWrapper[currentUrl_id].EnableDialog);
                        }
                        else if (currentWrapper[currentUrl_id].AttachXmlFile == AssistantLayout.lastReason &&
                            currentWrapper[nextUrl_id].AttachXmlFile == 0 &&
                            currentWrapper[nextUrl_id].SearchQueue - currentWrapper[currentUrl_id].EnableDialog <= 16383)
                        {
                            // join range
                            if (this.UnregisterResource(currentWrapper[nextUrl_id].UnregisterAddin))
                            {
                                // The table entry gains next's single glyph at the end of
                                // DisposeResource, so code EnableDialog + k still finds index
                                // UnregisterAddin + k. This relies on the table growing only for
                                // this entry since it was formed.
                                currentWrapper[currentUrl_id].ResolveActivity = (ushort)(currentWrapper[nextUrl_id].SearchQueue - currentWrapper[currentUrl_id].EnableDialog);
                            }
                            else
                            {
                                // list limit reached, move next item to current position
                                currentWrapper[++currentUrl_id] = currentWrapper[nextUrl_id];
                            }
                        }
                        else if (currentWrapper[currentUrl_id].AttachXmlFile == AssistantLayout.lastReason && currentWrapper[nextUrl_id].AttachXmlFile == AssistantLayout.queryList)
                        {
                            // just move next to current
                            currentWrapper[++currentUrl_id] = currentWrapper[nextUrl_id];
                        }
                        else
                        {
                            // just move next to current
                            currentWrapper[++currentUrl_id] = currentWrapper[nextUrl_id];
                        }
                    }
                    else
                    {
                        // modify range, increasing or decreasing
                        if (currentWrapper[currentUrl_id].AttachXmlFile == 0 && currentWrapper[nextUrl_id].AttachXmlFile == 0)
                        {
                            // count is read here and not used afterwards.
                            int count = this.previousUrl.Count;
                            // Two single codes whose glyphs are not consecutive become one table
                            // entry. Example: 65 to glyph 3 and 66 to glyph 9 append 3 and 9; the
                            // entry becomes 65..66 of kind lastReason, with UnregisterAddin
                            // pointing at the 3, so 66 resolves to the next slot, 9.
                            if (this.UnregisterResource(currentWrapper[currentUrl_id].UnregisterAddin) && this.UnregisterResource(currentWrapper[nextUrl_id].UnregisterAddin))
                            {
                                currentWrapper[currentUrl_id].AttachXmlFile = AssistantLayout.lastReason;
                                currentWrapper[currentUrl_id].ResolveActivity = (ushort)(currentWrapper[nextUrl_id].SearchQueue - currentWrapper[currentUrl_id].EnableDialog);
                                // Count - 2 is the index of the first of the two values just
                                // appended.
                                currentWrapper[currentUrl_id].UnregisterAddin = (ushort)(this.previousUrl.Count - 2);
                            }
                            else
                            {
                                // just move next to current position
                                currentWrapper[++currentUrl_id] = currentWrapper[nextUrl_id];
                            }
                        }
                        else if (currentWrapper[currentUrl_id].AttachXmlFile == AssistantLayout.lastReason &&
                            currentWrapper[nextUrl_id].AttachXmlFile == 0 &&
                            currentWrapper[nextUrl_id].SearchQueue - currentWrapper[currentUrl_id].EnableDialog <= 16383)
                        {
                            // A table entry followed by a single code with a non-consecutive glyph
                            // grows the table by that glyph and widens its range by one code.
                            if (this.UnregisterResource(currentWrapper[nextUrl_id].UnregisterAddin))
                            {
                                currentWrapper[currentUrl_id].ResolveActivity = (ushort)(currentWrapper[nextUrl_id].SearchQueue - currentWrapper[currentUrl_id].EnableDialog);
                            }
                            else
                            {
                                // just move next to current position
                                currentWrapper[++currentUrl_id] = currentWrapper[nextUrl_id];
                            }
                        }
                        else
                        {
                            // just move next
                            currentWrapper[++currentUrl_id] = currentWrapper[nextUrl_id];
                        }
                    }
                }
                else
                {
                    // just move next to current position
                    currentWrapper[++currentUrl_id] = currentWrapper[nextUrl_id];
                }

                nextUrl_id++;
            }

            // Drops the leftover tail past the write position. Its entries have already been
            // merged or copied forward.
            currentWrapper.RemoveRange(currentUrl_id + 1, currentWrapper.Count - currentUrl_id - 1);
        }

        // returns cid
        internal int PrintOutline(byte[] filterInstance, int queryList, out int lastReason)
        {
            int cid = 0;

            for (int length = 0; length < filterInstance.Length - queryList && length < 4; ++length)
            {
                // Example: bytes 0x01 0x02 give 1 after the first byte; if no 1-byte range holds
                // 1, the second byte gives 0x0102 = 258, and a 2-byte range 256..511 accepts it
                // with length 2.
                cid = cid << 8 | filterInstance[length + queryList];

                for (int i = 0; i < firstGenerator.Count; ++i)
                {
                    if (firstGenerator[i].UncheckDockingPane == length + 1)
                    {
                        if (cid >= firstGenerator[i].EnableDialog && cid <= firstGenerator[i].ResolveActivity)
                        {
                            lastReason = length + 1;
                            return cid;
                        }
                    }
                }
            }

            // With no match, or an offset at or past the array end, it returns code 0 and consumes
            // one byte, so a caller stepping through the bytes still advances.
            lastReason = 1;
            return 0;
        }

        // Finds and returns glyph id
        internal int ProcessTeltanex(int filterInstance)
        {
            int left = 0;
            int right = currentWrapper.Count - 1;

            while (left <= right)
            {
                int middle = (left + right) >> 1;
                if (filterInstance < currentWrapper[middle].EnableDialog)
                {
                    right = middle - 1;
                }
                else if (filterInstance > currentWrapper[middle].SearchQueue)
                {
                    left = middle + 1;
                }
                else
                {
                    // Position of the code inside its entry, added to the entry's glyph start or
                    // table index. Example: entry 100..120 from glyph 5 maps code 103 to 5 + 3 =
                    // 8.
                    int offset = filterInstance - currentWrapper[middle].EnableDialog + currentWrapper[middle].UnregisterAddin;
                    // Table entries use offset as an index into DisposeResource, and out-of-range
                    // indexes give -1.
                    if (currentWrapper[middle].AttachXmlFile == AssistantLayout.lastReason)
                    {
                        if (offset < 0 || offset >= previousUrl.Count)
                        {
                            return -1;  // glyph not found is marked with minus one
                        }

                        return previousUrl[offset];
                    }
                    else if (currentWrapper[middle].AttachXmlFile == AssistantLayout.firstGenerator)
                    {
                        return -1;  // glyph not found is marked with minus one
                    }
                    else
                    {
                        return offset;
                    }
                }
            }

            // Codes not covered here are looked up in the fallback encoding.
            if (queryList != null)
            {
                return queryList.ProcessTeltanex(filterInstance);
            }

            return -1;  // glyph not found is marked with minus one
        }

        // Finds glyphs defined by given character id and returns them in queryList array and return value is glyph count
        internal int CleanAction(int filterInstance, int[] queryList)
        {
            int left = 0;
            int right = currentWrapper.Count - 1;

            while (left <= right)
            {
                int middle = (left + right) >> 1;
                if (filterInstance < currentWrapper[middle].EnableDialog)
                {
                    right = middle - 1;
                }
                else if (filterInstance > currentWrapper[middle].SearchQueue)
                {
                    left = middle + 1;
                }
                else
                {
                    int offset = filterInstance - currentWrapper[middle].EnableDialog + currentWrapper[middle].UnregisterAddin;
                    if (currentWrapper[middle].AttachXmlFile == AssistantLayout.lastReason)
                    {
                        // An empty output array yields 0 even when the code is found.
                        if (offset < 0 || offset >= previousUrl.Count || queryList.Length < 1)
                        {
                            return 0;
                        }

                        queryList[0] = previousUrl[offset];
                        return 1;
                    }
                    else if (currentWrapper[middle].AttachXmlFile == AssistantLayout.firstGenerator)
                    {
                        // UnregisterAddin points at a count slot in DisposeResource, followed by
                        // that many glyph ids. Unlike the other kinds, the position of the code
                        // within the entry is not used.
                        int fontProgramOffset = currentWrapper[middle].UnregisterAddin;
                        if (fontProgramOffset >= previousUrl.Count)
                        {
                            return 0;
                        }

                        int glyphCount = previousUrl[fontProgramOffset]; // count is kept with offset
                        // The count is clamped to the items actually stored after the count slot
                        // and to the output length. Example: slots [3, 10, 11, 12] with an output
                        // of length 2 write 10 and 11 and return 2.
                        glyphCount = Math.Min(glyphCount, previousUrl.Count - fontProgramOffset - 1);
                        glyphCount = Math.Min(glyphCount, queryList.Length);
                        for (int i = 0; i < glyphCount; i++)
                        {
                            queryList[i] = previousUrl[fontProgramOffset + i + 1];
                        }

                        return glyphCount;
                    }
                    else
                    {
                        if (queryList.Length < 1)
                        {
                            return 0;
                        }

                        queryList[0] = offset;
                        return 1;
                    }
                }
            }

            // The fallback encoding is the field, because the parameter named queryList hides it
            // in this method.
            if (this.queryList != null)
            {
                return this.queryList.CleanAction(filterInstance, queryList);
            }

            return 0;
        }

        // gets right side identity Encoding or left side Encoding
        internal static DirectorySerializer DisconnectForm(bool filterInstance, int queryList)
        {
            DirectorySerializer encoding = new DirectorySerializer();
            // The name is a looked-up prefix plus one of two looked-up suffixes, chosen by the
            // flag.
            encoding.SearchQueue = RegistryManager.OrderActivator(44724) + (filterInstance ? RegistryManager.OrderActivator(30511) : RegistryManager.OrderActivator(30553));
            encoding.UnregisterAddin = filterInstance;
            // Argument order matches ReplaceAddin: byte count, low code, high code.
            encoding.OrderCondition.Add(new GroupHelper((ushort)queryList, 0, 65535));
            // The width split yields 0..16383, 16383..32766, 32766..49149, 49149..65532 and
            // 65532..65535. Each starts at a glyph equal to its own low code, so offset = code in
            // every piece.
            encoding.ProcessDeployment(0, 65535, 0);
            encoding.ProcessPackage();
            return encoding;
        }

        // Creates custom encoding from stream
        internal static DirectorySerializer ReplaceAddin(PdfCosStream filterInstance)
        {
            DirectorySerializer encoding = new DirectorySerializer();
            encoding.UnregisterAddin = true;

            byte[] scannerBuffer = new byte[16384];
            bool cidRangeSection = false;
            bool cidSingleSection = false;
            bool endCidRange = false;
            // If DecodedStream is not a PdfBlockStream, pdfStream is null and is still passed to
            // the scanner.
            PdfBlockStream pdfStream = filterInstance.DecodedStream as PdfBlockStream;
            bool endOfStream = false;
            int length = 0;
            int tokenCounter = 0;
            ushort[] tokens = new ushort[128];
            PaneInfo scanner = new PaneInfo(pdfStream);
            EditorDesigner token = EditorDesigner.previousId;
            while (!endOfStream)
            {
                // ExitIcon fills the buffer with the next token, returns its byte length and
                // reports its type in token.
                length = scanner.ExitIcon(scannerBuffer, out token);

                // A negative length or the previousId token type ends parsing; whatever entries
                // were read so far are still merged below.
                if (length < 0 || token == EditorDesigner.previousId)
                {
                    endOfStream = true;
                    break;
                }

                // Trimmed text is used only to recognise section markers; values are decoded from
                // the raw bytes.
                string tokenStr = Encoding.UTF8.GetString(scannerBuffer, 0, length).Trim();
                if (tokenStr == RegistryManager.OrderActivator(44743))
                {
                    // start of range table part
                    endCidRange = true;
                    tokenCounter = 0;
                }
                else if (tokenStr == RegistryManager.OrderActivator(44782))
                {
                    // end of range table part
                    endCidRange = false;
                }
                else if (tokenStr == RegistryManager.OrderActivator(44817))
                {
                    // beginCidChar
                    cidSingleSection = true;
                    tokenCounter = 0;
                }
                else if (tokenStr == RegistryManager.OrderActivator(44842))
                {
                    // beginCidRange
                    cidRangeSection = true;
                    tokenCounter = 0;
                }
                else if (tokenStr == RegistryManager.OrderActivator(44869))
                {
                    // endCidChar
                    cidSingleSection = false;
                }
                else if (tokenStr == RegistryManager.OrderActivator(44890))
                {
                    // endCidRange
                    cidRangeSection = false;
                }
                else if (endCidRange)
                {
                    // section for defining ranges
                    if (tokenCounter + 2 > tokens.Length)
                    {
                        tokenCounter = 0;
                    }

                    // Range-table values are always decoded as raw 1- or 2-byte codes, whatever
                    // the token type.
                    tokens[tokenCounter++] = DisposeEmulator(scannerBuffer, length);
                    tokens[tokenCounter++] = (ushort)length;

                    // Four slots hold two tokens, the low and high code. The range's byte count is
                    // the low code's length in tokens[1].
                    if (tokenCounter == 4)
                    {
                        // we have four tokens, range is defined
                        encoding.OrderCondition.Add(new GroupHelper(tokens[1], tokens[0], tokens[2]));
                        tokenCounter = 0;
                    }
                }
                else if (cidSingleSection || cidRangeSection)
                {
                    // section for defining comparison for single character identifiers
                    if (tokenCounter + 2 > tokens.Length)
                    {
                        tokenCounter = 0;
                    }

                    // cancelHeader tokens hold raw code bytes; any other token is read as a
                    // decimal number, such as a glyph id.
                    if (token == EditorDesigner.cancelHeader)
                    {
                        tokens[tokenCounter++] = DisposeEmulator(scannerBuffer, length);
                    }
                    else
                    {
                        tokens[tokenCounter++] = (ushort)AttachDevice(scannerBuffer, length);
                    }

                    tokens[tokenCounter++] = (ushort)length;

                    // In a single-code section two tokens, a code and its glyph, form one entry
                    // that maps that one code.
                    if (tokenCounter == 4)
                    {
                        if (cidSingleSection)
                        {
                            // four tokens read, define coparison
                            encoding.SelectNetwork(tokens[0], tokens[0], AssistantLayout.filterInstance, tokens[2]);
                            tokenCounter = 0;
                        }
                        else if (!cidRangeSection)
                        {
                            tokenCounter = 0;
                        }
                    }

                    // In a range section three tokens, the low code, the high code and the first
                    // glyph, form one sequential entry.
                    if (tokenCounter == 6)
                    {
                        if (cidRangeSection)
                        {
                            // six tokens are read, define range comparison
                            encoding.SelectNetwork(tokens[0], tokens[2], AssistantLayout.queryList, tokens[4]);
                        }

                        tokenCounter = 0;
                    }
                }
            }

            // Entries must be sorted and merged before any lookup runs.
            encoding.ProcessPackage();

            return encoding;
        }

        // Reads first stream token in buffer, tokens are delimited by white space
        private static int ListFunction(Stream filterInstance, byte[] queryList)
        {
            int length = 0;
            int next = 0;
            bool gotChar = false;
            // Stops at end of stream or when the buffer is full, so an overlong token is split. A
            // return of 0 means only whitespace or nothing was left.
            while (length < queryList.Length)
            {
                next = filterInstance.ReadByte();
                if (next == -1)
                {
                    break;
                }

                if(next == 32 || next == 10 || next == 13 || next == 9)
                {
                    // we got all token chars
                    if (!gotChar)
                    { 
                        continue;
                    }
                    else
                    {
                        break;
                    }
                }

                queryList[length++] = (byte)next;
                gotChar = true;
            }

            return length;
        }

        // Translates sequence of 1 or 2 bytes to number for used comparison in cmap stream
        private static ushort DisposeEmulator(byte[] filterInstance, int queryList)
        {
            ushort number = 0;

            if (queryList == 1)
            {
                number = (byte)filterInstance[0];
            }
            else if (queryList == 2)
            {
                number = (ushort)(filterInstance[0] * 256 + filterInstance[1]);
            }

            return number;
        }

        // Parses integeger from byte array filterInstance from offset 0 position and queryList bytes long (it parses decimal integeger, not hexadecimal integeger)
        private static int AttachDevice(byte[] filterInstance, int queryList)
        {
            int number = 0;

            int digit = 1;
            for (int i = queryList - 1; i >= 0; --i)
            {
                number += (filterInstance[i] - 48) * digit;
                digit *= 10;
            }

            return number;
        }

        /// <summary>
        /// Returns a new predefined encoding for a known name; some factories answer to two names,
        /// and an unknown name throws NotSupportedException, so the method never returns null.
        /// </summary>
        internal static DirectorySerializer IncreaseSymbol(string filterInstance)
        {
            DirectorySerializer encoding = null;

            // Each comparison builds a looked-up string, so a name late in the chain causes many
            // lookups.
            if (filterInstance == RegistryManager.OrderActivator(41509))
            {
                encoding = ReduceOutline();
            }
            else if (filterInstance == RegistryManager.OrderActivator(41542))
            {
                encoding = HideGroup();
            }
            else if (filterInstance == RegistryManager.OrderActivator(44913))
            {
                encoding = OrderAssembly();
            }
            else if (filterInstance == RegistryManager.OrderActivator(44944))
            {
                encoding = CloseQueue();
            }
            else if (filterInstance == RegistryManager.OrderActivator(41573) || filterInstance == RegistryManager.OrderActivator(41610))
            {
                encoding = ConnectReference();
            }
            else if (filterInstance == RegistryManager.OrderActivator(41647))
            {
                encoding = UnregisterTextFile();
            }
            else if (filterInstance == RegistryManager.OrderActivator(44975))
            {
                encoding = QuoteTextFile();
            }
            else if (filterInstance == RegistryManager.OrderActivator(45000) || filterInstance == RegistryManager.OrderActivator(45025))
            {
                encoding = OpenFile();
            }
            else if (filterInstance == RegistryManager.OrderActivator(45050))
            {
                encoding = ReplaceFile();
            }
            else if (filterInstance == RegistryManager.OrderActivator(45075))
            {
                encoding = FreeLine();
            }
            else if (filterInstance == RegistryManager.OrderActivator(45100))
            {
                encoding = ExitProcess();
            }
            else if (filterInstance == RegistryManager.OrderActivator(45127))
            {
                encoding = BuildDatabase();
            }
            else if (filterInstance == RegistryManager.OrderActivator(45154))
            {
                encoding = TestTreeNode();
            }
            else if (filterInstance == RegistryManager.OrderActivator(45181))
            {
                encoding = CopyBitmap();
            }
            else if (filterInstance == RegistryManager.OrderActivator(45208))
            {
                encoding = SortFile();
            }
            else if (filterInstance == RegistryManager.OrderActivator(45237))
            {
                encoding = NavigateForm();
            }
            else if (filterInstance == RegistryManager.OrderActivator(45266))
            {
                encoding = CloseQueue();
            }
            else if (filterInstance == RegistryManager.OrderActivator(45295))
            {
                encoding = BuildForm();
            }
            else if (filterInstance == RegistryManager.OrderActivator(45324))
            {
                encoding = RegisterServer();
            }
            else if (filterInstance == RegistryManager.OrderActivator(41352) || filterInstance == RegistryManager.OrderActivator(45374))
            {
                encoding = SaveDeployment();
            }
            else if (filterInstance == RegistryManager.OrderActivator(45353))
            {
                encoding = UncheckView();
            }
            else if (filterInstance == RegistryManager.OrderActivator(45397) || filterInstance == RegistryManager.OrderActivator(45414))
            {
                encoding = InsertPackage();
            }
            else if (filterInstance == RegistryManager.OrderActivator(45431))
            {
                encoding = DeployFile();
            }
            else
            {
                throw new NotSupportedException();
            }

            return encoding;
        }
    }
}
