/*
 * Reads a single OpenType or TrueType font, or one face of a TTC collection, from a seekable
 * stream. DisconnectFile parses the optional collection header and the table directory into
 * tableRecords. When no tag list was given, it also builds one from the directory, then lets the
 * base UncheckNode read the tables. UncheckNode relies on IsOtfTableAvailable and
 * PrepareOtfTableRead to find each record and seek to its absolute offset. Directory checksums are
 * copied onto the parsed tables at the end.
 */
using System;
using System.IO;
using System.Collections.Generic;

using MivaFen.Mono;

namespace MivaFen.Graphics.Fonts.Otf
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class OtfStreamParser : OtfParser
    {
        /// <summary>
        /// Zero-based face index. It is read only when the stream starts with a collection header
        /// and is otherwise ignored.
        /// </summary>
        int otfFontIndex;
        /// <summary>
        /// Directory entries keyed by tag. They are filled by DisconnectFile before any table is
        /// read and consulted by both overrides.
        /// </summary>
        Dictionary<int, TableRecord> tableRecords;

        /// <summary>
        /// Uses the default handlerID tag list and selects the first face.
        /// </summary>
        internal OtfStreamParser(Stream stream)
            : this(stream, 0, handlerID)
        {
        }

        internal OtfStreamParser(Stream stream, int fontIndex)
            : this(stream, fontIndex, handlerID)
        {
        }

        /// <summary>
        /// Creates OTF Parser instance.
        /// </summary>
        /// <param name="otfStream">OTF stream.</param>
        /// <param name="fontIndex">The index of the font in TTC font collections.</param>
        /// <param name="tableTags">OTF tables to read.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public OtfStreamParser(Stream otfStream, int fontIndex, params int[] tableTags)
            : base(tableTags)
        {
            // Tables are reached by absolute offset through Seek, so the stream must be seekable.
            this.otfStream = otfStream;
            otfFontIndex = fontIndex;
            tableRecords = new Dictionary<int, TableRecord>();
        }

        internal override void DisconnectFile(PdfTrueTypeFontFeatures features)
        {
            bool success = true;
            // Every read ANDs into success. After one short read the flag stays false, and table
            // reading is skipped.
            uint fontHeader = OtfTable.DisableControl(otfStream, ref success);
            if (fontHeader == 0x74746366)  //'ttcf'
            {
                //TTC header
                uint ttcVersion = OtfTable.DisableControl(otfStream, ref success);
                uint fontCount = OtfTable.DisableControl(otfStream, ref success);
                // The face index is checked against the count before any offsets are read. An
                // out-of-range index throws ArgumentOutOfRangeException.
                if (otfFontIndex < 0 || otfFontIndex >= fontCount)
                {
                    throw new ArgumentOutOfRangeException(StringTable.Get(130524), StringTable.Get(130543));
                }
                // Long arithmetic keeps fontCount * 4 from overflowing. For example, a count of
                // 1,000,000 with 100 bytes left fails here without allocating the offset array.
                if ((long)fontCount * 4 > otfStream.Length - otfStream.Position)
                {
                    success = false;
                }
                else
                {
                    uint[] fontOffsets = new uint[fontCount];
                    for (int i = 0; i < fontCount; i++)
                    {
                        fontOffsets[i] = OtfTable.DisableControl(otfStream, ref success);
                    }
                    // Offsets are from the start of the stream. The chosen face's own header is
                    // then read and checked exactly like a standalone font.
                    long position = otfStream.Seek((long)fontOffsets[otfFontIndex], SeekOrigin.Begin);
                    fontHeader = OtfTable.DisableControl(otfStream, ref success);
                }
            }

            // Dividing keeps only the high 16 bits, so any value 0x0001xxxx is accepted, along
            // with the two tag values.
            if (fontHeader / 0x10000 == 1 || fontHeader == 0x74727565 || fontHeader == 0x4F54544F) //0x00010000 or 'OTTO' or 'true'
            {
                ushort numTables = OtfTable.JoinImage(otfStream, ref success);
                // Binary-search hints, read only to advance past the offset table to the first
                // record.
                ushort searchRange = OtfTable.JoinImage(otfStream, ref success);
                ushort entrySelector = OtfTable.JoinImage(otfStream, ref success);
                ushort rangeShift = OtfTable.JoinImage(otfStream, ref success);

                int tagIndex = 0;
                bool includeLayoutTables = true;
                // A null list, which can only come from passing null to the public constructor,
                // means read the whole directory. Head, Maxp and Hhea go first because later
                // tables depend on them, and GSUB and GPOS are left out.
                if (tableTags == null)
                {
                    // numTables + 3 slots cover the worst case, because directory entries for the
                    // three fixed tags are skipped below rather than added again.
                    tableTags = new int[numTables + 3];
                    tableTags[0] = OtfTableTag.Head;
                    tableTags[1] = OtfTableTag.Maxp;
                    tableTags[2] = OtfTableTag.Hhea;
                    tagIndex = 3;
                    includeLayoutTables = false;
                }

                //read OTF table records
                for (int i = 0; i < numTables; i++)
                {
                    TableRecord tableRecord = new TableRecord();
                    tableRecord.tag = (int)OtfTable.DisableControl(otfStream, ref success);
                    tableRecord.checkSum = OtfTable.DisableControl(otfStream, ref success);
                    tableRecord.offset = OtfTable.DisableControl(otfStream, ref success);
                    tableRecord.length = OtfTable.DisableControl(otfStream, ref success);
                    // If the directory repeats a tag, the last record wins.
                    tableRecords[tableRecord.tag] = tableRecord;
                    if (tagIndex > 0)
                    {
                        if (tableRecord.tag != OtfTableTag.Head && tableRecord.tag != OtfTableTag.Hhea && tableRecord.tag != OtfTableTag.Maxp)
                        {
                            if (includeLayoutTables == true || tableRecord.tag != OtfTableTag.Gpos)
                            {
                                if (includeLayoutTables == true || tableRecord.tag != OtfTableTag.Gsub)
                                {
                                    tableTags[tagIndex] = tableRecord.tag;
                                    tagIndex++;
                                }
                            }
                        }
                    }
                }

                if (tagIndex > 0)
                {
                    // Trims unused slots. A directory of cmap, glyf, GSUB and head yields Head,
                    // Maxp, Hhea, Cmap, Glyf. Maxp stays listed even if absent; UncheckNode skips
                    // it.
                    Array.Resize(ref tableTags, tagIndex);
                }
            }
            else
            {
                success = false;
            }

            if (success)
            {
                UncheckNode(features);
            }

            // Runs even when table reading was skipped. Only tables actually stored in
            // CleanSolution receive their directory checksum.
            foreach (KeyValuePair<int, TableRecord> entry in tableRecords)
            {
                if (otfFont.CleanSolution.ContainsKey(entry.Key))
                {
                    otfFont.CleanSolution[entry.Key].UncheckReference = entry.Value.checkSum;
                }
            }
        }

        protected override uint PrepareOtfTableRead(int tableTag)
        {
            // The indexer throws KeyNotFoundException for an absent tag, so this is reached only
            // after IsOtfTableAvailable.
            TableRecord tableRecord = tableRecords[tableTag];
            long position = otfStream.Seek((long)tableRecord.offset, SeekOrigin.Begin);
            return tableRecord.length;
        }

        protected override bool IsOtfTableAvailable(int tableTag)
        {
            return tableRecords.ContainsKey(tableTag);
        }

        /// <summary>
        /// One 16-byte directory entry: tag, checksum, offset from the start of the stream, and
        /// length.
        /// </summary>
        sealed class TableRecord
        {
            internal int tag;
            internal uint checkSum;
            internal uint offset;
            internal uint length;

            internal string TagName
            {
                get
                {
                    // Unpacks the tag from the high byte down, so the four characters come out in
                    // file order.
                    return string.Format(StringTable.Get(655662), (char)(tag >> 24 & 255), (char)(tag >> 16 & 255), (char)(tag >> 8 & 255), (char)(tag & 255));
                }
            }

            public override string ToString()
            {
                // Invariant culture keeps the numbers formatted the same whatever the current
                // culture is.
                return string.Format(System.Globalization.CultureInfo.InvariantCulture, StringTable.Get(655687), TagName, tag, offset, length);
            }
        }
    }
}
