/*
 * Data classes for a parsed cmap table: a CmapTable holds a version, a table count and an array of
 * EncodingRecord entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using MivaFen.Core.Encodings;

namespace MivaFen.Graphics.Fonts.TrueType {
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class EncodingRecord {
        public ushort PlatformID;
        public ushort EncodingID;
        public int    Offset;
        public ushort Language;
        public ushort Format;

        public PdfFontEncoding Encoding;

        /// <summary>
        /// Filled per record with a mapping from each character to an int value; it starts empty
        /// rather than null.
        /// </summary>
        public Dictionary<char, int> EncodingMap = new Dictionary<char, int>();
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class CmapTable {
        public double          Version;
        public ushort          NumTables;
        public EncodingRecord[]  EncodingRecords;
    }
} // namespace
