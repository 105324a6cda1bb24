namespace MivaFen.Graphics.Fonts.Otf
{
    using System.ComponentModel;
    using System.IO;

    /// <summary>
    /// Provides data about OpenType font cmap table.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OtfCmapTable : OtfTable
    {
        private ushort rootGenerator;
        private ushort firstPath;

        private OtfEncodingRecordTable[] namesMap;

        internal OtfCmapTable()
        {
            this.tag = 0x636D6170;
        }

        internal ushort ConnectIcon
        {
            get
            {
                return this.rootGenerator;
            }

            set
            {
                this.rootGenerator = value;
            }
        }

        internal ushort BatchBuildResource
        {
            get
            {
                return this.firstPath;
            }

            set
            {
                this.firstPath = value;
            }
        }

        /// <summary>
        /// Provides encoding records.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public OtfEncodingRecordTable[] EncodingRecords
        {
            get
            {
                return this.namesMap;
            }

            set
            {
                this.namesMap = value;
            }
        }

        /// <summary>
        /// Returns the first record that matches both the platform and the encoding, or null if
        /// none matches. This throws if the records were never read.
        /// </summary>
        internal OtfEncodingRecordTable FreeSelection(ushort handlerHeader, ushort timerID)
        {
            for (int i = 0; i < this.namesMap.Length; i++)
            {
                if (this.namesMap[i].PlatformID == handlerHeader)
                {
                    if (this.namesMap[i].EncodingID == timerID)
                    {
                        return this.namesMap[i];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// handlerHeader is a flat list of platform and encoding pairs to exclude, for example {3,
        /// 0, 1, 0}. It returns the first record not in that list, or null. An odd-length list
        /// throws on its last index.
        /// </summary>
        internal OtfEncodingRecordTable PrintSolution(ushort[] handlerHeader)
        {
            for (int i = 0; i < this.namesMap.Length; i++)
            {
                bool isExclude = false;
                for (int j = 0; j < handlerHeader.Length; j += 2)
                {
                    if (this.namesMap[i].PlatformID == handlerHeader[j])
                    {
                        if (this.namesMap[i].EncodingID == handlerHeader[j + 1])
                        {
                            isExclude = true;
                        }
                    }
                }

                if (!isExclude)
                {
                    return this.namesMap[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Reads the header and every encoding record first, then seeks to each subtable and fills
        /// that record's EncodingMap. Formats that are not handled are skipped and leave the map
        /// empty.
        /// </summary>
        internal static OtfCmapTable ViewDrive(Stream handlerHeader, uint timerID)
        {
            // https://docs.microsoft.com/en-us/typography/opentype/spec/otff

            long fileShare = handlerHeader.Position;
            // Subtable offsets in the records are relative to the cmap start, so this value must
            // be kept before any read moves the stream.
            long anchorType = fileShare;
            OtfCmapTable batchBuildPanel = new OtfCmapTable();
            if (timerID > 0)
            {
                batchBuildPanel.IsValid = (anchorType + timerID) <= handlerHeader.Length;
            }

            batchBuildPanel.rootGenerator = OtfCmapTable.IncreaseCommand(handlerHeader, ref batchBuildPanel.isValid);
            batchBuildPanel.firstPath = OtfCmapTable.IncreaseCommand(handlerHeader, ref batchBuildPanel.isValid);
            batchBuildPanel.namesMap = new OtfEncodingRecordTable[batchBuildPanel.firstPath];

            for (int i = 0; i < batchBuildPanel.firstPath; i++)
            {
                batchBuildPanel.namesMap[i] = OtfEncodingRecordTable.ViewDrive(handlerHeader, 0);
            }

            // https://docs.microsoft.com/en-us/typography/opentype/spec/cmap
            for (int i = 0; i < batchBuildPanel.EncodingRecords.Length; i++)
            {
                // RemoveIcon is unsigned, so this test is always true. Only the length test below
                // limits the seek.
                if (batchBuildPanel.EncodingRecords[i].RemoveIcon >= 0)
                {
                    if (batchBuildPanel.EncodingRecords[i].RemoveIcon < handlerHeader.Length)
                    {
                        handlerHeader.Seek(anchorType + batchBuildPanel.EncodingRecords[i].RemoveIcon, SeekOrigin.Begin);
                        // Each subtable starts with its format word. It is read here so that each
                        // case below starts reading at the length field.
                        batchBuildPanel.EncodingRecords[i].HideEmulator = OtfCmapTable.IncreaseCommand(handlerHeader, ref batchBuildPanel.isValid); // subtable format

                        switch (batchBuildPanel.EncodingRecords[i].HideEmulator)
                        {
                            case 0x0000: // https://docs.microsoft.com/en-us/typography/opentype/spec/cmap#format-0-byte-encoding-table
                                {
                                    // uint16      format       Format number is set to 0.
                                    // uint16      length       This is the length in bytes of the subtable.
                                    // uint16      language     Please see "Note on the language field in 'cmap' subtables" in this document.
                                    // uint8       glyphIdArray[256] An array that maps character codes to glyph index values.

                                    // length
                                    OtfCmapTable.IncreaseCommand(handlerHeader, ref batchBuildPanel.isValid);

                                    // language
                                    batchBuildPanel.EncodingRecords[i].BatchBuildTreeNode = OtfCmapTable.IncreaseCommand(handlerHeader, ref batchBuildPanel.isValid);

                                    for (ushort j = 0; j < 256; j++)
                                    {
                                        // Each byte of the glyph array maps the character code
                                        // equal to its index, for codes 0 to 255.
                                        batchBuildPanel.EncodingRecords[i].EncodingMap[j] = OtfCmapTable.SplitNode(handlerHeader, ref batchBuildPanel.isValid);
                                    }

                                    break;
                                }

                            case 0x0002: // https://docs.microsoft.com/en-us/typography/opentype/spec/cmap#format-2-high-byte-mapping-through-table
                                {
                                    // uint16      format       Format number is set to 2.
                                    // uint16      length       This is the length in bytes of the subtable.
                                    // uint16      language     Please see "Note on the language field in 'cmap' subtables" in this document.

                                    //// uint16      subHeaderKeys[256] Array that maps high bytes to subHeaders: value is subHeader index × 8.

                                    //// The variable-length subHeaders array. The number of subHeaders is equal to the max value in the subHeaderKeys array + 1. Each subHeader is an 8 byte structure, as follows:
                                    //// --- uint16 firstCode First valid low-byte for this sub-header.
                                    //// --- uint16 entryCount Number of valid low-bytes following this sub-header.
                                    //// --- int16 idDelta See text below.
                                    //// --- uint16 idRangeOffset See text below.

                                    //// uint16      glyphArray[] Array of glyph index values for character codes in the font.

                                    OtfCmapTable.IncreaseCommand(handlerHeader, ref batchBuildPanel.isValid); // length
                                    batchBuildPanel.EncodingRecords[i].BatchBuildTreeNode = OtfCmapTable.IncreaseCommand(handlerHeader, ref batchBuildPanel.isValid); // language
                                    ushort[] subHeaderKeys = new ushort[256];
                                    int subHeadersCount = 0;
                                    for (int j = 0; j < subHeaderKeys.Length; j++)
                                    {
                                        subHeaderKeys[j] = OtfCmapTable.IncreaseCommand(handlerHeader, ref batchBuildPanel.isValid);
                                        // Each key holds a subheader index times 8, so dividing by
                                        // 8 gives the index. The highest index plus one is the
                                        // number of subheaders.
                                        subHeadersCount = System.Math.Max(subHeadersCount, subHeaderKeys[j] / 8);
                                    }

                                    ushort[] firstCode = new ushort[subHeadersCount + 1];
                                    ushort[] entryCount = new ushort[subHeadersCount + 1];
                                    short[] idDelta = new short[subHeadersCount + 1];
                                    ushort[] idRangeOffset = new ushort[subHeadersCount + 1];
                                    // idRangeOffset counts from the position of that field itself,
                                    // so its stream position is saved for the seek below.
                                    long[] idRangeOffsetPositions = new long[subHeadersCount + 1];

                                    for (int j = 0; j <= subHeadersCount; j++)
                                    {
                                        firstCode[j] = OtfCmapTable.IncreaseCommand(handlerHeader, ref batchBuildPanel.isValid);
                                        entryCount[j] = OtfCmapTable.IncreaseCommand(handlerHeader, ref batchBuildPanel.isValid);
                                        idDelta[j] = OtfCmapTable.CheckSolution(handlerHeader, ref batchBuildPanel.isValid);
                                        idRangeOffsetPositions[j] = handlerHeader.Position;
                                        idRangeOffset[j] = OtfCmapTable.IncreaseCommand(handlerHeader, ref batchBuildPanel.isValid);
                                    }

                                    for (int j = 0; j <= subHeadersCount; j++)
                                    {
                                        int currentHeadCode = firstCode[j];
                                        for (int highByte = 0; highByte < subHeaderKeys.Length; highByte++)
                                        {
                                            // Subheader 0 serves the single-byte codes, so it is read
                                            // once with a high byte of 0. Any other subheader is read
                                            // for each high byte whose key points to it.
                                            if (j == 0 ? highByte != 0 : subHeaderKeys[highByte] / 8 != j)
                                            {
                                                continue;
                                            }

                                            // Example: a field stored at position 1000 with the value
                                            // 20 means the glyph array for this subheader starts at
                                            // 1020.
                                            long currentPosition = handlerHeader.Seek(idRangeOffsetPositions[j] + idRangeOffset[j], SeekOrigin.Begin);

                                            for (int k = 0; k < entryCount[j]; k++)
                                            {
                                                // The high byte is the key position that points to
                                                // this subheader.
                                                int charCode = ((highByte << 8) + (currentHeadCode + k));
                                                ushort glyph = OtfCmapTable.IncreaseCommand(handlerHeader, ref batchBuildPanel.isValid);
                                                int glyphIndex = glyph;
                                                // The delta is added only to nonzero glyphs and
                                                // wraps modulo 65536.
                                                if (glyph != 0)
                                                {
                                                    glyphIndex = (glyph + idDelta[j]) & 0xFFFF;
                                                }

                                                // The cast to ushort folds any code above 0xFFFF back
                                                // into 16 bits before it is used as a key.
                                                batchBuildPanel.EncodingRecords[i].EncodingMap[(ushort)charCode] = glyphIndex;
                                            }
                                        }
                                    }

                                    break;
                                }

                            case 0x0004: // https://docs.microsoft.com/en-us/typography/opentype/spec/cmap#format-4-segment-mapping-to-delta-values
                                {
                                    // uint16      format            Format number is set to 4.
                                    // uint16      length            This is the length in bytes of the subtable.
                                    // uint16      language          Please see "Note on the language field in 'cmap' subtables" in this document.
                                    // uint16      segCountX2        2 × segCount.
                                    // uint16      searchRange       2 × (2**floor(log2(segCount)))
                                    // uint16      entrySelector     log2(searchRange/2)
                                    // uint16      rangeShift        (2 × segCount) - searchRange
                                    // uint16      endCode[segCount] End characterCode for each segment, last=0xFFFF.
                                    // uint16      reservedPad       Set to 0.
                                    // uint16      startCode[segCount] Start character code for each segment.
                                    // int16       idDelta[segCount] Delta for all character codes in segment.
                                    // uint16      glyphIndexArray[variable] Glyph index array (arbitrary length).
                                    ushort subtableLength = OtfCmapTable.IncreaseCommand(handlerHeader, ref batchBuildPanel.isValid); // length
                                    // The subtable length is later reduced by the fixed fields to
                                    // give the size of the glyph array.
                                    int glyphIndexArrayLength = subtableLength;
                                    batchBuildPanel.EncodingRecords[i].BatchBuildTreeNode = OtfCmapTable.IncreaseCommand(handlerHeader, ref batchBuildPanel.isValid); // language

                                    ushort segCount = (ushort)OtfCmapTable.IncreaseCommand(handlerHeader, ref batchBuildPanel.isValid); // segCountX2
                                    // The file stores twice the segment count. Example: a stored
                                    // value of 10 gives 5 segments.
                                    ushort segCountMax = (ushort)(segCount / 2);
                                    OtfCmapTable.IncreaseCommand(handlerHeader, ref batchBuildPanel.isValid); // searchRange
                                    OtfCmapTable.IncreaseCommand(handlerHeader, ref batchBuildPanel.isValid); // entrySelector
                                    OtfCmapTable.IncreaseCommand(handlerHeader, ref batchBuildPanel.isValid); // rangeShift

                                    ushort[] endCode = new ushort[segCountMax];
                                    for (int j = 0; j < segCountMax; j++)
                                    {
                                        endCode[j] = OtfCmapTable.IncreaseCommand(handlerHeader, ref batchBuildPanel.isValid);
                                    }

                                    // This padding word sits between the end codes and the start
                                    // codes and must be read to stay in step.
                                    ushort reservedPad = OtfCmapTable.IncreaseCommand(handlerHeader, ref batchBuildPanel.isValid);

                                    ushort[] startCode = new ushort[segCountMax];
                                    ushort charCodes = 0;
                                    for (int j = 0; j < segCountMax; j++)
                                    {
                                        startCode[j] = OtfCmapTable.IncreaseCommand(handlerHeader, ref batchBuildPanel.isValid);
                                        if (endCode[j] != 0xFFFF)
                                        {
                                            // The total code count is a ushort and wraps above
                                            // 65535. The final 0xFFFF segment is left out of it.
                                            charCodes = (ushort)(charCodes + endCode[j] - startCode[j] + 1);
                                        }
                                    }

                                    int[] idDelta = new int[segCountMax];
                                    for (int j = 0; j < segCountMax; j++)
                                    {
                                        idDelta[j] = OtfCmapTable.CheckSolution(handlerHeader, ref batchBuildPanel.isValid);
                                    }

                                    ushort[] idRangeOffset = new ushort[segCountMax];
                                    for (int j = 0; j < segCountMax; j++)
                                    {
                                        idRangeOffset[j] = OtfCmapTable.IncreaseCommand(handlerHeader, ref batchBuildPanel.isValid);
                                    }

                                    const int reservedEncodingSpace = 16;
                                    // The fixed part is taken as 16 bytes plus 8 per segment.
                                    // Example: a length of 100 with 5 segments leaves 100 - 56 =
                                    // 44 bytes, which is 22 glyph entries.
                                    glyphIndexArrayLength = glyphIndexArrayLength - ((segCountMax * 8) + reservedEncodingSpace);
                                    if (glyphIndexArrayLength <= 0)
                                    {
                                        glyphIndexArrayLength = 0;
                                    }

                                    ushort[] glyphIndexArray = new ushort[glyphIndexArrayLength / 2];
                                    for (int j = 0; j < glyphIndexArray.Length; j++)
                                    {
                                        glyphIndexArray[j] = OtfCmapTable.IncreaseCommand(handlerHeader, ref batchBuildPanel.isValid);
                                    }

                                    // Note that while the range values in the 'cmap' format 4 subtable are contiguous, the Unicode Cmap style usually only includes start and end values for runs of codes that are contiguously mapped. Since both the startCharCode and endCode parameters are the same as the corresponding values in the Unicode Cmap subtable, and two bytes are needed to specify each value for each range, the simple calculation of subtable_length written in 'cmap' format 4 subtables is:
                                    // length = 8 + (segCount × 8) + (number of idDelta values + idRangeOffset values) × 2
                                    // We can further simplify to:
                                    // length = 16 + (segCount × 8)
                                    for (int j = 0; j < segCountMax; j++)
                                    {
                                        if (endCode[j] != 0xFFFF)
                                        {
                                            // Segments ending at 0xFFFF are skipped. That also
                                            // keeps the ushort loop from wrapping, since charCode
                                            // <= 0xFFFF would always be true.
                                            for (ushort charCode = startCode[j]; charCode <= endCode[j]; charCode++)
                                            {
                                                ushort glyphIndex = 0;
                                                if (idRangeOffset[j] > 0)
                                                {
                                                    // This is an index into the glyph array counted from
                                                    // after the offset table. The result is checked for
                                                    // range, and any index outside it gives glyph 0.
                                                    int value = ((idRangeOffset[j] + (j + 1) * 2) / 2 - (segCountMax + 1) + (charCode - startCode[j])) % 65536;
                                                    if (value >= 0 && value < glyphIndexArray.Length)
                                                    {
                                                        glyphIndex = glyphIndexArray[value];
                                                        if (glyphIndex != 0)
                                                        {
                                                            glyphIndex = (ushort)((glyphIndex + idDelta[j]) & 0xFFFF);
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // The modulo does not wrap a negative sum, but the
                                                    // cast to ushort does. Example: code 65 with a delta
                                                    // of -29 gives glyph 36.
                                                    glyphIndex = (ushort)((charCode + idDelta[j]) % 65536);
                                                }

                                                batchBuildPanel.EncodingRecords[i].EncodingMap[charCode] = glyphIndex;

                                                // Codes from 0xF001 up to 0xF7FF are also added
                                                // under their low byte, but only where that byte has
                                                // no entry yet. An entry set by a real low code is
                                                // never overwritten.
                                                if (charCode >= 0xF001 && charCode < 0xF800)
                                                {
                                                    ushort glyphCode = (ushort)(charCode & 0xFF);
                                                    if (!batchBuildPanel.EncodingRecords[i].EncodingMap.ContainsKey(glyphCode))
                                                    {
                                                        batchBuildPanel.EncodingRecords[i].EncodingMap[glyphCode] = glyphIndex;
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    break;
                                }

                            case 0x0006: // https://docs.microsoft.com/en-us/typography/opentype/spec/cmap#format-6-trimmed-table-mapping
                                {
                                    // uint16      format       Format number is set to 6.
                                    // uint16      length       This is the length in bytes of the subtable.
                                    // uint16      language     Please see "Note on the language field in 'cmap' subtables" in this document.
                                    // uint16      firstCode    First character code of subrange.
                                    // uint16      entryCount   Number of character codes in subrange.
                                    // uint16      glyphIndexArray[entryCount] Array of glyph index values for character codes in the range.
                                    ushort subtableLength = OtfCmapTable.IncreaseCommand(handlerHeader, ref batchBuildPanel.isValid);
                                    batchBuildPanel.EncodingRecords[i].BatchBuildTreeNode = OtfCmapTable.IncreaseCommand(handlerHeader, ref batchBuildPanel.isValid);

                                    ushort firstCode = OtfCmapTable.IncreaseCommand(handlerHeader, ref batchBuildPanel.isValid);
                                    ushort codeOffset = firstCode;

                                    ushort entryCount = OtfCmapTable.IncreaseCommand(handlerHeader, ref batchBuildPanel.isValid);
                                    ushort codeCount = entryCount;

                                    for (ushort j = 0; j < codeCount; j++)
                                    {
                                        // The code is cast to ushort, so a range that runs past
                                        // 0xFFFF wraps back to code 0.
                                        batchBuildPanel.EncodingRecords[i].EncodingMap[(ushort)(j + codeOffset)] = OtfCmapTable.IncreaseCommand(handlerHeader, ref batchBuildPanel.isValid);
                                    }

                                    break;
                                }

                            case 0x000C: // https://docs.microsoft.com/en-us/typography/opentype/spec/cmap#format-12-segmented-coverage
                                {
                                    // uint16      format      Subtable format; set to 12.
                                    // uint16      reserved    Reserved; set to 0
                                    // uint32      length      Byte length of this subtable (including the header)
                                    // uint32      language    For requirements on use of the language field, see "Use of the language field in 'cmap' subtables" in this document.
                                    // uint32      numGroups   Number of groupings which follow
                                    // sequential_map_group        groups[numGroups]   Array of SequentialMapGroup records.

                                    ushort reserved = OtfCmapTable.IncreaseCommand(handlerHeader, ref batchBuildPanel.isValid);

                                    // This reads the 32-bit length. A zero length skips the whole
                                    // subtable.
                                    if (OtfCmapTable.LoadSolution(handlerHeader, ref batchBuildPanel.isValid) > 0)
                                    {
                                        OtfCmapTable.LoadSolution(handlerHeader, ref batchBuildPanel.isValid);

                                        // number of groupings which follow
                                        uint numGroups = OtfCmapTable.LoadSolution(handlerHeader, ref batchBuildPanel.isValid);

                                        // each SequentialMapGroup record takes 12 bytes
                                        const int sequentialMapGroupSize = 12;
                                        // The group count is limited by the bytes left in the
                                        // stream, 12 bytes per group, so a bad count cannot run
                                        // past the end.
                                        long availableGroups = System.Math.Max(0L, (handlerHeader.Length - handlerHeader.Position) / sequentialMapGroupSize);
                                        if (numGroups > availableGroups)
                                        {
                                            numGroups = (uint)availableGroups;
                                        }

                                        // Unicode code points end at U+10FFFF and groups do not overlap
                                        const uint maxCharCode = 0x10FFFF;
                                        // This caps the total number of entries added across all
                                        // groups of this subtable at 0x10FFFF + 1.
                                        long mappedCodes = 0;
                                        for (int j = 0; j < numGroups; j++)
                                        {
                                            uint startCharCode = OtfCmapTable.LoadSolution(handlerHeader, ref batchBuildPanel.isValid);
                                            uint endCharCode = OtfCmapTable.LoadSolution(handlerHeader, ref batchBuildPanel.isValid);
                                            if (endCharCode > maxCharCode)
                                            {
                                                endCharCode = maxCharCode;
                                            }

                                            int endCode = (int)endCharCode;
                                            // Glyph IDs increase by one for each code in the
                                            // group, starting from this value.
                                            int startGlyphCode = (int)OtfCmapTable.LoadSolution(handlerHeader, ref batchBuildPanel.isValid);
                                            for (long k = startCharCode; k <= (long)endCode && mappedCodes <= maxCharCode; k++)
                                            {
                                                batchBuildPanel.EncodingRecords[i].EncodingMap[(int)k] = startGlyphCode;
                                                startGlyphCode += 1;
                                                mappedCodes++;
                                            }
                                        }
                                    }

                                    break;
                                }
                        }
                    }
                }
            }

            return batchBuildPanel;
        }
    }
}
