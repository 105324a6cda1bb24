/*
 * Plain data holders for a TrueType cmap table: CmapTable lists one EncodingRecord per platform
 * and encoding subtable, each carrying that subtable's offset, format, language and
 * character-to-glyph lookup.
 */
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Core.Encodings;

namespace MivaFen.Graphics.Fonts.TrueType
{
    /// <summary>
    /// PdfTruetypeEncodingRecord
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class EncodingRecord
    {
        public ushort PlatformID;

        public ushort EncodingID;

        public int Offset;

        public ushort Language;

        public ushort Format;

        public PdfFontEncoding Encoding;

        /// <summary>
        /// Keyed by character; the int value is the glyph index that this subtable gives for it.
        /// </summary>
        public Dictionary<char, int> EncodingMap;
    }

    /// <summary>
    /// PdfTruetypeCmapTable
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class CmapTable
    {
        public double Version;

        public ushort NumTables;

        public EncodingRecord[] EncodingRecords;
    }
}
