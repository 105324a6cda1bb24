/*
 * Parses a character-to-glyph mapping table from a stream and answers lookups over its encoding
 * records. OrderDirectory first notes where the table starts. It then reads a ushort and a record
 * count, and reads that many OtfEncodingRecordTable entries back to back. Next it seeks to each
 * record's offset, counted from the table start, and fills that record's EncodingMap according to
 * the subtable format it finds there. Every read shares the one isValid flag passed by ref. Once
 * EncodingRecords is filled, ShowEmulator and OrderBuilder pick a record by platform and encoding
 * id.
 */
namespace MivaFen.Graphics.Fonts.Otf
{
    using MivaFen.Core.Encodings;
    using System;
    using System.ComponentModel;
    using System.IO;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OtfCmapTable : OtfTable
    {
        /// <summary>
        /// First ushort of the table header, exposed as EditVector; the parser stores it and does
        /// not use it further.
        /// </summary>
        private ushort variable;
        /// <summary>
        /// Number of encoding records in the header; OrderDirectory sizes categoryCollection with
        /// it, so after parsing it equals that array's length.
        /// </summary>
        private ushort addressInitialized;
        /// <summary>
        /// Encoding records in stream order, exposed as EncodingRecords; both lookup methods scan
        /// it front to back, so the earliest matching record wins.
        /// </summary>
        private OtfEncodingRecordTable[] categoryCollection;

        internal OtfCmapTable()
        {
            this.tag = 1668112752;
        }

        internal ushort EditVector { get => this.variable; set => this.variable = value; }

        internal ushort PublishFile { get => this.addressInitialized; set => this.addressInitialized = value; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public OtfEncodingRecordTable[] EncodingRecords { get => this.categoryCollection; set => this.categoryCollection = value; }

        /// <summary>
        /// Returns the first record whose PlatformID equals versionID and whose EncodingID equals
        /// lastData, or null when none matches or the array is empty; for example (3, 1) passes
        /// over a (3, 10) record and returns the first (3, 1). EncodingRecords must already be set.
        /// </summary>
        internal OtfEncodingRecordTable ShowEmulator(ushort versionID, ushort lastData)
        {
            for (int i = 0; i < this.categoryCollection.Length; i++)
            {
                if (this.categoryCollection[i].PlatformID == versionID)
                {
                    if (this.categoryCollection[i].EncodingID == lastData)
                    {
                        return this.categoryCollection[i];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Treats versionID as flat (platform, encoding) pairs to exclude and returns the first
        /// record that matches none of them, or null when every record is excluded. With {3, 1, 0,
        /// 3} and records (3, 1), (1, 0) it returns the (1, 0) record, and an empty array returns
        /// the first record. The array length must be even, or reading versionID[j + 1] runs past
        /// the end when the last platform id matches.
        /// </summary>
        internal OtfEncodingRecordTable OrderBuilder(ushort[] versionID)
        {
            for (int i = 0; i < this.categoryCollection.Length; i++)
            {
                bool found = false;
                for (int j = 0; j < versionID.Length; j += 2)
                {
                    if (this.categoryCollection[i].PlatformID == versionID[j])
                    {
                        if (this.categoryCollection[i].EncodingID == versionID[j + 1])
                        {
                            found = true;
                            break;
                        }
                    }
                }

                if (!found)
                {
                    return this.categoryCollection[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Reads the table from the stream's current position. When lastData is positive, IsValid
        /// records whether that many bytes fit in the stream, and 0 skips the check. The header and
        /// all records are read in sequence first, because each record's offset is only known once
        /// the record has been read. Subtables are then reached by seeking, so the stream ends
        /// wherever the last parsed subtable stopped.
        /// </summary>
        internal static OtfCmapTable OrderDirectory(Stream versionID, uint lastData)
        {
            // Base for every subtable offset below; the record offsets are added to this position,
            // not to the stream start.
            long systemPosition = versionID.Position;
            var v = new OtfCmapTable();
            if (lastData > 0)
            {
                v.IsValid = systemPosition + lastData <= versionID.Length;
            }

            v.variable = QuoteFile(versionID, ref v.isValid);
            v.addressInitialized = v.addressInitialized = QuoteFile(versionID, ref v.isValid);
            v.categoryCollection = new OtfEncodingRecordTable[v.addressInitialized];
            for (int i = 0; i < v.addressInitialized; i++)
            {
                // Passing 0 skips the record parser's length check, and each call leaves the
                // stream just after its record so the next record follows.
                v.categoryCollection[i] = OtfEncodingRecordTable.OrderDirectory(versionID, 0);
            }

            for (int i = 0; i < v.EncodingRecords.Length; i++)
            {
                uint offset = v.EncodingRecords[i].ViewActivity;
                if (offset >= 0)
                {
                    // A record whose offset is not less than the stream length is left with an
                    // empty EncodingMap.
                    if (v.EncodingRecords[i].ViewActivity < versionID.Length)
                    {
                        _ = versionID.Seek(systemPosition + v.EncodingRecords[i].ViewActivity, SeekOrigin.Begin);
                        // The first ushort at the subtable is the format that selects the case
                        // below; format 10 and formats without a case read nothing more and leave
                        // the map empty.
                        v.EncodingRecords[i].GenerateFunction = QuoteFile(versionID, ref v.isValid);
                        switch (v.EncodingRecords[i].GenerateFunction)
                        {
                            case 0:
                                {
                                    // Skips the subtable length; the following ushort is kept as
                                    // SortReference.
                                    _ = QuoteFile(versionID, ref v.isValid);
                                    v.EncodingRecords[i].SortReference = QuoteFile(versionID, ref v.isValid);
                                    // This format holds one entry per code 0 to 255, so code j
                                    // maps directly to the j-th value read.
                                    for (ushort j = 0; j < 256; j++)
                                    {
                                        v.EncodingRecords[i].EncodingMap[j] = BatchBuildXmlFile(versionID, ref v.isValid);
                                    }

                                    break;
                                }

                            case 2:
                                {
                                    _ = QuoteFile(versionID, ref v.isValid);
                                    v.EncodingRecords[i].SortReference = QuoteFile(versionID, ref v.isValid);
                                    // Each of the 256 keys belongs to one high byte, and dividing
                                    // it by 8 gives a subheader index, so key 16 picks subheader
                                    // 2; the largest index decides how many subheaders are read
                                    // next.
                                    var subHeaderKeys = new ushort[256];
                                    int maxSubHeaderNumber = 0;
                                    for (int j = 0; j < subHeaderKeys.Length; j++)
                                    {
                                        subHeaderKeys[j] = QuoteFile(versionID, ref v.isValid);
                                        maxSubHeaderNumber = Math.Max(
                                            maxSubHeaderNumber,
                                            (int)(subHeaderKeys[j] / 8));
                                    }

                                    var firstCodes = new ushort[maxSubHeaderNumber + 1];
                                    var entryCounts = new ushort[maxSubHeaderNumber + 1];
                                    var idDeltas = new short[maxSubHeaderNumber + 1];
                                    var idRangeOffsets = new ushort[maxSubHeaderNumber + 1];
                                    var currentPositions = new long[maxSubHeaderNumber + 1];
                                    // Each subheader is firstCode, entryCount, a signed delta and
                                    // a range offset; the position just before the range offset is
                                    // saved because the seek below measures that offset from
                                    // there.
                                    for (int j = 0; j <= maxSubHeaderNumber; j++)
                                    {
                                        firstCodes[j] = QuoteFile(versionID, ref v.isValid);
                                        entryCounts[j] = QuoteFile(versionID, ref v.isValid);
                                        idDeltas[j] = ProcessStore(versionID, ref v.isValid);
                                        currentPositions[j] = versionID.Position;
                                        idRangeOffsets[j] = QuoteFile(versionID, ref v.isValid);
                                    }

                                    for (int j = 0; j <= maxSubHeaderNumber; j++)
                                    {
                                        int firstCode = firstCodes[j];

                                        for (int hb = 0; hb < 256; hb++)
                                        {
                                            // Subheader 0 serves only high byte 0, which gives
                                            // single-byte codes; any other subheader serves every
                                            // high byte whose key divided by 8 equals its index,
                                            // so one glyph run can be replayed for several high
                                            // bytes.
                                            if ((j == 0 && hb != 0) || (j != 0 && subHeaderKeys[hb] / 8 != j))
                                            {
                                                continue;
                                            }

                                            // Seeks again for each high byte so the same glyph run
                                            // is reread from its start.
                                            _ = versionID.Seek(currentPositions[j] + idRangeOffsets[j], SeekOrigin.Begin);
                                            for (int k = 0; k < entryCounts[j]; k++)
                                            {
                                                // The code is the high byte shifted into bits 8 to
                                                // 15 plus the low byte; high byte 129 with firstCode
                                                // 64 and k 0 gives 129 * 256 + 64 = 33088.
                                                int keyIndex = (hb << 8) + (firstCode + k);
                                                int glyphIndex = QuoteFile(versionID, ref v.isValid);
                                                // A zero entry stays 0 and is not shifted by the
                                                // delta.
                                                if (glyphIndex != 0)
                                                {
                                                    glyphIndex = glyphIndex + (idDeltas[j] % 65536);
                                                }

                                                v.EncodingRecords[i].EncodingMap[(ushort)keyIndex] = glyphIndex;
                                            }
                                        }
                                    }

                                    break;
                                }

                            case 4:
                                {
                                    // The header holds the length, a ushort kept as SortReference,
                                    // twice the segment count, and then three ushorts that the
                                    // parser skips.
                                    ushort subTableLength = QuoteFile(versionID, ref v.isValid);

                                    int remainingLength = subTableLength;
                                    v.EncodingRecords[i].SortReference = QuoteFile(versionID, ref v.isValid);
                                    // The stored value is twice the segment count, so 8 gives 4
                                    // segments.
                                    int segCount = QuoteFile(versionID, ref v.isValid) / 2;
                                    _ = QuoteFile(versionID, ref v.isValid);
                                    _ = QuoteFile(versionID, ref v.isValid);
                                    _ = QuoteFile(versionID, ref v.isValid);

                                    // read end codes
                                    var startCodes = new ushort[segCount];
                                    var endCodes = new ushort[segCount];
                                    var idDeltas = new int[segCount];
                                    var idRangeOffsets = new ushort[segCount];

                                    for (int j = 0; j < segCount; j++)
                                    {
                                        endCodes[j] = QuoteFile(versionID, ref v.isValid);
                                    }

                                    // Skips the ushort that sits between the end codes and the
                                    // start codes.
                                    _ = QuoteFile(versionID, ref v.isValid);

                                    int numGlyphIdArray = 0;

                                    // read start codes
                                    for (int j = 0; j < segCount; j++)
                                    {
                                        startCodes[j] = QuoteFile(versionID, ref v.isValid);
                                        if (endCodes[j] != 65535)
                                        {
                                            numGlyphIdArray = numGlyphIdArray + ((endCodes[j] - startCodes[j]) + 1);
                                        }
                                    }

                                    for (int j = 0; j < segCount; j++)
                                    {
                                        idDeltas[j] = ProcessStore(versionID, ref v.isValid);
                                    }

                                    for (int j = 0; j < segCount; j++)
                                    {
                                        idRangeOffsets[j] = QuoteFile(versionID, ref v.isValid);
                                    }

                                    // The glyph id array is whatever the declared length leaves
                                    // after the 16 fixed header and pad bytes and the four
                                    // per-segment ushort arrays. Length 64 with 4 segments leaves
                                    // 64 - 48 = 16 bytes, or 8 glyph ids, and a negative result
                                    // becomes 0.
                                    remainingLength = remainingLength - ((segCount * 8) + 16);
                                    if (remainingLength <= 0)
                                    {
                                        remainingLength = 0;
                                    }

                                    var glyphIndexArray = new ushort[remainingLength / 2];
                                    for (int j = 0; j < glyphIndexArray.Length; j++)
                                    {
                                        glyphIndexArray[j] = QuoteFile(versionID, ref v.isValid);
                                    }

                                    int count = 0;
                                    for (int j = 0; j < segCount; j++)
                                    {
                                        // Segments ending at 65535 are skipped entirely. This also
                                        // means the ushort counter never has to pass 65535, where
                                        // code++ would wrap to 0 and the loop would not end.
                                        if (endCodes[j] != 65535)
                                        {
                                            ushort code = startCodes[j];
                                            while (code <= endCodes[j])
                                            {
                                                ushort gid = 0;
                                                if (idRangeOffsets[j] > 0)
                                                {
                                                    // Turns the range offset, which counts bytes from
                                                    // this segment's own entry in the range offset
                                                    // array, into an index into glyphIndexArray. With 4
                                                    // segments, segment j = 1, offset 6 and code 2 past
                                                    // the start, the index is (6 + 4) / 2 - 5 + 2 = 2.
                                                    int idDelta = ((idRangeOffsets[j] + ((j + 1) * 2)) / 2) - (segCount + 1) + (code - startCodes[j]);
                                                    // An index outside the array that was read leaves
                                                    // gid at 0.
                                                    if (idDelta >= 0)
                                                    {
                                                        if (idDelta < glyphIndexArray.Length)
                                                        {
                                                            gid = glyphIndexArray[idDelta];
                                                            if (gid != 0)
                                                            {
                                                                // A nonzero array entry is shifted by the segment
                                                                // delta modulo 65536.
                                                                gid = (ushort)((gid + idDeltas[j]) % 65536);
                                                            }
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // Without a range offset, the glyph is the code plus
                                                    // the delta, wrapped by the ushort cast; code 65
                                                    // with delta -29 gives 36.
                                                    gid = (ushort)((code + idDeltas[j]) % 65536);
                                                }

                                                v.EncodingRecords[i].EncodingMap[code] = gid;
                                                // Codes from 61441 to 63743 are also entered under
                                                // their low byte, so 61505 also fills 65. A low code
                                                // with its own entry keeps that entry either way:
                                                // ContainsKey stops an earlier real entry from being
                                                // replaced, and a later real entry overwrites
                                                // through the indexer.
                                                if (code >= 61441)
                                                {
                                                    if (code < 63744)
                                                    {
                                                        var subCode = (ushort)(code & 0xFF);
                                                        if (!v.EncodingRecords[i].EncodingMap.ContainsKey(
                                                            subCode))
                                                        {
                                                            v.EncodingRecords[i].EncodingMap[subCode] = gid;
                                                        }
                                                    }
                                                }

                                                count++;
                                                code++;
                                            }
                                        }
                                    }

                                    break;
                                }

                            case 6:
                                {
                                    _ = QuoteFile(versionID, ref v.isValid);
                                    v.EncodingRecords[i].SortReference = QuoteFile(versionID, ref v.isValid);
                                    // This format is one dense run: the entryCount values read in
                                    // order map to firstCode, firstCode + 1 and so on, and the
                                    // ushort cast wraps codes past 65535.
                                    ushort firstCode = QuoteFile(versionID, ref v.isValid);
                                    ushort entryCount = QuoteFile(versionID, ref v.isValid);
                                    for (ushort j = 0; j < entryCount; j++)
                                    {
                                        v.EncodingRecords[i].EncodingMap[(ushort)(j + firstCode)] = QuoteFile(versionID, ref v.isValid);
                                    }

                                    break;
                                }

                            case 10:
                                {
                                    break;
                                }

                            case 12:
                                {
                                    // Skips one ushort after the format and then reads the length
                                    // as a uint; a zero length leaves the map empty.
                                    _ = QuoteFile(versionID, ref v.isValid);
                                    uint length = BuildReference(versionID, ref v.isValid);
                                    if (length > 0)
                                    {
                                        uint firstCode = BuildReference(versionID, ref v.isValid);
                                        // Each group is a start code, an end code and a starting
                                        // glyph, and the codes in the range get consecutive
                                        // glyphs, so group (48, 50, 17) maps 48, 49 and 50 to 17,
                                        // 18 and 19.
                                        uint numGroups = BuildReference(versionID, ref v.isValid);
                                        for (int j = 0; j < numGroups; j++)
                                        {
                                            uint startCharCode = BuildReference(versionID, ref v.isValid);
                                            int endCharCode = (int)BuildReference(versionID, ref v.isValid);
                                            int startGlyphID = (int)BuildReference(versionID, ref v.isValid);
                                            for (int k = (int)startCharCode; k <= endCharCode; k++)
                                            {
                                                v.EncodingRecords[i].EncodingMap[k] = startGlyphID;
                                                startGlyphID++;
                                            }
                                        }
                                    }

                                    break;
                                }
                        }
                    }
                }
            }

            return v;
        }
    }
}
