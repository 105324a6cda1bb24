/*
 * Reads the OS/2 table into an OtfOS2Table whose fields mirror the table's fields. Most are
 * exposed through odd-named internal properties, and the typographic and Windows metrics through
 * public ones. The loader checks the declared length against the stream, then reads the fields in
 * table order through the shared OtfTable readers, threading isValid through each by reference.
 * The version, read first, decides whether code-page ranges and the x-height and cap height
 * follow. Older tables get zero code-page ranges and a cap height estimated from the caller's
 * baseHeight. Typo leading is computed from ascender, descender and line gap rather than read.
 */
using System.IO;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;

namespace MivaFen.Graphics.Fonts.Otf
{
    /// <summary>
    /// Windows OS/2 table.
    /// </summary> 
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OtfOS2Table : OtfTable
    {
        /// <summary>
        /// OS/2 table.
        /// </summary>
        internal OtfOS2Table()
        {
            // The tag packs the four tag characters big-endian, first character in the high byte,
            // the same scheme the other tables use.
            tag = 1330851634;//OS/2
        }

        ushort _version;

        /// <summary>
        /// Table version; the loader reads the code-page ranges only when it is above 0, and
        /// x-height and cap height only when it is above 1.
        /// </summary>
        internal ushort ExitPage
        {
            get { return _version; }
            set { _version = value; }
        }

        short _xAvgCharWidth;

        internal short PublishFunction
        {
            get { return _xAvgCharWidth; }
            set { _xAvgCharWidth = value; }
        }

        ushort _usWeightClass;

        internal ushort ExitReference
        {
            get { return _usWeightClass; }
            set { _usWeightClass = value; }
        }

        ushort _usWidthClass;

        internal ushort SearchProcess
        {
            get { return _usWidthClass; }
            set { _usWidthClass = value; }
        }

        ushort _fsType;

        internal ushort DisableDirectory
        {
            get { return _fsType; }
            set { _fsType = value; }
        }

        short _ySubscriptXSize;

        internal short ToggleDomain
        {
            get { return _ySubscriptXSize; }
            set { _ySubscriptXSize = value; }
        }

        short _ySubscriptYSize;

        internal short TestTextFile
        {
            get { return _ySubscriptYSize; }
            set { _ySubscriptYSize = value; }
        }

        short _ySubscriptXOffset;

        internal short DisableForm
        {
            get { return _ySubscriptXOffset; }
            set { _ySubscriptXOffset = value; }
        }

        short _ySubscriptYOffset;

        internal short CleanReference
        {
            get { return _ySubscriptYOffset; }
            set { _ySubscriptYOffset = value; }
        }

        short _ySuperscriptXSize;

        internal short CheckBitmap
        {
            get { return _ySuperscriptXSize; }
            set { _ySuperscriptXSize = value; }
        }

        short _ySuperscriptYSize;

        internal short DeployDomain
        {
            get { return _ySuperscriptYSize; }
            set { _ySuperscriptYSize = value; }
        }

        short _ySuperscriptXOffset;

        internal short DetachDisk
        {
            get { return _ySuperscriptXOffset; }
            set { _ySuperscriptXOffset = value; }
        }

        short _ySuperscriptYOffset;

        internal short DisposeMemory
        {
            get { return _ySuperscriptYOffset; }
            set { _ySuperscriptYOffset = value; }
        }

        short _yStrikeoutSize;

        internal short ReplaceStore
        {
            get { return _yStrikeoutSize; }
            set { _yStrikeoutSize = value; }
        }

        short _yStrikeoutPosition;

        internal short DisconnectDisk
        {
            get { return _yStrikeoutPosition; }
            set { _yStrikeoutPosition = value; }
        }

        short _sFamilyClass;

        internal short AddToolbox
        {
            get { return _sFamilyClass; }
            set { _sFamilyClass = value; }
        }

        /// <summary>
        /// Ten PANOSE classification bytes, filled by one block read into a 10-byte array.
        /// </summary>
        byte[] _panose;

        internal byte[] RegisterStub
        {
            get { return _panose; }
            set { _panose = value; }
        }

        uint _ulUnicodeRange1;

        internal uint DetachGroup
        {
            get { return _ulUnicodeRange1; }
            set { _ulUnicodeRange1 = value; }
        }

        uint _ulUnicodeRange2;

        internal uint ClearEditor
        {
            get { return _ulUnicodeRange2; }
            set { _ulUnicodeRange2 = value; }
        }

        uint _ulUnicodeRange3;

        internal uint UnregisterDeployment
        {
            get { return _ulUnicodeRange3; }
            set { _ulUnicodeRange3 = value; }
        }

        uint _ulUnicodeRange4;

        internal uint PrintAspect
        {
            get { return _ulUnicodeRange4; }
            set { _ulUnicodeRange4 = value; }
        }

        /// <summary>
        /// Vendor ID kept as one 32-bit value rather than as four separate characters.
        /// </summary>
        uint _achVendID;

        internal uint UpdateRegistry
        {
            get { return _achVendID; }
            set { _achVendID = value; }
        }

        ushort _fsSelection;

        internal ushort SplitAssembly
        {
            get { return _fsSelection; }
            set { _fsSelection = value; }
        }

        ushort _usFirstCharIndex;

        internal ushort ReduceEditor
        {
            get { return _usFirstCharIndex; }
            set { _usFirstCharIndex = value; }
        }

        ushort _usLastCharIndex;

        internal ushort CleanWindow
        {
            get { return _usLastCharIndex; }
            set { _usLastCharIndex = value; }
        }

        short _sTypoAscender;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public short STypoAscender
        {
            get { return _sTypoAscender; }
            set { _sTypoAscender = value; }
        }

        short _sTypoDescender;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public short STypoDescender
        {
            get { return _sTypoDescender; }
            set { _sTypoDescender = value; }
        }

        short _sTypoLineGap;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public short STypoLineGap
        {
            get { return _sTypoLineGap; }
            set { _sTypoLineGap = value; }
        }

        /// <summary>
        /// Not read from the table: the loader computes it from the three typo metrics.
        /// </summary>
        short _typoLeading;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public short TypoLeading
        {
            get { return _typoLeading; }
            set { _typoLeading = value; }
        }

        ushort _usWinAscent;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ushort UsWinAscent
        {
            get { return _usWinAscent; }
            set { _usWinAscent = value; }
        }

        ushort _usWinDescent;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public ushort UsWinDescent
        {
            get { return _usWinDescent; }
            set { _usWinDescent = value; }
        }

        /// <summary>
        /// Code-page ranges are stored as signed ints; the loader reinterprets the unsigned bits,
        /// so values with the high bit set read back negative.
        /// </summary>
        int _ulCodePageRange1;

        internal int GeneratePane
        {
            get { return _ulCodePageRange1; }
            set { _ulCodePageRange1 = value; }
        }

        int _ulCodePageRange2;

        internal int ListPartition
        {
            get { return _ulCodePageRange2; }
            set { _ulCodePageRange2 = value; }
        }

        /// <summary>
        /// Stays 0 for version 0 and 1 tables, since the loader reads it only for version 2 and
        /// later.
        /// </summary>
        short _sxHeight;

        internal short LoadRegistry
        {
            get { return _sxHeight; }
            set { _sxHeight = value; }
        }

        /// <summary>
        /// Read for version 2 and later; for earlier versions the loader fills it with an estimate
        /// from baseHeight.
        /// </summary>
        short _sCapHeight;

        internal short SaveSelection
        {
            get { return _sCapHeight; }
            set { _sCapHeight = value; }
        }

        /// <summary>
        /// Loads table data from stream.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="tableLength">Table length in bytes.</param>
        /// <param name="baseHeight">Height used to estimate the cap height
        /// when the table does not hold it.</param>        
        internal static OtfOS2Table UnregisterAssembly(Stream stream, uint tableLength, int baseHeight)
        {
            // The start position is used only for the bounds check below.
            long streamBegin = stream.Position;

            OtfOS2Table instance = new OtfOS2Table();

            // With a zero length the check is skipped and validity keeps whatever value the base
            // class gave it.
            if (tableLength > 0)
            {
                instance.IsValid =
                    streamBegin + tableLength <= stream.Length;
            }

            // From here the reads follow the OS/2 field order, so inserting, removing or
            // reordering a call would shift every later field onto the wrong bytes.
            instance._version =
                OtfTable.ToggleEmulator(stream, ref instance.isValid);

            instance._xAvgCharWidth =
                OtfTable.CloseGroup(stream, ref instance.isValid);

            instance._usWeightClass =
                OtfTable.ToggleEmulator(stream, ref instance.isValid);

            instance._usWidthClass =
                OtfTable.ToggleEmulator(stream, ref instance.isValid);

            instance._fsType =
                OtfTable.ToggleEmulator(stream, ref instance.isValid);

            instance._ySubscriptXSize =
                OtfTable.CloseGroup(stream, ref instance.isValid);
            instance._ySubscriptYSize =
                OtfTable.CloseGroup(stream, ref instance.isValid);
            instance._ySubscriptXOffset =
                OtfTable.CloseGroup(stream, ref instance.isValid);
            instance._ySubscriptYOffset =
                OtfTable.CloseGroup(stream, ref instance.isValid);
            instance._ySuperscriptXSize =
                OtfTable.CloseGroup(stream, ref instance.isValid);
            instance._ySuperscriptYSize =
                OtfTable.CloseGroup(stream, ref instance.isValid);
            instance._ySuperscriptXOffset =
                OtfTable.CloseGroup(stream, ref instance.isValid);
            instance._ySuperscriptYOffset =
                OtfTable.CloseGroup(stream, ref instance.isValid);
            instance._yStrikeoutSize =
                OtfTable.CloseGroup(stream, ref instance.isValid);
            instance._yStrikeoutPosition =
                OtfTable.CloseGroup(stream, ref instance.isValid);
            instance._sFamilyClass =
                OtfTable.CloseGroup(stream, ref instance.isValid);
            // The array must be allocated before the block read, which fills it; its size of 10
            // matches the PANOSE field.
            instance._panose = new byte[10];
            OtfTable.DeleteBitmap(stream, instance._panose, ref instance.isValid);
            instance._ulUnicodeRange1 =
                OtfTable.QuoteGroup(stream, ref instance.isValid);
            instance._ulUnicodeRange2 =
                OtfTable.QuoteGroup(stream, ref instance.isValid);
            instance._ulUnicodeRange3 =
                OtfTable.QuoteGroup(stream, ref instance.isValid);
            instance._ulUnicodeRange4 =
                OtfTable.QuoteGroup(stream, ref instance.isValid);
            // Four vendor ID bytes read as one unsigned 32-bit value.
            instance._achVendID =
                OtfTable.QuoteGroup(stream, ref instance.isValid);
            instance._fsSelection =
                OtfTable.ToggleEmulator(stream, ref instance.isValid);
            instance._usFirstCharIndex =
                OtfTable.ToggleEmulator(stream, ref instance.isValid);
            instance._usLastCharIndex =
                OtfTable.ToggleEmulator(stream, ref instance.isValid);
            instance._sTypoAscender =
                OtfTable.CloseGroup(stream, ref instance.isValid);
            instance._sTypoDescender =
                OtfTable.CloseGroup(stream, ref instance.isValid);
            instance._sTypoLineGap =
                OtfTable.CloseGroup(stream, ref instance.isValid);
            // Leading is ascender minus descender plus line gap, because the descender is usually
            // negative. For 800, -200 and 90 this gives 800 + 200 + 90 = 1090. The sum is computed
            // as int and cast to short, so totals above 32767 do not fit. The properties read here
            // already return the values just loaded.
            instance._typoLeading =
                (short)(instance.STypoAscender
                - instance.STypoDescender
                + instance.STypoLineGap);

            // The Windows ascent and descent are read as unsigned values, unlike the signed typo
            // metrics before them.
            instance._usWinAscent =
                OtfTable.ToggleEmulator(stream, ref instance.isValid);
            instance._usWinDescent =
                OtfTable.ToggleEmulator(stream, ref instance.isValid);

            // Zeroed first so that version 0 tables, which lack these fields, report no code-page
            // ranges.
            instance._ulCodePageRange1 = 0;
            instance._ulCodePageRange2 = 0;
            if (instance._version > 0)
            {
                // unchecked keeps the uint-to-int reinterpretation from throwing in a checked
                // context; for example, 2147483649 becomes -2147483647.
                instance._ulCodePageRange1 =
                    unchecked((int)OtfTable.QuoteGroup(stream,
                    ref instance.isValid));
                instance._ulCodePageRange2 =
                    unchecked((int)OtfTable.QuoteGroup(stream,
                    ref instance.isValid));
            }
            // x-height and cap height exist only from version 2 on.
            if (instance._version > 1)
            {
                instance._sxHeight =
                    OtfTable.CloseGroup(stream, ref instance.isValid);
                instance._sCapHeight =
                    OtfTable.CloseGroup(stream, ref instance.isValid);
            }
            else
            {
                // Estimate of 70% of baseHeight, truncated toward zero: 1000 gives 700 and 1234
                // gives 863. The x-height stays 0 in this branch.
                instance._sCapHeight =
                    (short)(baseHeight * 0.7);
            }

            // No seek is made here, so the stream stays wherever the last read left it.
            return instance;
        }
    }
}
