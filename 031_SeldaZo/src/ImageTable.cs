/*
 * Builds and queries a table that turns input bytes into character codes and character codes into
 * integer values. A table is filled from a decoded PDF stream (DisconnectClient), as a 0–0xffff
 * identity table (OrderContext), or by the builder that GenerateFunction picks for a name.
 * Mappings are added through ReduceServer or AddSolution, and DisposeMemory must run afterwards to
 * sort and merge them, because both lookups binary-search the mapping list. ExitServer cuts bytes
 * into codes using the code-space ranges, and RemovePlugin and NavigateConnection turn a code into
 * one or several values, falling back to the parent table when no mapping covers it.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;


namespace SeldaZo
{
    internal partial class ImageTable
    {
        private string cmapName;

        /// <summary>
        /// Table consulted by RemovePlugin and NavigateConnection when no mapping here covers a
        /// code; parents can chain.
        /// </summary>
        private ImageTable parentTable;

        private bool isVerticalWriting;

        /// <summary>
        /// Code-space ranges that ExitServer tests after each byte it reads to decide how many
        /// bytes form one code.
        /// </summary>
        private List<ComponentEditor> codeSpaceRanges;

        /// <summary>
        /// Mappings from code runs to values; both lookups binary-search it, so it must have been
        /// sorted by DisposeMemory.
        /// </summary>
        private List<EmulatorStream> mappings;

        /// <summary>
        /// Shared pool of values for mappings whose values are not one consecutive run; a mapping
        /// of kind lastCaption stores its offset into this list, and a lastFilter mapping points at
        /// a count followed by that many values.
        /// </summary>
        private List<ushort> extraCodes;

        internal ImageTable()
        {
            codeSpaceRanges = new List<ComponentEditor>();
            mappings = new List<EmulatorStream>();
            extraCodes = new List<ushort>();
        }

        internal string HideStub
        {
            get
            {
                return cmapName;
            }
            set
            {
                cmapName = value;
            }
        }

        internal ImageTable IncreasePage
        {
            get
            {
                return parentTable;
            }
            set
            {
                parentTable = value;
            }
        }

        internal bool IncreasePackage
        {
            get
            {
                return isVerticalWriting;
            }
            set
            {
                isVerticalWriting = value;
            }
        }

        internal List<ComponentEditor> SplitAspect
        {
            get
            {
                return codeSpaceRanges;
            }
        }

        internal List<EmulatorStream> SaveOutline
        {
            get
            {
                return mappings;
            }
        }

        internal List<ushort> UncheckBookmark
        {
            get
            {
                return extraCodes;
            }
        }

        /// <summary>
        /// Capped at 65536 entries because offsets into this list are stored in ushort fields;
        /// returns false instead of adding once the cap is hit, and callers then keep the mapping
        /// unmerged.
        /// </summary>
        private bool TryAddExtraCode(ushort code)
        {
            if (extraCodes.Count >= 65536)
            {
                return false;
            }

            extraCodes.Add(code);

            return true;
        }

        /// <summary>
        /// Appends one mapping without sorting or merging. A span wider than 16384 codes is split
        /// recursively into a 16384-code piece and a remainder whose first value is advanced by
        /// 16383; the ushort casts keep only the low 16 bits.
        /// </summary>
        internal void ReduceServer(ushort firstCode, ushort lastCode, StreamDesigner mappingKind, ushort firstValue)
        {
            // A reversed range adds nothing.
            if (firstCode > lastCode)
            {
                return;
            }

            if (lastCode - firstCode > 16383)
            {
                ReduceServer(firstCode, (ushort)(firstCode + 16383), mappingKind, firstValue);

                ReduceServer((ushort)(firstCode + 16383), lastCode, mappingKind, (ushort)(firstValue + 16383));

                return;
            }

            EmulatorStream mapping = new EmulatorStream();

            mapping.DisableMemory = firstCode;

            // Stores the span minus one, so a single code has 0 here.
            mapping.CleanServer = (ushort)(lastCode - firstCode);

            mapping.IncreasePage = mappingKind;

            mapping.IncreasePackage = firstValue;

            mappings.Add(mapping);
        }

        /// <summary>
        /// Picks the kind from the span: a single code (first equals last) becomes rootUserData,
        /// anything wider becomes nodeCount, a run of consecutive values starting at firstValue.
        /// </summary>
        internal void AddSolution(ushort firstCode, ushort lastCode, ushort firstValue)
        {
            StreamDesigner mappingKind = lastCode - firstCode != 0 ? StreamDesigner.nodeCount : StreamDesigner.rootUserData;

            ReduceServer(firstCode, lastCode, mappingKind, firstValue);
        }

        /// <summary>
        /// Sorts the mappings and then compacts them in place, merging neighbours whose codes
        /// follow on without a gap. lastIndex is the slot of the entry being grown and index scans
        /// forward, so the loop never needs a second list.
        /// </summary>
        internal void DisposeMemory()
        {
            // Zero or one mapping needs neither sorting nor merging.
            if (mappings.Count <= 1)
            {
                return;
            }

            // Orders entries with EmulatorStream.SplitAspect; the merge below compares each entry
            // only with the last kept one, so it depends on this order.
            mappings.Sort(new Comparison<EmulatorStream>(EmulatorStream.SplitAspect));

            int lastIndex = 0;

            int index = 1;

            // Read once before the loop and not updated inside it.
            EmulatorStream secondMapping = mappings[index];

            while (index < mappings.Count)
            {
                EmulatorStream lastMapping = mappings[lastIndex];

                EmulatorStream mapping = mappings[index];

                // While the entry read before the loop is of kind lastFilter, every entry is
                // copied to the next slot with no merging.
                if (secondMapping.IncreasePage == StreamDesigner.lastFilter)
                {
                    mappings[++lastIndex] = mapping;
                }
                else if (lastMapping.HideStub + 1 == mapping.DisableMemory)
                {
                    // True when the kept entry's value at its last code, plus one, equals the next
                    // entry's first value. Example: codes 10–12 with values 100–102 followed by
                    // code 13 with value 103 gives 12 - 10 + 100 + 1 = 103.
                    bool isValueContiguous = lastMapping.HideStub - lastMapping.DisableMemory + lastMapping.IncreasePackage + 1 == mapping.IncreasePackage;

                    // Keeps a merged entry at most 16384 codes wide, the same limit ReduceServer
                    // enforces.
                    bool isLengthAllowed = mapping.HideStub - lastMapping.DisableMemory <= 16383;

                    if (isValueContiguous)
                    {
                        // A single code or a run followed by a continuing value becomes one wider
                        // run: in the example above, codes 10–13 with first value 100 and
                        // CleanServer 3.
                        if ((lastMapping.IncreasePage == StreamDesigner.rootUserData || lastMapping.IncreasePage == StreamDesigner.nodeCount) && isLengthAllowed)
                        {
                            lastMapping.IncreasePage = StreamDesigner.nodeCount;

                            lastMapping.CleanServer = (ushort)(mapping.HideStub - lastMapping.DisableMemory);
                        }
                        else if (lastMapping.IncreasePage == StreamDesigner.lastCaption && mapping.IncreasePage == StreamDesigner.rootUserData && isLengthAllowed)
                        {
                            // A pooled entry absorbs a following single code by appending its
                            // value to extraCodes; this lines up only because the entry's values
                            // were the last ones added to the pool.
                            if (TryAddExtraCode(mapping.IncreasePackage))
                            {
                                lastMapping.CleanServer = (ushort)(mapping.HideStub - lastMapping.DisableMemory);
                            }
                            else
                            {
                                mappings[++lastIndex] = mapping;
                            }
                        }
                        else
                        {
                            mappings[++lastIndex] = mapping;
                        }
                    }
                    else if (lastMapping.IncreasePage == StreamDesigner.rootUserData && mapping.IncreasePage == StreamDesigner.rootUserData)
                    {
                        // Both values go to the end of extraCodes. Example: code 5 with value 200
                        // and code 6 with value 50 append 200 and 50, and the entry 5–6 points at
                        // the first of them, so a lookup of 6 reads offset + 1, which holds 50.
                        if (TryAddExtraCode(lastMapping.IncreasePackage) && TryAddExtraCode(mapping.IncreasePackage))
                        {
                            lastMapping.IncreasePage = StreamDesigner.lastCaption;

                            lastMapping.CleanServer = (ushort)(mapping.HideStub - lastMapping.DisableMemory);

                            // Count - 2 is the index of the first of the two values just appended.
                            lastMapping.IncreasePackage = (ushort)(extraCodes.Count - 2);
                        }
                        else
                        {
                            mappings[++lastIndex] = mapping;
                        }
                    }
                    else if (lastMapping.IncreasePage == StreamDesigner.lastCaption && mapping.IncreasePage == StreamDesigner.rootUserData && isLengthAllowed)
                    {
                        if (TryAddExtraCode(mapping.IncreasePackage))
                        {
                            lastMapping.CleanServer = (ushort)(mapping.HideStub - lastMapping.DisableMemory);
                        }
                        else
                        {
                            mappings[++lastIndex] = mapping;
                        }
                    }
                    else
                    {
                        mappings[++lastIndex] = mapping;
                    }
                }
                else
                {
                    mappings[++lastIndex] = mapping;
                }

                index++;
            }

            // Drops the tail left behind once entries have been merged down into fewer slots.
            mappings.RemoveRange(lastIndex + 1, mappings.Count - lastIndex - 1);
        }

        /// <summary>
        /// Reads up to four bytes big-endian and, after each byte, looks for a code-space range
        /// whose byte length equals the bytes read so far and that contains the code. Example:
        /// bytes 0x81 0x40 with a two-byte range 0x8140–0x9FFC fail after the first byte and match
        /// after the second, giving code 0x8140 and length 2.
        /// </summary>
        internal int ExitServer(byte[] data, int offset, out int codeLength)
        {
            int code = 0;

            // Stops at the end of the data so a code near the end never reads past it.
            int maxCodeLength = Math.Min(data.Length - offset, 4);

            for (int byteIndex = 0; byteIndex < maxCodeLength; byteIndex++)
            {
                code = (code << 8) | data[byteIndex + offset];

                for (int rangeIndex = 0; rangeIndex < codeSpaceRanges.Count; rangeIndex++)
                {
                    ComponentEditor range = codeSpaceRanges[rangeIndex];

                    if (range.OrderTeltanex == byteIndex + 1 && code >= range.DisableMemory && code <= range.CleanServer)
                    {
                        codeLength = byteIndex + 1;

                        return code;
                    }
                }
            }

            // With no matching range the result is code 0 and length 1, so a caller advancing by
            // codeLength still moves forward one byte.
            codeLength = 1;

            return 0;
        }

        /// <summary>
        /// Binary search over the sorted mappings, treating DisableMemory and HideStub as the
        /// inclusive bounds of each entry. The offset of the code inside its entry is added to the
        /// entry's IncreasePackage: for a run that is the value itself, for a pooled entry it is an
        /// index into extraCodes.
        /// </summary>
        internal int RemovePlugin(int code)
        {
            int low = 0;

            int high = mappings.Count - 1;

            while (low <= high)
            {
                int middle = (low + high) >> 1;

                EmulatorStream mapping = mappings[middle];

                if (code < mapping.DisableMemory)
                {
                    high = middle - 1;
                }
                else if (code > mapping.HideStub)
                {
                    low = middle + 1;
                }
                else
                {
                    int value = code - mapping.DisableMemory + mapping.IncreasePackage;

                    if (mapping.IncreasePage == StreamDesigner.lastCaption)
                    {
                        return extraCodes[value];
                    }

                    // A lastFilter entry holds several values, which this single-value lookup does
                    // not return.
                    if (mapping.IncreasePage == StreamDesigner.lastFilter)
                    {
                        return -1;
                    }

                    return value;
                }
            }

            // Not found here: the parent chain is asked, and -1 is returned once no parent is
            // left.
            if (parentTable != null)
            {
                return parentTable.RemovePlugin(code);
            }

            return -1;
        }

        /// <summary>
        /// Same search as RemovePlugin but writes the result into values and returns how many were
        /// written; the caller's array must be large enough for the longest lastFilter list, and 0
        /// means no table in the chain maps the code.
        /// </summary>
        internal int NavigateConnection(int code, int[] values)
        {
            int low = 0;

            int high = mappings.Count - 1;

            while (low <= high)
            {
                int middle = (low + high) >> 1;

                EmulatorStream mapping = mappings[middle];

                if (code < mapping.DisableMemory)
                {
                    high = middle - 1;
                }
                else if (code > mapping.HideStub)
                {
                    low = middle + 1;
                }
                else
                {
                    int value = code - mapping.DisableMemory + mapping.IncreasePackage;

                    if (mapping.IncreasePage == StreamDesigner.lastCaption)
                    {
                        values[0] = extraCodes[value];

                        return 1;
                    }

                    if (mapping.IncreasePage == StreamDesigner.lastFilter)
                    {
                        // Here IncreasePackage is used as is, not shifted by the code's offset, so
                        // every code in the entry yields the same list: extraCodes[offset] holds
                        // the count and the values follow it.
                        int valuesOffset = mapping.IncreasePackage;

                        for (int i = 0; i < extraCodes[valuesOffset]; i++)
                        {
                            values[i] = extraCodes[valuesOffset + i + 1];
                        }

                        return extraCodes[valuesOffset];
                    }

                    values[0] = value;

                    return 1;
                }
            }

            if (parentTable != null)
            {
                return parentTable.NavigateConnection(code, values);
            }

            return 0;
        }

        /// <summary>
        /// Builds a table that maps every two-byte code to itself: one code space of 0x0000–0xffff
        /// and one run starting at value 0. ReduceServer cuts the run into 16384-code pieces, each
        /// of which keeps first value equal to first code (the second starts at 16383 with value
        /// 16383), so the identity holds in every piece.
        /// </summary>
        internal static ImageTable OrderContext(bool isVerticalWriting, int fontNumber)
        {
            ImageTable resultTable = new ImageTable();

            string cmapNamePrefix = AspectStack.SelectPage(144);

            // Only the name and the vertical flag differ between the two orientations.
            string cmapNameSuffix = isVerticalWriting ? AspectStack.SelectPage(166) : AspectStack.SelectPage(163);

            resultTable.HideStub = cmapNamePrefix + cmapNameSuffix;

            resultTable.IncreasePackage = isVerticalWriting;

            // The first constructor argument, which DisconnectClient fills with a token's byte
            // length, receives fontNumber here.
            resultTable.SplitAspect.Add(new ComponentEditor((ushort)fontNumber, 0x0000, 0xffff));

            resultTable.AddSolution(0, 0xffff, 0);

            resultTable.DisposeMemory();

            return resultTable;
        }

        /// <summary>
        /// Parses the decoded stream token by token. Marker tokens switch the parser into or out of
        /// a code-space, single-code or code-run section, and the value tokens inside a section are
        /// gathered in ranges until a full entry is read. Each value token fills two slots, its
        /// parsed value and its byte length, so entries complete at slot counts of 4 or 6.
        /// </summary>
        internal static ImageTable DisconnectClient(PdfCosStream fontCMapCosStream)
        {
            ImageTable resultCmapTable = new ImageTable();

            // Tables built from a stream always get the vertical flag set, whatever the stream
            // contains.
            resultCmapTable.IncreasePackage = true;

            // Largest token, in bytes, the tokenizer can return into byteBuffer.
            const int bufferSize = 16384;

            byte[] byteBuffer = new byte[bufferSize];

            bool isInsideCidChar = false;

            bool isInsideCidRange = false;

            bool isInsideCodeSpaceRange = false;

            PdfBlockStream fontCodeMapDecodedStream = fontCMapCosStream.DecodedStream as PdfBlockStream;

            bool isSectionEndReached = false;

            int tokenPosition = 0;

            int tokenByteLength = 0;

            ushort[] ranges = new ushort[128];

            ProcessType decodedStreamTokensEnumerator = new ProcessType(fontCodeMapDecodedStream);

            NodeStack tokenType = NodeStack.firstMessage;

            while (!isSectionEndReached)
            {
                tokenByteLength = decodedStreamTokensEnumerator.SaveOutline(byteBuffer, out tokenType);

                // A negative length or a token of type firstMessage ends parsing; whatever was
                // collected is still sorted and returned.
                if (tokenByteLength < 0 || tokenType == NodeStack.firstMessage)
                {
                    isSectionEndReached = true;

                    break;
                }

                // Tokens are compared as trimmed UTF-8 text against the stored marker strings,
                // while values are parsed from the raw bytes.
                string tokenString = Encoding.UTF8.GetString(byteBuffer, 0, tokenByteLength).Trim();

                if (tokenString == AspectStack.SelectPage(169))
                {
                    isInsideCodeSpaceRange = true;

                    // Each section start resets the slot counter so an entry never mixes values
                    // from two sections.
                    tokenPosition = 0;
                }
                else if (tokenString == AspectStack.SelectPage(208))
                {
                    isInsideCodeSpaceRange = false;
                }
                else if (tokenString == AspectStack.SelectPage(243))
                {
                    isInsideCidChar = true;

                    tokenPosition = 0;
                }
                else if (tokenString == AspectStack.SelectPage(268))
                {
                    isInsideCidRange = true;

                    tokenPosition = 0;
                }
                else if (tokenString == AspectStack.SelectPage(295))
                {
                    isInsideCidChar = false;
                }
                else if (tokenString == AspectStack.SelectPage(316))
                {
                    isInsideCidRange = false;
                }
                else if (isInsideCodeSpaceRange)
                {
                    // Code-space bounds are always read as raw code bytes, and their byte lengths
                    // become the range's code length.
                    ranges[tokenPosition++] = ParseCode(byteBuffer, tokenByteLength);

                    ranges[tokenPosition++] = (ushort)tokenByteLength;

                    if (tokenPosition == 4)
                    {
                        // Built from the low bound's byte length, the low bound and the high
                        // bound; the high bound's length in slot 3 is not used.
                        resultCmapTable.SplitAspect.Add(new ComponentEditor(ranges[1], ranges[0], ranges[2]));

                        tokenPosition = 0;
                    }
                }
                else if (isInsideCidChar || isInsideCidRange)
                {
                    // Tokens of type optionsSet carry code bytes; any other token is read as a
                    // decimal number.
                    if (tokenType == NodeStack.optionsSet)
                    {
                        ranges[tokenPosition++] = ParseCode(byteBuffer, tokenByteLength);
                    }
                    else
                    {
                        ranges[tokenPosition++] = (ushort)ParseNumber(byteBuffer, tokenByteLength);
                    }

                    ranges[tokenPosition++] = (ushort)tokenByteLength;

                    // Two tokens, code and value, complete a single-code entry.
                    if (tokenPosition == 4 && isInsideCidChar)
                    {
                        resultCmapTable.ReduceServer(ranges[0], ranges[0], StreamDesigner.rootUserData, ranges[2]);

                        tokenPosition = 0;
                    }

                    // In a run section the check at 4 slots does nothing, so a third token is
                    // read: low code, high code and first value.
                    if (tokenPosition == 6)
                    {
                        if (isInsideCidRange)
                        {
                            resultCmapTable.ReduceServer(ranges[0], ranges[2], StreamDesigner.nodeCount, ranges[4]);
                        }

                        tokenPosition = 0;
                    }
                }
            }

            resultCmapTable.DisposeMemory();

            return resultCmapTable;
        }

        /// <summary>
        /// Skips leading spaces, tabs, CR and LF, then copies bytes until the next such byte, the
        /// end of the stream or a full buffer; the byte that ends a token is consumed and not
        /// stored. Returns the token length, which is 0 at the end of the stream.
        /// </summary>
        private static int ReadToken(Stream byteStream, byte[] buffer)
        {
            int bufferIndex = 0;

            int nextByte = 0;

            bool hasTokenStarted = false;

            while (bufferIndex < buffer.Length)
            {
                nextByte = byteStream.ReadByte();

                if (nextByte == -1)
                {
                    break;
                }

                if (nextByte == ' ' ||
                    nextByte == '\n' ||
                    nextByte == '\r' ||
                    nextByte == '\t')
                {
                    if (hasTokenStarted)
                    {
                        break;
                    }
                    else
                    {
                        continue;
                    }
                }

                buffer[bufferIndex++] = (byte)nextByte;

                hasTokenStarted = true;
            }

            return bufferIndex;
        }

        /// <summary>
        /// Reads one or two bytes big-endian, for example 0x12 0x34 gives 0x1234 (4660); every
        /// other length gives 0.
        /// </summary>
        private static ushort ParseCode(byte[] buffer, int bufferUsedSize)
        {
            ushort result = 0;

            if (bufferUsedSize == 1)
            {
                result = buffer[0];
            }
            else if (bufferUsedSize == 2)
            {
                result = (ushort)(256 * buffer[0] + buffer[1]);
            }

            return result;
        }

        /// <summary>
        /// Reads ASCII decimal digits from right to left, for example "123" gives 3·1 + 2·10 +
        /// 1·100 = 123. There is no sign handling and bytes are not checked to be digits.
        /// </summary>
        private static int ParseNumber(byte[] buffer, int bufferUsedSize)
        {
            int result = 0;

            int m = 1;

            for (int i = bufferUsedSize - 1; i >= 0; i--)
            {
                result += (buffer[i] - 48) * m;

                m *= 10;
            }

            return result;
        }

        /// <summary>
        /// Picks a builder method by comparing the name with stored strings; some builders serve
        /// two names. Each call builds a new table.
        /// </summary>
        internal static ImageTable GenerateFunction(string currentPath)
        {
            ImageTable result = null;

            if (currentPath == AspectStack.SelectPage(339))
            {
                result = EnablePartition();
            }
            else if (currentPath == AspectStack.SelectPage(372))
            {
                result = ExitVector();
            }
            else if (currentPath == AspectStack.SelectPage(465) || currentPath == AspectStack.SelectPage(502))
            {
                result = ProcessAspect();
            }
            else if (currentPath == AspectStack.SelectPage(539))
            {
                result = ClearControl();
            }
            else if (currentPath == AspectStack.SelectPage(576))
            {
                result = BatchBuildBuilder();
            }
            else if (currentPath == AspectStack.SelectPage(601) || currentPath == AspectStack.SelectPage(626))
            {
                result = QuoteOptions();
            }
            else if (currentPath == AspectStack.SelectPage(701))
            {
                result = ChangeIcon();
            }
            else if (currentPath == AspectStack.SelectPage(809))
            {
                result = OpenFunction();
            }
            else if (currentPath == AspectStack.SelectPage(403))
            {
                result = CloseBookmark();
            }
            else if (currentPath == AspectStack.SelectPage(728))
            {
                result = BatchBuildBookmark();
            }
            else if (currentPath == AspectStack.SelectPage(755))
            {
                result = SelectStub();
            }
            else if (currentPath == AspectStack.SelectPage(838))
            {
                result = EditActivity();
            }
            else if (currentPath == AspectStack.SelectPage(954) || currentPath == AspectStack.SelectPage(1038))
            {
                result = ResolveTreeNode();
            }
            else if (currentPath == AspectStack.SelectPage(1061) || currentPath == AspectStack.SelectPage(1078))
            {
                result = CopyBookmark();
            }
            else if (currentPath == AspectStack.SelectPage(975))
            {
                result = ViewTreeNode();
            }
            else if (currentPath == AspectStack.SelectPage(996))
            {
                result = TestView();
            }
            else if (currentPath == AspectStack.SelectPage(867) || currentPath == AspectStack.SelectPage(434))
            {
                result = RebuildIcon();
            }
            else if (currentPath == AspectStack.SelectPage(896))
            {
                result = ReduceDirectory();
            }
            else if (currentPath == AspectStack.SelectPage(1095))
            {
                result = ToggleDrive();
            }
            else if (currentPath == AspectStack.SelectPage(651))
            {
                result = EnableSolution();
            }
            else if (currentPath == AspectStack.SelectPage(1017))
            {
                result = ConnectImage();
            }
            else if (currentPath == AspectStack.SelectPage(676))
            {
                result = CleanActivity();
            }
            else if (currentPath == AspectStack.SelectPage(925))
            {
                result = RemoveSymbol();
            }
            else if (currentPath == AspectStack.SelectPage(782))
            {
                result = ListMenu();
            }
            else
            {
                // Any name with no builder raises NotSupportedException, with a message that
                // contains the name.
                throw new NotSupportedException(AspectStack.SelectPage(1130) + currentPath + AspectStack.SelectPage(1149));
            }

            return result;
        }
    }
}
