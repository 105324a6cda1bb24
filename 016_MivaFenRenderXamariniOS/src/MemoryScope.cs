/*
 * Maps character codes to glyph indices, or to short glyph sequences, much like a font cmap table.
 * Maps are built either from a code count (an identity map) or by tokenizing a ToUnicode-style
 * CMap stream. Both builders add raw segments through CreateSegment and then must call Sort, which
 * orders and merges the segments and may move values into MapData. Lookups first split a byte
 * string into a code with GetSegByteLength, then binary-search the sorted segments. When no
 * segment covers a code, the lookup moves on to the map linked through Next.
 */
using System;
using System.IO;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class MemoryScope
    {
        private string m_name;
        /// <summary>
        /// Next map in a fallback chain; both glyph lookups recurse into it when no segment of this
        /// map covers the code, so a cycle here would recurse without end.
        /// </summary>
        private MemoryScope m_next;
        private bool m_multiByte;

        /// <summary>
        /// Code-space ranges; GetSegByteLength reads InsertBookmark as a byte count, and
        /// CloneClient and SortVector as the inclusive low and high codes.
        /// </summary>
        System.Collections.Generic.List<OptionsContext> m_charRanges;
        /// <summary>
        /// Code segments; the lookups treat CloneClient as the first code, AddIcon as the last
        /// code, ToggleToolbox as a glyph offset or a MapData index, and InsertMenu as the kind of
        /// mapping.
        /// </summary>
        System.Collections.Generic.List<StoreToken> m_charSegments;
        /// <summary>
        /// Shared value pool for segments that index into it: per-code glyph values, or a length
        /// word followed by that many values for sequence segments.
        /// </summary>
        System.Collections.Generic.List<ushort> m_mapData;

        internal MemoryScope()
        {
            m_charRanges = new System.Collections.Generic.List<OptionsContext>();
            m_charSegments = new System.Collections.Generic.List<StoreToken>();
            m_mapData = new System.Collections.Generic.List<ushort>();
        }

        internal string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        internal MemoryScope Next
        {
            get { return m_next; }
            set { m_next = value; }
        }

        internal bool MultiByte
        {
            get { return m_multiByte; }
            set { m_multiByte = value; }
        }

        internal System.Collections.Generic.List<OptionsContext> CharRanges
        {
            get { return m_charRanges; }
        }

        internal System.Collections.Generic.List<StoreToken> CharSegments
        {
            get { return m_charSegments; }
        }

        internal System.Collections.Generic.List<ushort> MapData
        {
            get { return m_mapData; }
        }

        /// <summary>
        /// Returns false once the pool holds 65536 entries; segment offsets are ushort, so this
        /// keeps every index into the pool representable, and callers keep a segment unmerged when
        /// this fails.
        /// </summary>
        private bool AddMapData(ushort value)
        {
            if (m_mapData.Count >= 65536)
            {
                return false;
            }

            m_mapData.Add(value);
            return true;
        }

        /// <summary>
        /// Adds an unsorted segment; a reversed range is ignored, and a span over 16383 codes is
        /// split recursively, with the second part starting at startCode + 16383 and its offset
        /// moved forward by the same amount.
        /// </summary>
        internal void CreateSegment(ushort startCode, ushort endCode, RegistryTable flags, ushort offset)
        {
            if (startCode > endCode)
            {
                return;
            }

            // Both pieces are passed back through this method, so a long range ends up as a run of
            // segments whose spans are each at most 16383. The ushort cast on the offset wraps
            // modulo 65536.
            if ((endCode - startCode) > 16383)
            {
                CreateSegment(startCode, (ushort)(startCode + 16383), flags, offset);
                CreateSegment((ushort)(startCode + 16383), endCode, flags, (ushort)(offset + 16383));
                return;
            }

            StoreToken token = new StoreToken();
            token.CloneClient = startCode;
            // Only the span (end minus start) is stored, not the end code itself.
            token.SortVector = (ushort)(endCode - startCode);
            token.InsertMenu = flags;
            token.ToggleToolbox = offset;

            m_charSegments.Add(token);
        }

        internal void CreateSegment(ushort startCode, ushort endCode, ushort offset)
        {
            // A range covering more than one code becomes a lastUserData (linear) segment, and a
            // single code gets the zero flag value, which Sort can later merge into a linear run
            // or a MapData table.
            RegistryTable flags = (endCode - startCode != 0) ? RegistryTable.lastUserData : default(RegistryTable);
            CreateSegment(startCode, endCode, flags, offset);
        }

        /// <summary>
        /// Orders the segments with StoreToken.DisableTemplate, then compacts them in place. Index
        /// j is the last kept segment and i is the next candidate, and every candidate is either
        /// merged into j or copied to ++j. The binary searches in the lookup methods depend on this
        /// order.
        /// </summary>
        internal void Sort()
        {
            if (m_charSegments.Count <= 1)
            {
                return;
            }

            m_charSegments.Sort(StoreToken.DisableTemplate);

            int j = 0;
            int i = 1;

            for (; i < m_charSegments.Count; i++)
            {
                // Sequence segments are never merged, because their ToggleToolbox points at a
                // length-prefixed block in MapData.
                if (m_charSegments[i].InsertMenu == RegistryTable.handlerCollection)
                {
                    m_charSegments[++j] = m_charSegments[i];
                    continue;
                }

                // Merging is tried only when segment i begins exactly one code after segment j
                // ends; otherwise i is kept as its own segment.
                if (m_charSegments[j].AddIcon + 1 == m_charSegments[i].CloneClient)
                {
                    // The offsets continue linearly: for example, j covering 65..65 with offset 10
                    // and i starting at 66 with offset 11 gives 0 + 10 + 1 = 11, so code 66 still
                    // resolves to code - start + offset.
                    if ((m_charSegments[j].AddIcon - m_charSegments[j].CloneClient + m_charSegments[j].ToggleToolbox + 1) == m_charSegments[i].ToggleToolbox)
                    {
                        if ((int)m_charSegments[j].InsertMenu == 0 || m_charSegments[j].InsertMenu == RegistryTable.lastUserData)
                        {
                            // The merged span is capped at 16383, the same limit CreateSegment
                            // uses; j becomes or stays linear and only its span grows.
                            if ((m_charSegments[i].AddIcon - m_charSegments[j].CloneClient) <= 16383)
                            {
                                m_charSegments[j].InsertMenu = RegistryTable.lastUserData;
                                m_charSegments[j].SortVector = (ushort)(m_charSegments[i].AddIcon - m_charSegments[j].CloneClient);

                                continue;
                            }
                        }

                        // A table segment absorbs a following single code by appending that code's
                        // value to MapData. The value lands at the correct index because, during
                        // the pass, only the current j segment appends to the pool.
                        if (m_charSegments[j].InsertMenu == RegistryTable.namesCount)
                        {
                            if ((int)m_charSegments[i].InsertMenu == 0)
                            {
                                if ((m_charSegments[i].AddIcon - m_charSegments[j].CloneClient) <= 16383)
                                {
                                    if (AddMapData(m_charSegments[i].ToggleToolbox))
                                    {
                                        m_charSegments[j].SortVector = (ushort)(m_charSegments[i].AddIcon - m_charSegments[j].CloneClient);
                                        continue;
                                    }
                                    m_charSegments[++j] = m_charSegments[i];
                                    continue;
                                }
                            }
                        }

                        if (m_charSegments[j].InsertMenu == RegistryTable.namesCount && m_charSegments[i].InsertMenu == RegistryTable.lastUserData)
                        {
                            m_charSegments[++j] = m_charSegments[i];
                            continue;
                        }

                        m_charSegments[++j] = m_charSegments[i];
                        continue;
                    }
                    else
                    {
                        // The offsets do not continue, so two adjacent single codes are turned
                        // into a table segment. Both values are pushed into MapData and j's offset
                        // points at the first of them; for example, offsets 10 and 20 give pool
                        // entries [10, 20], and code 66 then reads pool index 66 - 65 + 0 = 1,
                        // which holds 20.
                        if ((int)m_charSegments[j].InsertMenu == 0)
                        {
                            if ((int)m_charSegments[i].InsertMenu == 0)
                            {
                                var res1 = AddMapData(m_charSegments[j].ToggleToolbox);
                                var res2 = AddMapData(m_charSegments[i].ToggleToolbox);

                                // If the pool is full, i is kept separate.
                                if (res1 && res2)
                                {
                                    m_charSegments[j].InsertMenu = RegistryTable.namesCount;
                                    m_charSegments[j].SortVector = (ushort)(m_charSegments[i].AddIcon - m_charSegments[j].CloneClient);
                                    m_charSegments[j].ToggleToolbox = (ushort)(m_mapData.Count - 2);
                                    continue;
                                }

                                m_charSegments[++j] = m_charSegments[i];
                                continue;
                            }
                        }

                        if (m_charSegments[j].InsertMenu == RegistryTable.namesCount)
                        {
                            if ((int)m_charSegments[i].InsertMenu == 0)
                            {
                                if ((m_charSegments[i].AddIcon - m_charSegments[j].CloneClient) <= 16383)
                                {
                                    if (AddMapData(m_charSegments[i].ToggleToolbox))
                                    {
                                        m_charSegments[j].SortVector = (ushort)(m_charSegments[i].AddIcon - m_charSegments[j].CloneClient);
                                        continue;
                                    }

                                    m_charSegments[++j] = m_charSegments[i];
                                    continue;
                                }
                            }
                        }

                        m_charSegments[++j] = m_charSegments[i];
                        continue;
                    }
                }
                else
                {
                    m_charSegments[++j] = m_charSegments[i];
                    continue;
                }
            }

            // Drops the stale tail left behind by the in-place compaction.
            m_charSegments.RemoveRange(j + 1, m_charSegments.Count - j - 1);
        }

        /// <summary>
        /// Reads up to four bytes big-endian from startIndex, and after each byte checks the ranges
        /// whose byte count equals the bytes read so far. For example, the bytes 0x01 0x41 with a
        /// single two-byte range 0..0xFFFF give no match at length 1, then return 0x0141 with
        /// length 2. With no match, or no bytes left to read, it returns code 0 and length 1, so a
        /// caller can always advance by at least one byte.
        /// </summary>
        internal int GetSegByteLength(byte[] charCodes, int startIndex, out int charCodeLength)
        {
            int charCode = 0;

            int steps = Math.Min(charCodes.Length - startIndex, 4);

            for (int i = 0; i < steps; i++)
            {
                charCode = (charCode << 8) | charCodes[i + startIndex];

                for (int j = 0; j < m_charRanges.Count; j++)
                {
                    if (m_charRanges[j].InsertBookmark == (i + 1))
                    {
                        if (charCode >= m_charRanges[j].CloneClient)
                        {
                            if (charCode <= m_charRanges[j].SortVector)
                            {
                                charCodeLength = i + 1;
                                return charCode;
                            }
                        }
                    }
                }
            }

            charCodeLength = 1;
            return 0;
        }

        /// <summary>
        /// Binary search for the segment containing the code. A table segment returns MapData[code
        /// - start + offset], or -1 when that index is outside the pool. A sequence segment returns
        /// -1 because it holds several glyphs. Any other segment returns code - start + offset
        /// directly.
        /// </summary>
        internal int GetGlyphIndexFormat4(int charCode)
        {
            int left = 0;
            int right = m_charSegments.Count - 1;

            while (left <= right)
            {
                int middle = ((left + right) >> 1);

                if (charCode < m_charSegments[middle].CloneClient)
                {
                    right = middle - 1;
                }
                else if (charCode > m_charSegments[middle].AddIcon)
                {
                    left = middle + 1;
                }
                else
                {
                    int pos = charCode - m_charSegments[middle].CloneClient + m_charSegments[middle].ToggleToolbox;
                    if (m_charSegments[middle].InsertMenu == RegistryTable.namesCount)
                    {
                        if (pos < 0 || pos >= m_mapData.Count)
                        {
                            return -1;
                        }

                        return m_mapData[pos];
                    }

                    if (m_charSegments[middle].InsertMenu == RegistryTable.handlerCollection)
                    {
                        return -1;
                    }

                    return pos;
                }
            }

            // No segment here covers the code, so the Next chain decides; -1 means that no map in
            // the chain maps the code.
            if (m_next != null)
            {
                return m_next.GetGlyphIndexFormat4(charCode);
            }

            return -1;
        }

        /// <summary>
        /// Same search as GetGlyphIndexFormat4, but the result is written into glyhIndexSequence
        /// and the count written is returned. A result of 0 means the code is unmapped, the array
        /// is too small, or the pool index is out of range.
        /// </summary>
        internal int GetMultipleGlyphIndexFormat4(int charCode, int[] glyhIndexSequence)
        {
            int i;

            int left = 0;
            int right = m_charSegments.Count - 1;
            int pos;
            int sequenceIndex;

            while (left <= right)
            {
                int middle = ((left + right) >> 1);

                if (charCode < m_charSegments[middle].CloneClient)
                {
                    right = middle - 1;
                }
                else if (charCode > m_charSegments[middle].AddIcon)
                {
                    left = middle + 1;
                }
                else
                {
                    pos = charCode - m_charSegments[middle].CloneClient + m_charSegments[middle].ToggleToolbox;
                    if (m_charSegments[middle].InsertMenu == RegistryTable.namesCount)
                    {
                        if (pos < 0 || pos >= m_mapData.Count || glyhIndexSequence.Length < 1)
                        {
                            return 0;
                        }

                        glyhIndexSequence[0] = m_mapData[pos];
                        return 1;
                    }
                    else
                    {
                        if (m_charSegments[middle].InsertMenu == RegistryTable.handlerCollection)
                        {
                            // For a sequence segment, the pool entry at the offset is the sequence
                            // length, and the glyphs follow it.
                            sequenceIndex = m_charSegments[middle].ToggleToolbox;

                            if (sequenceIndex >= m_mapData.Count)
                            {
                                return 0;
                            }

                            int sequenceLength = m_mapData[sequenceIndex];
                            // The length is clamped to the values that actually follow in the pool
                            // and to the caller's array. For example, a stored length of 5 with
                            // only 3 values left and an array of 4 yields 3.
                            sequenceLength = Math.Min(sequenceLength, m_mapData.Count - sequenceIndex - 1);
                            sequenceLength = Math.Min(sequenceLength, glyhIndexSequence.Length);

                            for (i = 0; i < sequenceLength; i++)
                            {
                                glyhIndexSequence[i] = m_mapData[sequenceIndex + i + 1];
                            }

                            return sequenceLength;
                        }
                        else
                        {
                            if (glyhIndexSequence.Length < 1)
                            {
                                return 0;
                            }

                            glyhIndexSequence[0] = pos;
                            return 1;
                        }
                    }
                }
            }

            if (m_next != null)
            {
                return m_next.GetMultipleGlyphIndexFormat4(charCode, glyhIndexSequence);
            }

            return 0;
        }

        /// <summary>
        /// Builds an identity map: one code-space range of codeLength bytes covering 0..0xFFFF, and
        /// linear segments with offset 0, so each code maps to itself. Name is formed from two
        /// strings chosen by multiByte.
        /// </summary>
        internal static MemoryScope Parse(bool multiByte, int codeLength)
        {
            MemoryScope cmap = new MemoryScope();

            cmap.Name = ClientCollection.FreeControl(144) + (multiByte ? ClientCollection.FreeControl(166) : ClientCollection.FreeControl(163));
            cmap.MultiByte = multiByte;

            cmap.CharRanges.Add(new OptionsContext((ushort)codeLength, 0, 0xFFFF));

            // The full range exceeds 16383 codes, so CreateSegment splits it before Sort runs.
            cmap.CreateSegment(0, 0xFFFF, 0);
            cmap.Sort();

            return cmap;
        }

        /// <summary>
        /// Tokenizes the decoded stream and switches modes on marker tokens. Each data token is
        /// stored in codeData as a pair of value and byte length. Code-space mode emits a range
        /// every two tokens, character mode emits a single-code segment every two tokens, and range
        /// mode emits a linear segment every three tokens, using the values at indices 0, 2 and 4.
        /// Sort must run before the map is used.
        /// </summary>
        internal static MemoryScope Parse(PdfCosStream toUnicodeStream)
        {
            MemoryScope result = new MemoryScope();
            result.MultiByte = true;

            byte[] block = new byte[16384];
            bool inCharMapping = false;
            bool inRangeMapping = false;
            bool inCodeSpaceRange = false;
            PdfBlockStream blockStream = toUnicodeStream.DecodedStream as PdfBlockStream;
            bool endOfData = false;
            int blockLength = 0;
            int wordCount = 0;
            ushort[] codeData = new ushort[128];

            TreeNodeQueue tokenizer = new TreeNodeQueue(blockStream);

            OptionsAttribute tokenType = OptionsAttribute.nextReason;

            while (!endOfData)
            {
                // A negative length or the nextReason token type ends the loop.
                blockLength = tokenizer.FreeDomain(block, out tokenType);

                if ((blockLength < 0) || (tokenType == OptionsAttribute.nextReason))
                {
                    endOfData = true;
                    break;
                }

                // The raw token bytes stay in block for parsing; this trimmed UTF-8 text is used
                // only to recognise markers.
                string token = System.Text.Encoding.UTF8.GetString(block, 0, blockLength).Trim();

                if (token == ClientCollection.FreeControl(169))
                {
                    inCodeSpaceRange = true;
                    wordCount = 0;
                }
                else if (token == ClientCollection.FreeControl(208))
                {
                    inCodeSpaceRange = false;
                }
                else if (token == ClientCollection.FreeControl(243))
                {
                    inCharMapping = true;
                    wordCount = 0;
                }
                else if (token == ClientCollection.FreeControl(268))
                {
                    inRangeMapping = true;
                    wordCount = 0;
                }
                else if (token == ClientCollection.FreeControl(295))
                {
                    inCharMapping = false;
                }
                else if (token == ClientCollection.FreeControl(316))
                {
                    inRangeMapping = false;
                }
                else if (inCodeSpaceRange)
                {
                    // Code-space tokens are always read as hex; ParseHexCode yields 0 for tokens
                    // that are not one or two bytes long.
                    codeData[wordCount++] = ParseHexCode(block, blockLength);
                    codeData[wordCount++] = (ushort)blockLength;

                    if (wordCount == 4)
                    {
                        // The range entry is built from the byte length of the low code, the low
                        // code, and the high code.
                        result.CharRanges.Add(new OptionsContext(codeData[1], codeData[0], codeData[2]));
                        wordCount = 0;
                    }
                }
                else if (inCharMapping | inRangeMapping)
                {
                    // Tokens of type windowHeader are read as hex bytes, and any other token as
                    // ASCII decimal digits, truncated to ushort.
                    if (tokenType == OptionsAttribute.windowHeader)
                    {
                        codeData[wordCount++] = ParseHexCode(block, blockLength);
                    }
                    else
                    {
                        codeData[wordCount++] = (ushort)ParseDecimal(block, blockLength);
                    }

                    codeData[wordCount++] = (ushort)blockLength;

                    if (wordCount == 4)
                    {
                        if (inCharMapping)
                        {
                            // The source code and the destination value become a single-code
                            // segment whose offset is the destination value.
                            result.CreateSegment(codeData[0], codeData[0], RegistryTable.keywordsAvailable, codeData[2]);
                            wordCount = 0;
                        }
                        else
                        {
                            if (!inRangeMapping)
                            {
                                wordCount = 0;
                            }
                        }
                    }

                    if (wordCount == 6)
                    {
                        if (inRangeMapping)
                        {
                            // Low code, high code and starting value become a linear segment;
                            // CreateSegment splits it if it spans more than 16383 codes.
                            result.CreateSegment(codeData[0], codeData[2], RegistryTable.lastUserData, codeData[4]);
                        }

                        wordCount = 0;
                    }
                }
            }

            result.Sort();

            return result;
        }

        /// <summary>
        /// Reads one whitespace-delimited word into node. Leading space, LF, CR and TAB bytes are
        /// skipped, and reading stops at the first such byte after content, at the end of the
        /// stream, or when the buffer is full. It returns the number of bytes stored, which is 0 at
        /// the end of the stream.
        /// </summary>
        private static int ReadWord(System.IO.Stream blockStream, byte[] node)
        {
            int count = 0;
            int readByte = 0;
            bool beginChar32WasRead = false;

            while (count < node.Length)
            {
                readByte = blockStream.ReadByte();

                if (readByte == -1)
                {
                    break;
                }

                //32-space, 10-LF, 13-CR, 9-TAB
                if (readByte == 32 || readByte == 10 || readByte == 13 || readByte == 9)
                {
                    if (beginChar32WasRead == false)
                    {
                        continue;
                    }
                    else
                    {
                        break;
                    }
                }

                node[count++] = (byte)readByte;
                beginChar32WasRead = true;
            }

            return count;
        }

        /// <summary>
        /// Treats one or two bytes as a big-endian code, for example 0x12 0x34 gives 0x1234; any
        /// other length gives 0.
        /// </summary>
        private static ushort ParseHexCode(byte[] charCodesBuffer, int charCodesBufferLength)
        {
            ushort charCodes = 0;
            if (charCodesBufferLength == 1)
            {
                charCodes = charCodesBuffer[0];
            }
            else if (charCodesBufferLength == 2)
            {
                charCodes = (ushort)(charCodesBuffer[0] * 0x100 + (ushort)charCodesBuffer[1]);
            }
            return charCodes;
        }

        /// <summary>
        /// Accumulates ASCII digits from the rightmost digit with growing powers of ten, for
        /// example "123" gives 3 + 20 + 100. No sign or digit check is made.
        /// </summary>
        private static int ParseDecimal(byte[] charCodesBuffer, int charCodesBufferLength)
        {
            int charCodes = 0;
            int beg = 1;

            for (int i = charCodesBufferLength - 1; i >= 0; i--)
            {
                charCodes = charCodes + (charCodesBuffer[i] - 48) * beg;
                beg *= 10;
            }

            return charCodes;
        }

        /// <summary>
        /// Returns the predefined map for a known font name by calling its factory method; several
        /// names share a factory. An unknown name throws NotSupportedException, with the name in
        /// the message.
        /// </summary>
        internal static MemoryScope AttachStub(string fontName)
        {
            MemoryScope result = null;

            if (fontName == ClientCollection.FreeControl(339))
            {
                result = ResolveDirectory();
            }
            else if (fontName == ClientCollection.FreeControl(372))
            {
                result = DetachDialog();
            }
            else if (fontName == ClientCollection.FreeControl(403) || fontName == ClientCollection.FreeControl(440))
            {
                result = LoadDevice();
            }
            else if (fontName == ClientCollection.FreeControl(477))
            {
                result = CloneStub();
            }
            else if (fontName == ClientCollection.FreeControl(514))
            {
                result = SplitDisk();
            }
            else if (fontName == ClientCollection.FreeControl(539) || fontName == ClientCollection.FreeControl(564))
            {
                result = OrderVector();
            }
            else if (fontName == ClientCollection.FreeControl(589))
            {
                result = SelectTextFile();
            }
            else if (fontName == ClientCollection.FreeControl(616))
            {
                result = SelectPath();
            }
            else if (fontName == ClientCollection.FreeControl(645))
            {
                result = BuildStub();
            }
            else if (fontName == ClientCollection.FreeControl(676))
            {
                result = PublishCondition();
            }
            else if (fontName == ClientCollection.FreeControl(703))
            {
                result = AttachMenu();
            }
            else if (fontName == ClientCollection.FreeControl(730))
            {
                result = ConnectMethod();
            }
            else if (fontName == ClientCollection.FreeControl(759) || fontName == ClientCollection.FreeControl(780))
            {
                result = ExitAddin();
            }
            else if (fontName == ClientCollection.FreeControl(803) || fontName == ClientCollection.FreeControl(820))
            {
                result = BuildDockingPane();
            }
            else if (fontName == ClientCollection.FreeControl(837))
            {
                result = DeleteSelection();
            }
            else if (fontName == ClientCollection.FreeControl(858))
            {
                result = ToggleTemplate();
            }
            else if (fontName == ClientCollection.FreeControl(879))
            {
                result = AllocateMenu();
            }
            else if (fontName == ClientCollection.FreeControl(908))
            {
                result = SearchPath();
            }
            else if (fontName == ClientCollection.FreeControl(937))
            {
                result = NavigateMemory();
            }
            else if (fontName == ClientCollection.FreeControl(972))
            {
                result = AllocateMenu();
            }
            else if (fontName == ClientCollection.FreeControl(1003))
            {
                result = ExtractRegistry();
            }
            else if (fontName == ClientCollection.FreeControl(1028))
            {
                result = CopyCommand();
            }
            else if (fontName == ClientCollection.FreeControl(1049))
            {
                result = CloseFile();
            }
            else if (fontName == ClientCollection.FreeControl(1074))
            {
                result = ReplaceBookmark();
            }
            else if (fontName == ClientCollection.FreeControl(1103))
            {
                result = ReduceImage();
            }
            else
            {
                throw new NotSupportedException(ClientCollection.FreeControl(1130) + fontName + ClientCollection.FreeControl(1149));
            }

            return result;
        }
    }
}
