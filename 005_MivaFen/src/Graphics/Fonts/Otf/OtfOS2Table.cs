/*
 * Reads the OS/2 metrics table field by field, in stream order, into private fields that get/set
 * properties expose. The version read first decides how much of the tail is present. Code-page
 * ranges need version 1 or higher, and x-height and cap height need version 2 or higher. For older
 * tables, cap height is estimated from unitsPerEm instead. Typographic leading is not read but
 * derived from the ascender, descender and line gap. Every read passes the inherited isValid flag
 * by ref.
 */
using System.ComponentModel;

namespace MivaFen.Graphics.Fonts.Otf
{
    using System.IO;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OtfOS2Table : OtfTable
    {		
		/// <summary>
		/// Read first. The two version checks near the end of CopyTreeNode compare against it.
		/// </summary>
		private ushort version;
		private short xAvgCharWidth;
		private ushort usWeightClass;
		private ushort usWidthClass;
		private ushort fsType;
		private short ySubscriptXSize;
		private short ySubscriptYSize;
		private short ySubscriptXOffset;
		private short ySubscriptYOffset;
		private short ySuperscriptXSize;
		private short ySuperscriptYSize;
		private short ySuperscriptXOffset;
		private short ySuperscriptYOffset;
		private short yStrikeoutSize;
		private short yStrikeoutPosition;
		private short sFamilyClass;

		/// <summary>
		/// Allocated and filled only in CopyTreeNode. The setter accepts an array of any length.
		/// </summary>
		private byte[] panose; // array of 10
		private uint ulUnicodeRange1;
		private uint ulUnicodeRange2;
		private uint ulUnicodeRange3;
		private uint ulUnicodeRange4;
		/// <summary>
		/// Kept as one raw 32-bit value, not as characters.
		/// </summary>
		private uint achVendID;
		private ushort fsSelection;
		private ushort fsFirstCharIndex;
		private ushort fsLastCharIndex;
		private short sTypoAscender;
		private short sTypoDescender;
		private short sTypoLineGap;
		/// <summary>
		/// Has no counterpart in the stream. CopyTreeNode computes it once from three other fields.
		/// </summary>
		private short typoLeading;

		private ushort usWinAscent;
		private ushort usWinDescent;

		/// <summary>
		/// Held as int through an unchecked cast of the 32-bit read, so a range with the top bit
		/// set reads back negative. Both ranges are 0 for version 0 tables.
		/// </summary>
		private int ulCodePageRange1;
		private int ulCodePageRange2;

		/// <summary>
		/// Stays 0 unless version is above 1. Unlike sCapHeight, it gets no computed fallback.
		/// </summary>
		private short sxHeight;
		private short sCapHeight;

		internal OtfOS2Table()		
			: base()
		{
			tag = 0x4F532F32; //"OS/2"
		}

		/// <summary>
		/// The internal properties that follow map one-to-one, in declaration order, onto the
		/// fields above, with plain get/set and no checks.
		/// </summary>
		internal ushort ProcessFunction
		{
			get { return version; }
			set { version = value; }
		}

		internal short CopyReference
		{
			get { return xAvgCharWidth; }
			set { xAvgCharWidth = value; }
		}

		internal ushort DisableMenuItem
		{
			get { return usWeightClass; }
			set { usWeightClass = value; }
		}

		internal ushort DisposeDisk
		{
			get { return usWidthClass; }
			set { usWidthClass = value; }
		}

		internal ushort PublishBitmap
		{
			get { return fsType; }
			set { fsType = value; }
		}

		internal short InsertProject
		{
			get { return ySubscriptXSize; }
			set { ySubscriptXSize = value; }
		}

		internal short InsertPackage
		{
			get { return ySubscriptYSize; }
			set { ySubscriptYSize = value; }
		}

		internal short SplitEditor
		{
			get { return ySubscriptXOffset; }
			set { ySubscriptXOffset = value; }
		}

		internal short RebuildStore
		{
			get { return ySubscriptYOffset; }
			set { ySubscriptYOffset = value; }
		}

		internal short PrintAction
		{
			get { return ySuperscriptXSize; }
			set { ySuperscriptXSize = value; }
		}

		internal short ReduceStream
		{
			get { return ySuperscriptYSize; }
			set { ySuperscriptYSize = value; }
		}

		internal short AllocateSelection
		{
			get { return ySuperscriptXOffset; }
			set { ySuperscriptXOffset = value; }
		}

		internal short IncreaseDirectory
		{
			get { return ySuperscriptYOffset; }
			set { ySuperscriptYOffset = value; }
		}

		internal short FindDeployment
		{
			get { return yStrikeoutSize; }
			set { yStrikeoutSize = value; }
		}

		internal short DisableDockingPane
		{
			get { return yStrikeoutPosition; }
			set { yStrikeoutPosition = value; }
		}

		internal short RemoveNetwork
		{
			get { return sFamilyClass; }
			set { sFamilyClass = value; }
		}

		/// <summary>
		/// Returns the stored array itself, so changes through it alter this table.
		/// </summary>
		internal byte[] DeleteGroup
		{
			get { return panose; }
			set { panose = value; }
		}

		internal uint QuoteMethod
		{
			get { return ulUnicodeRange1; }
			set { ulUnicodeRange1 = value; }
		}

		internal uint RemoveActivator
		{
			get { return ulUnicodeRange2; }
			set { ulUnicodeRange2 = value; }
		}

		internal uint OpenView
		{
			get { return ulUnicodeRange3; }
			set { ulUnicodeRange3 = value; }
		}

		internal uint ChangePane
		{
			get { return ulUnicodeRange4; }
			set { ulUnicodeRange4 = value; }
		}

		internal uint FormatGroup
		{
			get { return achVendID; }
			set { achVendID = value; }
		}

		internal ushort TestStream
		{
			get { return fsSelection; }
			set { fsSelection = value; }
		}

		internal ushort ReduceBitmap
		{
			get { return fsFirstCharIndex; }
			set { fsFirstCharIndex = value; }
		}

		internal ushort ListXmlFile
		{
			get { return fsLastCharIndex; }
			set { fsLastCharIndex = value; }
		}

		/// <summary>
		/// Public metric accessors, hidden from editor completion by EditorBrowsable. Setting the
		/// ascender, descender or line gap here does not recompute TypoLeading.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public short STypoAscender
		{
			get { return sTypoAscender; }
			set { sTypoAscender = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public short STypoDescender
		{
			get { return sTypoDescender; }
			set { sTypoDescender = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public short STypoLineGap
		{
			get { return sTypoLineGap; }
			set { sTypoLineGap = value; }
		}

		/// <summary>
		/// Holds the value computed during parsing. Ascender 800, descender -200 and line gap 90
		/// give 800 + 200 + 90 = 1090.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public short TypoLeading
		{
			get { return typoLeading; }
			set { typoLeading = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ushort UsWinAscent
		{
			get { return usWinAscent; }
			set { usWinAscent = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ushort UsWinDescent
		{
			get { return usWinDescent; }
			set { usWinDescent = value; }
		}

		internal int FindEmulator
		{
			get { return ulCodePageRange1; }
			set { ulCodePageRange1 = value; }
		}

		internal int DisposeContext
		{
			get { return ulCodePageRange2; }
			set { ulCodePageRange2 = value; }
		}

		internal short DeleteAssistant
		{
			get { return sxHeight; }
			set { sxHeight = value; }
		}

		internal short DisconnectServer
		{
			get { return sCapHeight; }
			set { sCapHeight = value; }
		}

		/// <summary>
		/// The stream must start at the table. unitsPerEm is used only for the cap-height fallback.
		/// </summary>
		internal static OtfOS2Table CopyTreeNode(Stream stream, uint length, int unitsPerEm)
		{
            long pos = stream.Position;

            OtfOS2Table result = new OtfOS2Table();
            // A length of 0 skips the bounds check and leaves IsValid unchanged.
            if (length > 0)
                result.IsValid = pos + length <= stream.Length;

            result.version = ProcessEditor(stream, ref result.isValid);
            result.xAvgCharWidth = ClearResource(stream, ref result.isValid);
            result.usWeightClass = ProcessEditor(stream, ref result.isValid);
            result.usWidthClass = ProcessEditor(stream, ref result.isValid);
            result.fsType = ProcessEditor(stream, ref result.isValid);
            result.ySubscriptXSize = ClearResource(stream, ref result.isValid);
            result.ySubscriptYSize = ClearResource(stream, ref result.isValid);
            result.ySubscriptXOffset = ClearResource(stream, ref result.isValid);
            result.ySubscriptYOffset = ClearResource(stream, ref result.isValid);
            result.ySuperscriptXSize = ClearResource(stream, ref result.isValid);
            result.ySuperscriptYSize = ClearResource(stream, ref result.isValid);
            result.ySuperscriptXOffset = ClearResource(stream, ref result.isValid);
            result.ySuperscriptYOffset = ClearResource(stream, ref result.isValid);
            result.yStrikeoutSize = ClearResource(stream, ref result.isValid);
            result.yStrikeoutPosition = ClearResource(stream, ref result.isValid);
            result.sFamilyClass = ClearResource(stream, ref result.isValid);
            // The 10-byte block sits between sFamilyClass and the Unicode ranges, so it must be
            // read at this point in the sequence.
            result.panose = new byte[10];
            FindGroup(stream, result.panose, ref result.isValid);
            result.ulUnicodeRange1 = JoinLine(stream, ref result.isValid);
            result.ulUnicodeRange2 = JoinLine(stream, ref result.isValid);
            result.ulUnicodeRange3 = JoinLine(stream, ref result.isValid);
            result.ulUnicodeRange4 = JoinLine(stream, ref result.isValid);
            result.achVendID = JoinLine(stream, ref result.isValid);
            result.fsSelection = ProcessEditor(stream, ref result.isValid);
            result.fsFirstCharIndex = ProcessEditor(stream, ref result.isValid);
            result.fsLastCharIndex = ProcessEditor(stream, ref result.isValid);
            result.sTypoAscender = ClearResource(stream, ref result.isValid);
            result.sTypoDescender = ClearResource(stream, ref result.isValid);
            result.sTypoLineGap = ClearResource(stream, ref result.isValid);
            // Uses the three values just read and consumes nothing from the stream, so it does not
            // shift the reads after it.
            result.typoLeading = (short)(result.STypoAscender - result.STypoDescender + result.STypoLineGap);
            result.usWinAscent = ProcessEditor(stream, ref result.isValid);
            result.usWinDescent = ProcessEditor(stream, ref result.isValid);

            // Explicit zeros, so version 0 tables report no code-page ranges.
            result.ulCodePageRange1 = 0;
            result.ulCodePageRange2 = 0;
            if (result.version > 0)
            {
                result.ulCodePageRange1 = (int)JoinLine(stream, ref result.isValid);
                result.ulCodePageRange2 = (int)JoinLine(stream, ref result.isValid);
            }

            // Version 1 tables stop after the code-page ranges. Only version 2 and above carry
            // these two fields.
            if (result.version > 1)
            {
                result.sxHeight = ClearResource(stream, ref result.isValid);
                result.sCapHeight = ClearResource(stream, ref result.isValid);
            }
            else
            {
                // Fallback cap height of 70% of the em, truncated toward zero. unitsPerEm 2048
                // gives 1433.6, stored as 1433, and 1000 gives 700.
                result.sCapHeight = (short)(0.7 * unitsPerEm);
            }
            return result;
		}
    }
}
