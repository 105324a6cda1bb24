/*
 * Holds one character-map encoding record: its platform, encoding, offset, language and format
 * values, plus an integer-to-integer map.
 */
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Core.Encodings;

namespace MivaFen.Graphics.Fonts.TrueType
{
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
        /// Created with each record, so entries can be added without first checking for null.
        /// </summary>
        public Dictionary<int, int> EncodingMap = new Dictionary<int, int>();
    }
}
