/*
 * Holds one encoding record of the character-to-glyph mapping table: its platform and encoding
 * ids, its subtable offset, and the code-to-glyph map that OtfCmapTable fills after reading the
 * record. OrderDirectory reads only the fixed record fields and derives Encoding from the two ids
 * through CleanRegistry. The format, the SortReference value and the map entries are set later,
 * when the cmap parser seeks to the offset.
 */
namespace MivaFen.Graphics.Fonts.Otf
{
    using MivaFen.Core.Encodings;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OtfEncodingRecordTable : OtfTable
    {
        private ushort nextVersion;
        private ushort childUri;
        private uint wrapperToken;
        private ushort uriInstance;
        private ushort timerToken;
        private PdfFontEncoding handlerCollection;
        /// <summary>
        /// Maps character code to glyph id; it is created empty in the constructor, so the cmap
        /// parser can add entries without a null check.
        /// </summary>
        private Dictionary<int, int> activeNode;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public OtfEncodingRecordTable()
        {
            this.activeNode = new Dictionary<int, int>();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public ushort PlatformID { get => this.nextVersion; set => this.nextVersion = value; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public ushort EncodingID { get => this.childUri; set => this.childUri = value; }

        /// <summary>
        /// Subtable offset, which the cmap parser adds to the table start position it remembered.
        /// </summary>
        internal uint ViewActivity { get => this.wrapperToken; set => this.wrapperToken = value; }

        /// <summary>
        /// Subtable format as read by the cmap parser; it stays 0 until that parser sets it.
        /// </summary>
        internal ushort GenerateFunction { get => this.uriInstance; set => this.uriInstance = value; }

        internal ushort SortReference { get => this.timerToken; set => this.timerToken = value; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfFontEncoding Encoding { get => this.handlerCollection; set => this.handlerCollection = value; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Dictionary<int, int> EncodingMap { get => this.activeNode; set => this.activeNode = value; }

        /// <summary>
        /// Reads the platform id, encoding id and offset in that order from the current position; a
        /// positive lastData checks that the declared length fits in the stream, and 0 skips the
        /// check.
        /// </summary>
        internal static OtfEncodingRecordTable OrderDirectory(Stream versionID, int lastData)
        {
            long systemPosition = versionID.Position;
            var v = new OtfEncodingRecordTable();
            if (lastData > 0)
            {
                v.IsValid = systemPosition + lastData <= versionID.Length;
            }

            v.nextVersion = QuoteFile(versionID, ref v.isValid);
            v.childUri = QuoteFile(versionID, ref v.isValid);
            v.wrapperToken = BuildReference(versionID, ref v.isValid);
            v.Encoding = CleanRegistry(v.nextVersion, v.childUri);
            return v;
        }

        /// <summary>
        /// Maps a platform and encoding id pair to a PdfFontEncoding. Platforms 0 and 2 give
        /// Unicode for any encoding, (1, 0) gives MacRoman, and platform 3 covers encodings 0 to 6
        /// and 10, with 1 and 10 both giving Unicode. Any other pair, such as (1, 1), gives None.
        /// </summary>
        internal static PdfFontEncoding CleanRegistry(int versionID, int lastData)
        {
            if (versionID == 2)
            {
                return PdfFontEncoding.Unicode;
            }

            if (versionID == 0)
            {
                return PdfFontEncoding.Unicode;
            }

            if (versionID == 1 && lastData == 0)
            {
                return PdfFontEncoding.MacRoman;
            }

            if (versionID == 3 && lastData == 0)
            {
                return PdfFontEncoding.MicrosoftSymbol;
            }

            if (versionID == 3 && lastData == 10)
            {
                return PdfFontEncoding.Unicode;
            }

            if (versionID == 3 && lastData == 1)
            {
                return PdfFontEncoding.Unicode;
            }

            if (versionID == 3 && lastData == 2)
            {
                return PdfFontEncoding.ShiftJis;
            }

            if (versionID == 3 && lastData == 3)
            {
                return PdfFontEncoding.GB2312;
            }

            if (versionID == 3 && lastData == 4)
            {
                return PdfFontEncoding.Big5;
            }

            if (versionID == 3 && lastData == 5)
            {
                return PdfFontEncoding.Wansung;
            }

            if (versionID == 3 && lastData == 6)
            {
                return PdfFontEncoding.Johab;
            }

            return PdfFontEncoding.None;
        }
    }
}
