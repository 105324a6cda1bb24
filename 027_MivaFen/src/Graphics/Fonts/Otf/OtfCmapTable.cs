/*
 * Builds a character-to-glyph lookup from a font's character mapping table. AllocateMenu reads the
 * header and every encoding record first, then seeks to each record's subtable and decodes formats
 * 0, 2, 4, 6 and 12 into that record's EncodingMap, keyed by character code with the glyph index
 * as value. All subtable offsets are added to the stream position AllocateMenu starts at, so the
 * caller must place the stream at the start of the table. Subtables in any other format leave
 * their record's map empty. Once the records are loaded, AllocateWindow and AllocateDrive choose a
 * record by its platform and encoding IDs.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Core.Encodings;

namespace MivaFen.Graphics.Fonts.Otf
{
    // Provides settings for Cmap  - character to glyph mapping - table.
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OtfCmapTable : OtfTable
    {
        // Fields.
        private ushort nodeAvailable;
        /// <summary>
        /// Record count as read from the header; it sizes filterHeader while reading but is not
        /// changed when EncodingRecords is replaced later.
        /// </summary>
        private ushort colorCount;
        /// <summary>
        /// Encoding records in file order; null until AllocateMenu fills it or EncodingRecords is
        /// assigned, and both lookup methods need it set.
        /// </summary>
        private OtfEncodingRecordTable[] filterHeader;

        // The constructor. 
        internal OtfCmapTable()
            : base()
        {
            // Every instance carries this fixed tag, set before any data is read.
            tag = 0x636D6170;
        }

        // Gets or sets version number of the Character Mapping table.
        internal ushort DisconnectResource
        {
            get
            {
                return nodeAvailable;
            }
            set
            {
                nodeAvailable = value;
            }
        }

        // Gets or sets number of encoding tables that follow (range: 0 to 65535).
        internal ushort ChangeView
        {
            get
            {
                return colorCount;
            }
            set
            {
                colorCount = value;
            }
        }

        // Gets or sets the encoding records.
        [EditorBrowsable(EditorBrowsableState.Never)]
        public OtfEncodingRecordTable[] EncodingRecords
        {
            get
            {
                return filterHeader;
            }
            set
            {
                filterHeader = value;
            }
        }

        // Method finds the encoding record for a platform and encoding.
        internal OtfEncodingRecordTable AllocateWindow(ushort syncObjectHandle, ushort firstNode)
        {
            // Linear scan that returns the first record whose platform and encoding both match, so
            // if a pair is listed twice the earlier record wins; null when nothing matches.
            // filterHeader is used directly, so calling this before records exist throws
            // NullReferenceException.
            for (int i = 0; i < filterHeader.Length; i++)
            {
                if (filterHeader[i].PlatformID == syncObjectHandle)
                {
                    if (filterHeader[i].EncodingID == firstNode)
                    {
                        return filterHeader[i];
                    }
                }
            }
            return null;
        }

        // Method finds the first encoding record not in the given platform and encoding pairs.
        internal OtfEncodingRecordTable AllocateDrive(ushort[] syncObjectHandle)
        {
            // syncObjectHandle holds flat pairs, platform at each even index and encoding at the
            // next index; for example {3, 1, 0, 3} excludes (3,1) and (0,3), and the first record
            // matching neither is returned. An empty array excludes nothing, so the first record
            // comes back.
            for (int i = 0; i < filterHeader.Length; i++)
            {
                bool skip = false;
                for (int j = 0; j < syncObjectHandle.Length; j += 2)
                {
                    // The encoding half of a pair is read only after the platform matches, so an
                    // unpaired last value throws IndexOutOfRangeException only when some record's
                    // platform equals it.
                    if (filterHeader[i].PlatformID == syncObjectHandle[j])
                    {
                        if (filterHeader[i].EncodingID == syncObjectHandle[j + 1])
                        {
                            skip = true;
                        }
                    }
                }
                if (!skip)
                {
                    return filterHeader[i];
                }
            }
            // Reached when every record is excluded or the table has no records.
            return null;
        }

        // Method reads table from table.
        internal static OtfCmapTable AllocateMenu(Stream syncObjectHandle, uint firstNode)
        {
            long filePosition = syncObjectHandle.Position;
            // Start of the table; every subtable offset below is added to this position, not to
            // the current one.
            long startPosition = filePosition;
            OtfCmapTable cmapTable = new OtfCmapTable();
            if (firstNode > 0)
            {
                // A non-zero firstNode is checked as a byte count from the start, e.g. start 1000
                // with firstNode 200 needs a stream of at least 1200 bytes; reading goes ahead
                // either way, and zero skips the check.
                cmapTable.IsValid = startPosition + firstNode <= syncObjectHandle.Length;
            }
            // Header order is fixed: version, then record count; every read receives the table's
            // isValid flag by reference.
            cmapTable.nodeAvailable = OtfTable.JoinImage(syncObjectHandle, ref cmapTable.isValid);
            cmapTable.colorCount = OtfTable.JoinImage(syncObjectHandle, ref cmapTable.isValid);
            // The records follow the header directly, so they are read in one pass before any
            // seeking; a count of zero gives an empty array and a table with no records.
            cmapTable.filterHeader = new OtfEncodingRecordTable[cmapTable.colorCount];
            for (int i = 0; i < cmapTable.colorCount; i++)
            {
                cmapTable.filterHeader[i] = OtfEncodingRecordTable.AllocateMenu(syncObjectHandle, 0);
            }
            // Second pass: each subtable is reached by seeking, which moves the stream away from
            // the record list, so all records had to be read first.
            for (int i = 0; i < cmapTable.EncodingRecords.Length; i++)
            {
                // A record whose offset is not below the stream length is skipped, keeping format
                // 0, language 0 and an empty EncodingMap.
                if (cmapTable.EncodingRecords[i].ListConnection >= 0 && cmapTable.EncodingRecords[i].ListConnection < syncObjectHandle.Length)
                {
                    syncObjectHandle.Seek(startPosition + cmapTable.EncodingRecords[i].ListConnection, SeekOrigin.Begin);
                    // The first field of every subtable is its format number, which picks the
                    // decoder below; a format with no case falls through and leaves the map empty.
                    cmapTable.EncodingRecords[i].ReduceQueue = OtfTable.JoinImage(syncObjectHandle, ref cmapTable.isValid);
                    switch (cmapTable.EncodingRecords[i].ReduceQueue)
                    {
                        // ByteEncodingTable.
                        case 0:
                            {
                                // Skip length, read language.
                                OtfTable.JoinImage(syncObjectHandle, ref cmapTable.isValid);
                                // After the skipped length comes the language, then exactly 256
                                // entries, one per single-byte code, so keys 0 to 255 are always
                                // all written, each with the value CopySolution returns.
                                cmapTable.EncodingRecords[i].SaveLine = OtfTable.JoinImage(syncObjectHandle, ref cmapTable.isValid);
                                for (ushort j = 0; j < 0x100; j++)
                                {
                                    cmapTable.EncodingRecords[i].EncodingMap[j] = OtfTable.CopySolution(syncObjectHandle, ref cmapTable.isValid);
                                }
                                break;
                            }
                        // Format 1 is recognised but not decoded, like formats 3 and 7 to 11; the
                        // record keeps only its format number.
                        case 1:
                            {
                                break;
                            }
                        // HighByteMappingThroughTableEncodingTable.
                        case 2:
                            {
                                // Skip length, read language.
                                OtfTable.JoinImage(syncObjectHandle, ref cmapTable.isValid);
                                // Layout after the language: a 256-entry key array indexed by high
                                // byte, then the sub-headers, then glyph data reached through each
                                // sub-header's range offset.
                                cmapTable.EncodingRecords[i].SaveLine = OtfTable.JoinImage(syncObjectHandle, ref cmapTable.isValid);
                                // Sub-header keys array.
                                ushort[] subHeaderKeys = new ushort[0x100];
                                // Max sub-header index. 
                                int maxSubHeaderIndex = 0;
                                // Read sub-header keys array.
                                for (int j = 0; j < subHeaderKeys.Length; j++)
                                {
                                    // Each key is a byte offset into the sub-header array, so
                                    // dividing by 8 gives the sub-header index; e.g. key 16
                                    // selects sub-header 2. The largest index seen sets how many
                                    // sub-headers are read.
                                    subHeaderKeys[j] = OtfTable.JoinImage(syncObjectHandle, ref cmapTable.isValid);
                                    // Sub-header key is an index to the array of sub-headers multiplied by 8.
                                    // Calculate maximum sub-header index.
                                    maxSubHeaderIndex = Math.Max(maxSubHeaderIndex, subHeaderKeys[j] / 8);
                                }
                                // Prepare arrays for sub-header index, entry count, offset and start positions.
                                ushort[] firstCode = new ushort[maxSubHeaderIndex + 1];
                                ushort[] entryCount = new ushort[maxSubHeaderIndex + 1];
                                short[] idDelta = new short[maxSubHeaderIndex + 1];
                                ushort[] idRangeOffset = new ushort[maxSubHeaderIndex + 1];
                                // listPosition keeps the stream position of each idRangeOffset
                                // field, because that offset counts from the field itself, not
                                // from the table start.
                                long[] listPosition = new long[maxSubHeaderIndex + 1];
                                // Read sub-headers.
                                for (int j = 0; j <= maxSubHeaderIndex; j++)
                                {
                                    firstCode[j] = OtfTable.JoinImage(syncObjectHandle, ref cmapTable.isValid);
                                    entryCount[j] = OtfTable.JoinImage(syncObjectHandle, ref cmapTable.isValid);
                                    idDelta[j] = OtfTable.ListFile(syncObjectHandle, ref cmapTable.isValid);
                                    // Captured before idRangeOffset is read, so listPosition[j] +
                                    // idRangeOffset[j] lands on the first glyph entry of that
                                    // sub-header.
                                    listPosition[j] = syncObjectHandle.Position;
                                    idRangeOffset[j] = OtfTable.JoinImage(syncObjectHandle, ref cmapTable.isValid);
                                }
                                // Read char-codes.
                                for (int h = 0; h < subHeaderKeys.Length; h++)
                                {
                                    int j = subHeaderKeys[h] / 8;
                                    // High bytes with key 0 share sub-header 0, which holds the
                                    // single-byte codes; they are decoded only once, for h = 0,
                                    // and every other high byte with key 0 produces no two-byte
                                    // codes.
                                    if (j == 0 && h != 0)
                                    {
                                        continue;
                                    }
                                    int firstCodeValue = firstCode[j];
                                    // Sub-headers can be shared by several high bytes, so the seek
                                    // is repeated for each h and the same glyph run is read again
                                    // under a different high byte.
                                    syncObjectHandle.Seek(listPosition[j] + idRangeOffset[j], SeekOrigin.Begin);
                                    for (int k = 0; k < entryCount[j]; k++)
                                    {
                                        // High and low bytes combine into the code; e.g. h = 0x81,
                                        // firstCode 0x40 and k = 2 give 0x8142, while for h = 0
                                        // the code is just firstCode + k.
                                        int charCode = (h << 8) + (firstCodeValue + k);
                                        int glyphCode = OtfTable.JoinImage(syncObjectHandle, ref cmapTable.isValid);
                                        // The delta is added to every value read, zero entries
                                        // included, and the int sum is stored as the glyph.
                                        glyphCode += idDelta[j] % 0x10000;
                                        cmapTable.EncodingRecords[i].EncodingMap[(ushort)charCode] = glyphCode;
                                    }
                                }
                                break;
                            }
                        case 3:
                            {
                                break;
                            }
                        // SegmentEncodingTable.
                        case 4:
                            {
                                // Read length.
                                int length = OtfTable.JoinImage(syncObjectHandle, ref cmapTable.isValid);
                                // Read language.
                                cmapTable.EncodingRecords[i].SaveLine = OtfTable.JoinImage(syncObjectHandle, ref cmapTable.isValid);
                                // Read count, it is double number of segments.
                                ushort countValue = OtfTable.JoinImage(syncObjectHandle, ref cmapTable.isValid);
                                // The header stores the segment count doubled; e.g. 8 means four
                                // segments, and the halved count sizes the four segment arrays.
                                ushort count = (ushort)(countValue / 2);
                                // Read search range, entry selector and range shift.
                                OtfTable.JoinImage(syncObjectHandle, ref cmapTable.isValid);
                                OtfTable.JoinImage(syncObjectHandle, ref cmapTable.isValid);
                                // These three fields serve a binary search, which this decoder
                                // does not perform; they are read to move the stream past them.
                                ushort rangeShiftValue = OtfTable.JoinImage(syncObjectHandle, ref cmapTable.isValid);
                                // Read end-codes array.
                                ushort[] startCode = new ushort[count];
                                // The stream order is end codes, one padding word, start codes,
                                // deltas, range offsets; the read loops below follow it, and the
                                // padding read must stay between end and start codes.
                                ushort[] endCount = new ushort[count];
                                int[] idDelta = new int[count];
                                ushort[] idRangeOfsset = new ushort[count];
                                for (int j = 0; j < count; j++)
                                {
                                    endCount[j] = OtfTable.JoinImage(syncObjectHandle, ref cmapTable.isValid);
                                }
                                // Read padding.
                                ushort pad = OtfTable.JoinImage(syncObjectHandle, ref cmapTable.isValid);
                                // Read start-codes array.
                                for (int j = 0; j < count; j++)
                                {
                                    startCode[j] = OtfTable.JoinImage(syncObjectHandle, ref cmapTable.isValid);
                                }
                                // Read id-delta array.
                                for (int j = 0; j < count; j++)
                                {
                                    // Deltas are read signed through ListFile and kept as int, so
                                    // adding one to a code can go below zero before the modulo.
                                    idDelta[j] = OtfTable.ListFile(syncObjectHandle, ref cmapTable.isValid);
                                }
                                // Read idRangeOffset array.
                                for (int j = 0; j < count; j++)
                                {
                                    idRangeOfsset[j] = OtfTable.JoinImage(syncObjectHandle, ref cmapTable.isValid);
                                }
                                // What remains after the 16 fixed bytes (format through padding)
                                // and the four 2-byte arrays per segment is the glyph index array;
                                // e.g. length 48 with two segments leaves 48 - 32 = 16 bytes, so 8
                                // entries. A length too small for the segments gives none.
                                length = length - (count * 8 + 16);
                                if (length <= 0)
                                {
                                    length = 0;
                                }
                                // Reading glyphIndex is the last stream access for this subtable;
                                // the mapping loop below uses only the arrays.
                                ushort[] glyphIndex = new ushort[length / 2];
                                for (int j = 0; j < glyphIndex.Length; j++)
                                {
                                    glyphIndex[j] = OtfTable.JoinImage(syncObjectHandle, ref cmapTable.isValid);
                                }
                                for (int j = 0; j < count; j++)
                                {
                                    // A segment ending at 0xFFFF is skipped whole. This also
                                    // bounds the ushort counter: any other end code is below
                                    // 65535, so charCode++ passes it without wrapping and the loop
                                    // ends. A start above the end yields no codes.
                                    if (endCount[j] != ushort.MaxValue)
                                    {
                                        ushort charCode = startCode[j];
                                        for (; charCode <= endCount[j]; charCode++)
                                        {
                                            ushort glyphCode = 0;
                                            // A non-zero range offset goes through glyphIndex;
                                            // zero adds the delta to the code itself, e.g. code 65
                                            // with delta -29 gives glyph 36.
                                            if (idRangeOfsset[j] > 0)
                                            {
                                                // The range offset is a byte count from the
                                                // segment's own idRangeOffset entry; in words this
                                                // is offset/2 + j - count + (charCode - startCode).
                                                // E.g. count 2, j 1, offset 4, charCode equal to
                                                // startCode: (4 + 4) / 2 - 3 + 0 = 1.
                                                int glyphIndexOffset = ((idRangeOfsset[j] + (j + 1) * 2) / 2 - (count + 1) + (charCode - startCode[j])) % 0x10000;
                                                // An index outside glyphIndex leaves the glyph at 0.
                                                if (glyphIndexOffset >= 0 && glyphIndexOffset < glyphIndex.Length)
                                                {
                                                    glyphCode = glyphIndex[glyphIndexOffset];
                                                    // Glyph 0 stays 0; the delta is applied only to
                                                    // non-zero entries from the array.
                                                    if (glyphCode != 0)
                                                    {
                                                        glyphCode = (ushort)((glyphCode + idDelta[j]) % 0x10000);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // (charCode + delta) mod 65536
                                                glyphCode = (ushort)((charCode + idDelta[j]) % 0x10000);
                                            }
                                            // Every code in the segment gets an entry, 0 included,
                                            // so a key mapped to glyph 0 still counts as present
                                            // for the low-byte copy below.
                                            cmapTable.EncodingRecords[i].EncodingMap[charCode] = glyphCode;
                                            // Codes from 0xF001 to 0xF8FF are also stored under
                                            // their low byte, e.g. 0xF041 under 0x41 too, but only
                                            // when that key has no entry yet; an existing entry
                                            // keeps the copy out, while a later direct mapping of
                                            // the low byte overwrites the copy.
                                            if (charCode >= 0xF001 && charCode < 0xF900)
                                            {
                                                ushort shortCharCode = (ushort)(charCode & 0xFF);
                                                if (!cmapTable.EncodingRecords[i].EncodingMap.ContainsKey(shortCharCode))
                                                {
                                                    cmapTable.EncodingRecords[i].EncodingMap[shortCharCode] = glyphCode;
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            }
                        // TrimmedTableMappingTable.
                        case 6:
                            {
                                // Skip length, read language.
                                OtfTable.JoinImage(syncObjectHandle, ref cmapTable.isValid);
                                // After the language come the first code and count, then count
                                // values mapped to consecutive codes; e.g. firstCode 32 and count
                                // 3 fill keys 32, 33 and 34.
                                cmapTable.EncodingRecords[i].SaveLine = OtfTable.JoinImage(syncObjectHandle, ref cmapTable.isValid);
                                // Read first code.
                                ushort firstCode = OtfTable.JoinImage(syncObjectHandle, ref cmapTable.isValid);
                                // Read count.
                                ushort count = OtfTable.JoinImage(syncObjectHandle, ref cmapTable.isValid);
                                for (ushort glyphIndex = 0; glyphIndex < count; glyphIndex++)
                                {
                                    cmapTable.EncodingRecords[i].EncodingMap[(ushort)(glyphIndex + firstCode)] = OtfTable.JoinImage(syncObjectHandle, ref cmapTable.isValid);
                                }
                                break;
                            }
                        case 7:
                            {
                                break;
                            }
                        case 8:
                            {
                                break;
                            }
                        case 9:
                            {
                                break;
                            }
                        case 10:
                            {
                                break;
                            }
                        case 11:
                            {
                                break;
                            }
                        // SegmentedCoverageEncodingTable.
                        case 12:
                            {
                                // The format was read as 16 bits, so one more 16-bit field comes
                                // before the 32-bit length; its value is held only in this local.
                                ushort groupingReserved = OtfTable.JoinImage(syncObjectHandle, ref cmapTable.isValid);
                                uint length = OtfTable.DisableControl(syncObjectHandle, ref cmapTable.isValid);
                                // A length of zero skips the groups entirely, leaving the map
                                // empty.
                                if (length > 0)
                                {
                                    // Skips the 32-bit language so that the group count comes
                                    // next.
                                    OtfTable.DisableControl(syncObjectHandle, ref cmapTable.isValid);
                                    uint numGroups = OtfTable.DisableControl(syncObjectHandle, ref cmapTable.isValid);
                                    for (uint j = 0; j < numGroups; j++)
                                    {
                                        // Each group is three 32-bit values in order: first code,
                                        // last code, first glyph.
                                        uint startCharCode = OtfTable.DisableControl(syncObjectHandle, ref cmapTable.isValid);
                                        uint endCharCode = OtfTable.DisableControl(syncObjectHandle, ref cmapTable.isValid);
                                        int numEndCharCode = (int)endCharCode;
                                        int startGlyphCode = (int)OtfTable.DisableControl(syncObjectHandle, ref cmapTable.isValid);
                                        // Codes in a group map to consecutive glyphs; e.g. 0x1F600
                                        // to 0x1F602 with first glyph 100 give 100, 101 and 102.
                                        // Keys keep full int codes, so entries above 0xFFFF can
                                        // appear here, unlike the ushort keys of the other
                                        // formats.
                                        for (int start = (int)startCharCode; start <= numEndCharCode; start++)
                                        {
                                            cmapTable.EncodingRecords[i].EncodingMap[start] = startGlyphCode;
                                            startGlyphCode++;
                                        }
                                    }
                                }
                                break;
                            }
                    }
                }
            }
            // The table is returned even when reading flagged it invalid; the caller can check
            // IsValid.
            return cmapTable;
        }
    }
}
