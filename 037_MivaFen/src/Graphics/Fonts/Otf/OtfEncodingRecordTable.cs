/*
 * Holds one encoding record of the cmap table: its platform and encoding IDs, the offset of its
 * subtable, and the map from character code to glyph index built from that subtable.
 * OtfCmapTable.ViewDrive calls ViewDrive once per record, in file order. It then seeks to the cmap
 * start plus RemoveIcon for each record, stores the subtable format in HideEmulator and the
 * language in BatchBuildTreeNode, and fills EncodingMap. FreeSelection and PrintSolution in
 * OtfCmapTable pick records by comparing PlatformID and EncodingID pairs, and UpdateAssistant
 * turns the same pair into a PdfFontEncoding when the record is read.
 */
namespace MivaFen.Graphics.Fonts.Otf
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using Core.Encodings;

    /// <summary>
    /// Provides data about OpenType font cmap table encoding record.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OtfEncodingRecordTable : OtfTable
    {
        /// <summary>
        /// Platform ID, the first value of the record; OtfCmapTable matches records on it together
        /// with the encoding ID.
        /// </summary>
        private ushort sessionDisposed;
        /// <summary>
        /// Encoding ID, read second; also one of the two inputs to UpdateAssistant.
        /// </summary>
        private ushort logCollection;

        /// <summary>
        /// Subtable offset, counted from the start of the cmap table; OtfCmapTable seeks to cmap
        /// start plus this value only when the value is below the stream length.
        /// </summary>
        private uint userDataHeader;

        /// <summary>
        /// Subtable format, set by OtfCmapTable; only formats 0, 2, 4, 6 and 12 fill EncodingMap,
        /// and any other format leaves it empty.
        /// </summary>
        private ushort childHandler;
        /// <summary>
        /// Subtable language for formats 0, 2, 4 and 6; format 12 reads its language but leaves
        /// this field at its default.
        /// </summary>
        private ushort childLock;

        /// <summary>
        /// Chosen once in ViewDrive; setting PlatformID or EncodingID later does not update it.
        /// </summary>
        private PdfFontEncoding windowHandle;

        /// <summary>
        /// Keys are 16-bit codes for formats 0 to 6 and can reach 0x10FFFF for format 12; writing
        /// the same code again replaces its glyph.
        /// </summary>
        private Dictionary<int, int> currentKeywords;

        /// <summary>
        /// Creates empty instance of OtfEncodingRecordTable.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public OtfEncodingRecordTable()
        {
            // Created here so the cmap parser can add entries at once, and so a skipped subtable
            // still leaves an empty map rather than null.
            this.currentKeywords = new Dictionary<int, int>();
        }

        /// <summary>
        /// Provides platformID.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ushort PlatformID
        {
            get
            {
                return this.sessionDisposed;
            }

            set
            {
                this.sessionDisposed = value;
            }
        }

        /// <summary>
        /// Provides encodingID.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ushort EncodingID
        {
            get
            {
                return this.logCollection;
            }

            set
            {
                this.logCollection = value;
            }
        }

        internal uint RemoveIcon
        {
            get
            {
                return this.userDataHeader;
            }

            set
            {
                this.userDataHeader = value;
            }
        }

        internal ushort HideEmulator
        {
            get
            {
                return this.childHandler;
            }

            set
            {
                this.childHandler = value;
            }
        }

        internal ushort BatchBuildTreeNode
        {
            get
            {
                return this.childLock;
            }

            set
            {
                this.childLock = value;
            }
        }

        /// <summary>
        /// Provides simple character encoding.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfFontEncoding Encoding
        {
            get
            {
                return this.windowHandle;
            }

            set
            {
                this.windowHandle = value;
            }
        }

        /// <summary>
        /// Provides data about mapping charcode->glyphIndex.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Dictionary<int, int> EncodingMap
        {
            get
            {
                return this.currentKeywords;
            }

            set
            {
                this.currentKeywords = value;
            }
        }

        /// <summary>
        /// Reades encoding record table.
        /// </summary>
        /// <param name="handlerHeader">Font file <see cref="Stream"/>.</param>
        /// <param name="timerID">Index of EncodingRecord.</param>
        /// <returns><see cref="OtfEncodingRecordTable"/> instance.</returns>
        internal static OtfEncodingRecordTable ViewDrive(Stream handlerHeader, int timerID)
        {
            long fileShare = handlerHeader.Position;
            long anchorType = fileShare;
            OtfEncodingRecordTable batchBuildPanel = new OtfEncodingRecordTable();

            // A positive timerID is a byte length checked against the stream. For example, start
            // 100, length 8 and stream length 104 give 108 > 104, so IsValid is false.
            // OtfCmapTable passes 0, which skips the check.
            if (timerID > 0)
            {
                batchBuildPanel.IsValid = (anchorType + timerID) <= handlerHeader.Length;
            }

            // Read in record order: two ushort IDs, then a uint offset; isValid is passed by ref
            // so each read can update it.
            batchBuildPanel.sessionDisposed = OtfCmapTable.IncreaseCommand(handlerHeader, ref batchBuildPanel.isValid);
            batchBuildPanel.logCollection = OtfCmapTable.IncreaseCommand(handlerHeader, ref batchBuildPanel.isValid);
            batchBuildPanel.userDataHeader = OtfCmapTable.LoadSolution(handlerHeader, ref batchBuildPanel.isValid);

            // Documentation
            // https://docs.microsoft.com/en-us/typography/opentype/spec/name#windows-platform-platform-id--3
            // https://docs.microsoft.com/en-us/typography/opentype/spec/name#windows-encoding-ids
            batchBuildPanel.Encoding = OtfEncodingRecordTable.UpdateAssistant(batchBuildPanel.sessionDisposed, batchBuildPanel.logCollection);

            // https://docs.microsoft.com/en-us/typography/opentype/spec/recom#cmap-table
            return batchBuildPanel;
        }

        /// <summary>
        /// Resolves PlatformID and EnodingID into PdfFontEncoding.
        /// </summary>
        /// <param name="handlerHeader">The platform ID.</param>
        /// <param name="timerID">The encoding ID.</param>
        /// <returns><see cref="PdfFontEncoding"/> enumeration item.</returns>
        internal static PdfFontEncoding UpdateAssistant(int handlerHeader, int timerID)
        {
            //// Unicode=0 (default semantics)
            //// Unicode 1.0 semantics—deprecated
            //// Unicode 1.1 semantics—deprecated
            //// ISO/IEC 10646 semantics—deprecated
            //// Unicode 2.0 and onwards semantics, Unicode BMP only
            //// [EMPTY] Unicode 2.0 and onwards semantics, Unicode full repertoire
            //// [EMPTY] Unicode Variation Sequences
            //// [EMPTY] Last Resort

            if (handlerHeader == 2)
            {
                // Platform 2 maps to Unicode only when the encoding argument is -1; any other
                // encoding falls through and ends as None.
                if (timerID == -1)
                {
                    return PdfFontEncoding.Unicode;
                }
            }

            // Platform 0 follows the same rule.
            if (handlerHeader == 0 && timerID == -1)
            {
                return PdfFontEncoding.Unicode;
            }

            //// Mac      Macintosh

            if (handlerHeader == 1 && timerID == 0)
            {
                // Platform 1 is mapped only for encoding 0.
                return PdfFontEncoding.MacRoman;
            }

            //// Microsoft    Microsoft
            //// Symbol
            //// UGL
            //// ShiftJIS
            //// PRC
            //// Big5
            //// Wansung
            //// Johab
            //// Reserved
            //// Reserved
            //// Unicode
            //// Reserved
            //// Reserved
            //// Reserved
            //// Reserved
            //// Reserved

            if (handlerHeader == 3 && timerID == 0)
            {
                return PdfFontEncoding.MicrosoftSymbol;
            }

            // Encodings 10 and 1 under platform 3 both give Unicode. Encoding 0 gives
            // MicrosoftSymbol above, and encodings 2 to 6 map in turn to ShiftJis, GB2312, Big5,
            // Wansung and Johab.
            if (handlerHeader == 3 && timerID == 10)
            {
                return PdfFontEncoding.Unicode;
            }

            if (handlerHeader == 3 && timerID == 1)
            {
                return PdfFontEncoding.Unicode;
            }

            if (handlerHeader == 3 && timerID == 2)
            {
                return PdfFontEncoding.ShiftJis;
            }

            if (handlerHeader == 3 && timerID == 3)
            {
                return PdfFontEncoding.GB2312;
            }

            if (handlerHeader == 3 && timerID == 4)
            {
                return PdfFontEncoding.Big5;
            }

            if (handlerHeader == 3 && timerID == 5)
            {
                return PdfFontEncoding.Wansung;
            }

            if (handlerHeader == 3 && timerID == 6)
            {
                return PdfFontEncoding.Johab;
            }

            // Any other pair, such as platform 3 with encoding 7, returns None.
            return PdfFontEncoding.None;
        }
    }
}
