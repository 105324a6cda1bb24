/*
 * Holds one encoding record of the character mapping table together with the glyph map decoded
 * from its subtable. AllocateMenu reads only the record itself, platform ID, encoding ID and
 * subtable offset, and derives Encoding from the first two through OpenSymbol. The subtable's
 * format, language and EncodingMap entries are filled in afterwards by OtfCmapTable.AllocateMenu
 * after it seeks to ListConnection. The constructor always creates an empty map, so that reader
 * can add entries straight away.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using MivaFen.Core.Encodings;

namespace MivaFen.Graphics.Fonts.Otf
{
    // Provides settings of the Encoding Record table.
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OtfEncodingRecordTable : OtfTable
    {
        // Fields.
        private ushort rootTimer;
        private ushort variableCollection;
        private uint childWrapper;
        private ushort urlInstance;
        private ushort activeColor;
        private PdfFontEncoding firstLine;
        /// <summary>
        /// Keys are character codes and values glyph indices; a record whose subtable was not
        /// decoded keeps it empty.
        /// </summary>
        private Dictionary<int, int> propStoreCollection;

        // The constructor.
        [EditorBrowsable(EditorBrowsableState.Never)]
        public OtfEncodingRecordTable()
        {
            propStoreCollection = new Dictionary<int, int>();
        }

        // Gets or sets platform ID.
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ushort PlatformID
        {
            get
            {
                return rootTimer;
            }
            set
            {
                rootTimer = value;
            }
        }

        // Gets or sets platform-specific encoding ID.
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ushort EncodingID
        {
            get
            {
                return variableCollection;
            }
            set
            {
                variableCollection = value;
            }
        }

        // Gets or sets offset from beginning of the table for the subtable for this encoding.
        internal uint ListConnection
        {
            get
            {
                // Counted from the start of the character mapping table; OtfCmapTable.AllocateMenu
                // adds its own start position before seeking.
                return childWrapper;
            }
            set
            {
                childWrapper = value;
            }
        }

        // Gets or sets the format number of the subtable.
        internal ushort ReduceQueue
        {
            get
            {
                return urlInstance;
            }
            set
            {
                urlInstance = value;
            }
        }

        // Gets or sets the language of the subtable.
        internal ushort SaveLine
        {
            get
            {
                return activeColor;
            }
            set
            {
                activeColor = value;
            }
        }

        // Gets or sets eoding used in this table.
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfFontEncoding Encoding
        {
            get
            {
                return firstLine;
            }
            set
            {
                firstLine = value;
            }
        }

        // Gets or sets glyph map.
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Dictionary<int, int> EncodingMap
        {
            get
            {
                return propStoreCollection;
            }
            set
            {
                propStoreCollection = value;
            }
        }

        // Method reads table from file.
        internal static OtfEncodingRecordTable AllocateMenu(Stream syncObjectHandle, int firstNode)
        {
            // Used only for the length check below.
            long startPosition = syncObjectHandle.Position;
            OtfEncodingRecordTable encodingRecordTable = new OtfEncodingRecordTable();
            if (firstNode > 0)
            {
                // OtfCmapTable passes 0, so records read from it skip this check.
                encodingRecordTable.IsValid = startPosition + firstNode <= syncObjectHandle.Length;
            }
            // Field order is fixed: platform ID, encoding ID, then the 32-bit offset; the stream
            // is left right after the record, where the next one starts.
            encodingRecordTable.rootTimer = OtfTable.JoinImage(syncObjectHandle, ref encodingRecordTable.isValid);
            encodingRecordTable.variableCollection = OtfTable.JoinImage(syncObjectHandle, ref encodingRecordTable.isValid);
            encodingRecordTable.childWrapper = DisableControl(syncObjectHandle, ref encodingRecordTable.isValid);
            // Encoding is derived once here; setting PlatformID or EncodingID later does not
            // update it.
            encodingRecordTable.Encoding = OpenSymbol(encodingRecordTable.rootTimer, encodingRecordTable.variableCollection);
            return encodingRecordTable;
        }

        // Gets PdfFontEncoding for platformId and encodingId.
        internal static PdfFontEncoding OpenSymbol(int syncObjectHandle, int firstNode)
        {
            // Platforms 0 and 2 give Unicode whatever the encoding ID, platform 1 only with
            // encoding 0 (MacRoman), platform 3 by encoding ID, e.g. (3,1) and (3,10) both give
            // Unicode. Any other pair, such as (1,1) or (3,7), gives None. No pair matches two
            // checks, so their order does not change the result.
            if (syncObjectHandle == 2)
            {
                return PdfFontEncoding.Unicode;
            }
            if (syncObjectHandle == 0)
            {
                return PdfFontEncoding.Unicode;
            }
            if (syncObjectHandle == 1 && firstNode == 0)
            {
                return PdfFontEncoding.MacRoman;
            }
            if (syncObjectHandle == 3 && firstNode == 0)
            {
                return PdfFontEncoding.MicrosoftSymbol;
            }
            if (syncObjectHandle == 3 && firstNode == 10)
            {
                return PdfFontEncoding.Unicode;
            }
            if (syncObjectHandle == 3 && firstNode == 1)
            {
                return PdfFontEncoding.Unicode;
            }
            if (syncObjectHandle == 3 && firstNode == 2)
            {
                return PdfFontEncoding.ShiftJis;
            }
            if (syncObjectHandle == 3 && firstNode == 3)
            {
                return PdfFontEncoding.GB2312;
            }
            if (syncObjectHandle == 3 && firstNode == 4)
            {
                return PdfFontEncoding.Big5;
            }
            if (syncObjectHandle == 3 && firstNode == 5)
            {
                return PdfFontEncoding.Wansung;
            }
            if (syncObjectHandle == 3 && firstNode == 6)
            {
                return PdfFontEncoding.Johab;
            }
            return PdfFontEncoding.None;
        }
    }
}
