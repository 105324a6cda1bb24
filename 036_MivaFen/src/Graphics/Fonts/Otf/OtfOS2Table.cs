/*
 * Parses the OS/2 and Windows metrics table field by field from a stream positioned at the table
 * start, keeping each value in a private field behind an internal or public property. ReadFrom is
 * the only code here that fills the fields from font data. It reads them strictly in on-disk order
 * with no seeking, so the order of statements in the method is the byte layout. The table version
 * decides how many trailing fields are read. Two values are derived rather than read: the
 * typographic leading from the three typo metrics, and, for versions 0 and 1, a cap height
 * estimated from unitsPerEm.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace MivaFen.Graphics.Fonts.Otf
{
    /// <summary>
    /// OS/2 table - OS/2 and Windows Metrics Table
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OtfOS2Table : OtfTable
    {
        #region Fields (35) 

        /// <summary>
        /// Table version from the first two bytes; ReadFrom compares it with 0 and 1 to decide
        /// whether the code page ranges and the x-height and cap-height pair follow.
        /// </summary>
        private ushort _version;
        private short _xAvgCharWidth;
        private ushort _usWeightClass;
        private ushort _usWidthClass;
        private ushort _fsType;
        private short _ySubscriptXSize;
        private short _ySubscriptYSize;
        private short _ySubscriptXOffset;
        private short _ySubscriptYOffset;
        private short _ySuperscriptXSize;
        private short _ySuperscriptYSize;
        private short _ySuperscriptXOffset;
        private short _ySuperscriptYOffset;
        private short _yStrikeoutSize;
        private short _yStrikeoutPosition;
        private short _sFamilyClass;
        /// <summary>
        /// Holds the PANOSE classification bytes; ReadFrom always allocates exactly 10 and fills
        /// them with one array read, so the length is fixed whatever the stream holds.
        /// </summary>
        private byte[] _panose;

        private uint _ulUnicodeRange1;
        private uint _ulUnicodeRange2;
        private uint _ulUnicodeRange3;
        private uint _ulUnicodeRange4;

        /// <summary>
        /// Four-byte vendor tag kept as one raw unsigned integer, not converted to text.
        /// </summary>
        private uint _achVendID;
        private ushort _fsSelection;
        private ushort _usFirstCharIndex;
        private ushort _usLastCharIndex;

        private short _sTypoAscender;
        private short _sTypoDescender;
        private short _sTypoLineGap;
        /// <summary>
        /// Not a field of the table on disk: ReadFrom computes it from the ascender, descender and
        /// line gap, so it matches those three only as they were right after reading.
        /// </summary>
        private short _typoLeading;
        private ushort _usWinAscent;
        private ushort _usWinDescent;

        /// <summary>
        /// Read as unsigned 32-bit values but stored as int through a cast, so in a default
        /// unchecked context a range with the top bit set appears here as a negative number; both
        /// stay 0 for version 0 tables.
        /// </summary>
        private int _ulCodePageRange1;
        private int _ulCodePageRange2;

        // version 2:
        private short _sxHeight;
        /// <summary>
        /// For versions 0 and 1 this is an estimate of 0.7 times unitsPerEm rather than a value
        /// from the font, and the x-height beside it keeps its default of 0 in that case.
        /// </summary>
        private short _sCapHeight;

        #endregion Fields 

        #region Internal Constructors (1) 

        internal OtfOS2Table()
        {
            // Stores the OS/2 table tag in the base class field so the object carries its table
            // identity.
            _tag = (int)OtfTables.OS2;
        }

        #endregion Internal Constructors 

        #region Internal Properties (35) 

        internal ushort Version
        {
            get { return _version; }
            set { _version = value; }
        }

        internal short XAvgCharWidth
        {
            get { return _xAvgCharWidth; }
            set { _xAvgCharWidth = value; }
        }

        internal ushort UsWeightClass
        {
            get { return _usWeightClass; }
            set { _usWeightClass = value; }
        }

        internal ushort UsWidthClass
        {
            get { return _usWidthClass; }
            set { _usWidthClass = value; }
        }

        internal ushort FsType
        {
            get { return _fsType; }
            set { _fsType = value; }
        }

        internal short YSubscriptXSize
        {
            get { return _ySubscriptXSize; }
            set { _ySubscriptXSize = value; }
        }

        internal short YSubscriptYSize
        {
            get { return _ySubscriptYSize; }
            set { _ySubscriptYSize = value; }
        }

        internal short YSubscriptXOffset
        {
            get { return _ySubscriptXOffset; }
            set { _ySubscriptXOffset = value; }
        }

        internal short YSubscriptYOffset
        {
            get { return _ySubscriptYOffset; }
            set { _ySubscriptYOffset = value; }
        }

        internal short YSuperscriptXSize
        {
            get { return _ySuperscriptXSize; }
            set { _ySuperscriptXSize = value; }
        }

        internal short YSuperscriptYSize
        {
            get { return _ySuperscriptYSize; }
            set { _ySuperscriptYSize = value; }
        }

        internal short YSuperscriptXOffset
        {
            get { return _ySuperscriptXOffset; }
            set { _ySuperscriptXOffset = value; }
        }

        internal short YSuperscriptYOffset
        {
            get { return _ySuperscriptYOffset; }
            set { _ySuperscriptYOffset = value; }
        }

        internal short YStrikeoutSize
        {
            get { return _yStrikeoutSize; }
            set { _yStrikeoutSize = value; }
        }

        internal short YStrikeoutPosition
        {
            get { return _yStrikeoutPosition; }
            set { _yStrikeoutPosition = value; }
        }

        internal short SFamilyClass
        {
            get { return _sFamilyClass; }
            set { _sFamilyClass = value; }
        }

        internal byte[] Panose
        {
            // Returns the stored array itself, so changes made through the returned reference
            // alter this table's PANOSE bytes.
            get { return _panose; }
            set { _panose = value; }
        }

        internal uint UlUnicodeRange1
        {
            get { return _ulUnicodeRange1; }
            set { _ulUnicodeRange1 = value; }
        }

        internal uint UlUnicodeRange2
        {
            get { return _ulUnicodeRange2; }
            set { _ulUnicodeRange2 = value; }
        }

        internal uint UlUnicodeRange3
        {
            get { return _ulUnicodeRange3; }
            set { _ulUnicodeRange3 = value; }
        }

        internal uint UlUnicodeRange4
        {
            get { return _ulUnicodeRange4; }
            set { _ulUnicodeRange4 = value; }
        }

        internal uint AchVendID
        {
            get { return _achVendID; }
            set { _achVendID = value; }
        }

        internal ushort FsSelection
        {
            get { return _fsSelection; }
            set { _fsSelection = value; }
        }

        internal ushort UsFirstCharIndex
        {
            get { return _usFirstCharIndex; }
            set { _usFirstCharIndex = value; }
        }

        internal ushort UsLastCharIndex
        {
            get { return _usLastCharIndex; }
            set { _usLastCharIndex = value; }
        }

        /// <summary>
        /// gets or sets OS2 table STypoAscender field.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public short STypoAscender
        {
            get { return _sTypoAscender; }
            set { _sTypoAscender = value; }
        }

        /// <summary>
        /// gets or sets OS2 table STypoDescender field.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public short STypoDescender
        {
            get { return _sTypoDescender; }
            set { _sTypoDescender = value; }
        }

        /// <summary>
        /// gets or sets OS2 table STypoLineGap field.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public short STypoLineGap
        {
            get { return _sTypoLineGap; }
            set { _sTypoLineGap = value; }
        }

        /// <summary>
        /// gets or sets OS2 table TypoLeading field.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public short TypoLeading
        {
            // Setting this value does not update STypoAscender, STypoDescender or STypoLineGap,
            // and setting those does not recompute it; only ReadFrom derives it.
            get { return _typoLeading; }
            set { _typoLeading = value; }
        }

        /// <summary>
        /// gets or sets OS2 table UsWinAscent field.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ushort UsWinAscent
        {
            get { return _usWinAscent; }
            set { _usWinAscent = value; }
        }

        /// <summary>
        /// gets or sets OS2 table UsWinDescent field.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ushort UsWinDescent
        {
            get { return _usWinDescent; }
            set { _usWinDescent = value; }
        }

        internal int UlCodePageRange1
        {
            get { return _ulCodePageRange1; }
            set { _ulCodePageRange1 = value; }
        }

        internal int UlCodePageRange2
        {
            get { return _ulCodePageRange2; }
            set { _ulCodePageRange2 = value; }
        }

        internal short SxHeight
        {
            get { return _sxHeight; }
            set { _sxHeight = value; }
        }

        internal short SCapHeight
        {
            get { return _sCapHeight; }
            set { _sCapHeight = value; }
        }
        #endregion Internal Properties 

        #region Internal Methods (1) 

        /// <summary>
        /// Reads table from starm stream.<br/>
        /// If tables length is specified, expects stream to be positioned at the table data start.<br/>
        /// </summary>
        /// <remarks>
        /// Pos within Stream should be at table position, usually given by: fontHeader.Tables.Values[i].Offset
        /// </remarks>
        /// <param name="stream">
        /// Stream that contains OS2 table.
        /// </param>
        /// <param name="tableLength">
        /// OS2 table length in bytes. If 0, is ignored. (Normally it is available in
        /// OtfTable directory entry).
        /// </param>
        internal static OtfOS2Table ReadFrom(Stream stream, uint tableLength, int unitsPerEm)
        {
            // The start position is captured before any read so the declared length can be checked
            // against the end of the stream.
            var tableStartPosition = stream.Position;
            var table = new OtfOS2Table();

            // With a nonzero length, IsValid becomes false when the table would run past the
            // stream end; for example start 400 and length 96 on a 480-byte stream give 496 > 480.
            // A length of 0 leaves IsValid untouched.
            if (tableLength > 0)
            {
                // if cached table length specified, check whether it is valid

                // checking whether tableStart is less than 
                // stream.Length is not required here, because it was checked while
                // adding table reference to tables collection (if not valid
                // table would not be added) 
                table.IsValid = (tableStartPosition + tableLength <= stream.Length);
            }

            // From here every read passes the table's _isValid field by reference to the base
            // helpers and moves the stream forward by that field's size; no offsets are used, so
            // reordering these lines changes which bytes land in which field.
            table._version = ReadUShort(stream, ref table._isValid);
            table._xAvgCharWidth = ReadShort(stream, ref table._isValid);
            table._usWeightClass = ReadUShort(stream, ref table._isValid);
            table._usWidthClass = ReadUShort(stream, ref table._isValid);
            table._fsType = ReadUShort(stream, ref table._isValid);

            table._ySubscriptXSize = ReadShort(stream, ref table._isValid);
            table._ySubscriptYSize = ReadShort(stream, ref table._isValid);
            table._ySubscriptXOffset = ReadShort(stream, ref table._isValid);
            table._ySubscriptYOffset = ReadShort(stream, ref table._isValid);

            table._ySuperscriptXSize = ReadShort(stream, ref table._isValid);
            table._ySuperscriptYSize = ReadShort(stream, ref table._isValid);
            table._ySuperscriptXOffset = ReadShort(stream, ref table._isValid);
            table._ySuperscriptYOffset = ReadShort(stream, ref table._isValid);

            table._yStrikeoutSize = ReadShort(stream, ref table._isValid);
            table._yStrikeoutPosition = ReadShort(stream, ref table._isValid);

            table._sFamilyClass = ReadShort(stream, ref table._isValid);

            table._panose = new byte[10];
            // Fills the preallocated 10-byte buffer with one read rather than ten single-byte
            // reads.
            ReadByteArray(stream, table._panose, ref table._isValid);

            table._ulUnicodeRange1 = ReadULong(stream, ref table._isValid);
            table._ulUnicodeRange2 = ReadULong(stream, ref table._isValid);
            table._ulUnicodeRange3 = ReadULong(stream, ref table._isValid);
            table._ulUnicodeRange4 = ReadULong(stream, ref table._isValid);

            table._achVendID = ReadULong(stream, ref table._isValid);

            table._fsSelection = ReadUShort(stream, ref table._isValid);
            table._usFirstCharIndex = ReadUShort(stream, ref table._isValid);
            table._usLastCharIndex = ReadUShort(stream, ref table._isValid);

            table._sTypoAscender = ReadShort(stream, ref table._isValid);
            table._sTypoDescender = ReadShort(stream, ref table._isValid);
            table._sTypoLineGap = ReadShort(stream, ref table._isValid);
            // Uses the three values just read. Example: ascender 800, descender -200 and line gap
            // 90 give 800 - (-200) + 90 = 1090. The result is cast to short, so a sum above 32767
            // wraps.
            table._typoLeading = (short)(table.STypoAscender - table.STypoDescender + table.STypoLineGap);

            table._usWinAscent = ReadUShort(stream, ref table._isValid);
            table._usWinDescent = ReadUShort(stream, ref table._isValid);

            // Zeroed explicitly so a version 0 table, which ends after usWinDescent, reports no
            // code page ranges.
            table._ulCodePageRange1 = 0;
            table._ulCodePageRange2 = 0;

            // Version 1 and later add the two code page range words directly after usWinDescent.
            if (table._version > 0)
            {
                table._ulCodePageRange1 = (int)ReadULong(stream, ref table._isValid);
                table._ulCodePageRange2 = (int)ReadULong(stream, ref table._isValid);
            }

            // version 2

            if (table._version > 1)
            {
                // Version 2 and later continue with the x-height and the cap height. Reading stops
                // after the cap height for every version above 1, so any later fields stay unread
                // in the stream.
                table._sxHeight = ReadShort(stream, ref table._isValid);
                table._sCapHeight = ReadShort(stream, ref table._isValid);

            }
            else // versions 0 and 1 have no cap height, estimate it
            {
                // Example: unitsPerEm 1000 gives 700, and unitsPerEm 2048 gives 1433.6, which the
                // cast to short truncates to 1433.
                table._sCapHeight = (short)(0.7 * unitsPerEm);
            }

            return table;
        }

        #endregion Internal Methods 
    }
}
