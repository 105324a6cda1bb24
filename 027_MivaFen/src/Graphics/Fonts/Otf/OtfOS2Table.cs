/*
 * Parses a fixed sequence of font metrics from the stream's current position, reading each field
 * straight after the previous one with no seeking, so the order of the reads in AllocateMenu must
 * match the layout in the stream. Later blocks depend on the version read first: code page ranges
 * are read only when it is above 0, and x-height and cap height only when it is above 1, with cap
 * height otherwise estimated from the em size. The typographic leading is not read but derived
 * from three other values. Every read shares the inherited validity flag, which the length check
 * may clear up front.
 */
using System.ComponentModel;
using System.IO;

namespace MivaFen.Graphics.Fonts.Otf
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class OtfOS2Table : OtfTable
	{
		private ushort version;

		private short avgCharWidth;

		private ushort weightClass;

		private ushort widthClass;

		private ushort fsType;

		private short subscriptXSize;

		private short subscriptYSize;

		private short subscriptXOffset;

		private short subscriptYOffset;

		private short superscriptXSize;

		private short superscriptYSize;

		private short superscriptXOffset;

		private short superscriptYOffset;

		private short strikeoutSize;

		private short strikeoutPosition;

		private short familyClass;

		/// <summary>
		/// Always ten bytes once AllocateMenu has run, filled from the stream in one read.
		/// </summary>
		private byte[] panose;

		private uint unicodeRange1;

		private uint unicodeRange2;

		private uint unicodeRange3;

		private uint unicodeRange4;

		private uint vendorId;

		private ushort fsSelection;

		private ushort firstCharIndex;

		private ushort lastCharIndex;

		private short typoAscender;

		private short typoDescender;

		private short typoLineGap;

		/// <summary>
		/// Not stored in the stream; AllocateMenu computes it from the ascender, descender and line
		/// gap.
		/// </summary>
		private short typoLeading;

		private ushort winAscent;

		private ushort winDescent;

		/// <summary>
		/// Read as unsigned 32-bit values and cast, so a set top bit yields a negative number; both
		/// stay 0 when version is 0.
		/// </summary>
		private int codePageRange1;

		private int codePageRange2;

		/// <summary>
		/// Left at 0 unless version is above 1.
		/// </summary>
		private short xHeight;

		/// <summary>
		/// Either read from the stream or, for version 0 or 1, estimated as 70% of the em size.
		/// </summary>
		private short capHeight;

		/// <summary>
		/// The internal accessors each get and set one field directly with no checks; for example
		/// DisconnectResource maps to version and IncreaseTemplate to avgCharWidth.
		/// </summary>
		internal ushort DisconnectResource
		{
			get
			{
				return version;
			}
			set
			{
				version = value;
			}
		}

		internal short IncreaseTemplate
		{
			get
			{
				return avgCharWidth;
			}
			set
			{
				avgCharWidth = value;
			}
		}

		internal ushort EditAction
		{
			get
			{
				return weightClass;
			}
			set
			{
				weightClass = value;
			}
		}

		internal ushort GenerateActivity
		{
			get
			{
				return widthClass;
			}
			set
			{
				widthClass = value;
			}
		}

		internal ushort OrderPath
		{
			get
			{
				return fsType;
			}
			set
			{
				fsType = value;
			}
		}

		internal short NavigateTextFile
		{
			get
			{
				return subscriptXSize;
			}
			set
			{
				subscriptXSize = value;
			}
		}

		internal short OpenTreeNode
		{
			get
			{
				return subscriptYSize;
			}
			set
			{
				subscriptYSize = value;
			}
		}

		internal short UnregisterNetwork
		{
			get
			{
				return subscriptXOffset;
			}
			set
			{
				subscriptXOffset = value;
			}
		}

		internal short NavigateSymbol
		{
			get
			{
				return subscriptYOffset;
			}
			set
			{
				subscriptYOffset = value;
			}
		}

		internal short UnregisterAction
		{
			get
			{
				return superscriptXSize;
			}
			set
			{
				superscriptXSize = value;
			}
		}

		internal short LoadActivity
		{
			get
			{
				return superscriptYSize;
			}
			set
			{
				superscriptYSize = value;
			}
		}

		internal short ReplaceControl
		{
			get
			{
				return superscriptXOffset;
			}
			set
			{
				superscriptXOffset = value;
			}
		}

		internal short ToggleFile
		{
			get
			{
				return superscriptYOffset;
			}
			set
			{
				superscriptYOffset = value;
			}
		}

		internal short SearchPath
		{
			get
			{
				return strikeoutSize;
			}
			set
			{
				strikeoutSize = value;
			}
		}

		internal short HidePath
		{
			get
			{
				return strikeoutPosition;
			}
			set
			{
				strikeoutPosition = value;
			}
		}

		internal short RegisterCommand
		{
			get
			{
				return familyClass;
			}
			set
			{
				familyClass = value;
			}
		}

		internal byte[] DetachDomain
		{
			get
			{
				return panose;
			}
			set
			{
				panose = value;
			}
		}

		internal uint ExtractDrive
		{
			get
			{
				return unicodeRange1;
			}
			set
			{
				unicodeRange1 = value;
			}
		}

		internal uint RebuildPage
		{
			get
			{
				return unicodeRange2;
			}
			set
			{
				unicodeRange2 = value;
			}
		}

		internal uint ClearMemory
		{
			get
			{
				return unicodeRange3;
			}
			set
			{
				unicodeRange3 = value;
			}
		}

		internal uint ReplaceDrive
		{
			get
			{
				return unicodeRange4;
			}
			set
			{
				unicodeRange4 = value;
			}
		}

		internal uint BuildTeltanex
		{
			get
			{
				return vendorId;
			}
			set
			{
				vendorId = value;
			}
		}

		internal ushort CloneMemory
		{
			get
			{
				return fsSelection;
			}
			set
			{
				fsSelection = value;
			}
		}

		internal ushort ExitCondition
		{
			get
			{
				return firstCharIndex;
			}
			set
			{
				firstCharIndex = value;
			}
		}

		internal ushort DisableLine
		{
			get
			{
				return lastCharIndex;
			}
			set
			{
				lastCharIndex = value;
			}
		}

		/// <summary>
		/// The public accessors cover only the typographic ascender, descender, line gap, the
		/// derived leading, and winAscent and winDescent.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public short STypoAscender
		{
			get
			{
				return typoAscender;
			}
			set
			{
				typoAscender = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public short STypoDescender
		{
			get
			{
				return typoDescender;
			}
			set
			{
				typoDescender = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public short STypoLineGap
		{
			get
			{
				return typoLineGap;
			}
			set
			{
				typoLineGap = value;
			}
		}

		/// <summary>
		/// Setting this does not change the three values it was derived from, and changing them
		/// later does not update it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public short TypoLeading
		{
			get
			{
				return typoLeading;
			}
			set
			{
				typoLeading = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ushort UsWinAscent
		{
			get
			{
				return winAscent;
			}
			set
			{
				winAscent = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ushort UsWinDescent
		{
			get
			{
				return winDescent;
			}
			set
			{
				winDescent = value;
			}
		}

		internal int DisconnectNode
		{
			get
			{
				return codePageRange1;
			}
			set
			{
				codePageRange1 = value;
			}
		}

		internal int SelectSelection
		{
			get
			{
				return codePageRange2;
			}
			set
			{
				codePageRange2 = value;
			}
		}

		internal short CheckPackage
		{
			get
			{
				return xHeight;
			}
			set
			{
				xHeight = value;
			}
		}

		internal short ExtractResource
		{
			get
			{
				return capHeight;
			}
			set
			{
				capHeight = value;
			}
		}

		/// <summary>
		/// Sets the inherited tag to this type's fixed value.
		/// </summary>
		internal OtfOS2Table()
		{
			tag = 1330851634u;
		}

		/// <summary>
		/// emSize is used only to estimate cap height when the table version is below 2.
		/// </summary>
		internal static OtfOS2Table AllocateMenu(Stream stream, uint length, int emSize)
		{
			long position = stream.Position;
			OtfOS2Table otfOS2Table = new OtfOS2Table();
			// A zero length skips the bounds check; otherwise position 200 with length 96 on a
			// 250-byte stream marks the table invalid, since 296 exceeds 250.
			if (length > 0)
			{
				otfOS2Table.IsValid = position + length <= stream.Length;
			}
			otfOS2Table.version = OtfTable.JoinImage(stream, ref otfOS2Table.isValid);
			otfOS2Table.avgCharWidth = OtfTable.ListFile(stream, ref otfOS2Table.isValid);
			otfOS2Table.weightClass = OtfTable.JoinImage(stream, ref otfOS2Table.isValid);
			otfOS2Table.widthClass = OtfTable.JoinImage(stream, ref otfOS2Table.isValid);
			otfOS2Table.fsType = OtfTable.JoinImage(stream, ref otfOS2Table.isValid);
			otfOS2Table.subscriptXSize = OtfTable.ListFile(stream, ref otfOS2Table.isValid);
			otfOS2Table.subscriptYSize = OtfTable.ListFile(stream, ref otfOS2Table.isValid);
			otfOS2Table.subscriptXOffset = OtfTable.ListFile(stream, ref otfOS2Table.isValid);
			otfOS2Table.subscriptYOffset = OtfTable.ListFile(stream, ref otfOS2Table.isValid);
			otfOS2Table.superscriptXSize = OtfTable.ListFile(stream, ref otfOS2Table.isValid);
			otfOS2Table.superscriptYSize = OtfTable.ListFile(stream, ref otfOS2Table.isValid);
			otfOS2Table.superscriptXOffset = OtfTable.ListFile(stream, ref otfOS2Table.isValid);
			otfOS2Table.superscriptYOffset = OtfTable.ListFile(stream, ref otfOS2Table.isValid);
			otfOS2Table.strikeoutSize = OtfTable.ListFile(stream, ref otfOS2Table.isValid);
			otfOS2Table.strikeoutPosition = OtfTable.ListFile(stream, ref otfOS2Table.isValid);
			otfOS2Table.familyClass = OtfTable.ListFile(stream, ref otfOS2Table.isValid);
			// Allocated before the read so the helper fills exactly ten bytes.
			otfOS2Table.panose = new byte[10];
			OtfTable.SplitReference(stream, otfOS2Table.panose, ref otfOS2Table.isValid);
			otfOS2Table.unicodeRange1 = OtfTable.DisableControl(stream, ref otfOS2Table.isValid);
			otfOS2Table.unicodeRange2 = OtfTable.DisableControl(stream, ref otfOS2Table.isValid);
			otfOS2Table.unicodeRange3 = OtfTable.DisableControl(stream, ref otfOS2Table.isValid);
			otfOS2Table.unicodeRange4 = OtfTable.DisableControl(stream, ref otfOS2Table.isValid);
			otfOS2Table.vendorId = OtfTable.DisableControl(stream, ref otfOS2Table.isValid);
			otfOS2Table.fsSelection = OtfTable.JoinImage(stream, ref otfOS2Table.isValid);
			otfOS2Table.firstCharIndex = OtfTable.JoinImage(stream, ref otfOS2Table.isValid);
			otfOS2Table.lastCharIndex = OtfTable.JoinImage(stream, ref otfOS2Table.isValid);
			otfOS2Table.typoAscender = OtfTable.ListFile(stream, ref otfOS2Table.isValid);
			otfOS2Table.typoDescender = OtfTable.ListFile(stream, ref otfOS2Table.isValid);
			otfOS2Table.typoLineGap = OtfTable.ListFile(stream, ref otfOS2Table.isValid);
			// Must follow the three reads above because it goes through the properties backed by
			// those fields; for ascender 800, descender -200 and gap 90 it gives 800 + 200 + 90 =
			// 1090. The sum is computed as int and truncated to short, so 30000 - (-10000) + 0 =
			// 40000 wraps to -25536.
			otfOS2Table.typoLeading = (short)(otfOS2Table.STypoAscender - otfOS2Table.STypoDescender + otfOS2Table.STypoLineGap);
			otfOS2Table.winAscent = OtfTable.JoinImage(stream, ref otfOS2Table.isValid);
			otfOS2Table.winDescent = OtfTable.JoinImage(stream, ref otfOS2Table.isValid);
			// Reset explicitly so version 0 tables report zero code page ranges.
			otfOS2Table.codePageRange1 = 0;
			otfOS2Table.codePageRange2 = 0;
			// Version 0 stops reading after winDescent, so the stream is left at that point.
			if (otfOS2Table.version > 0)
			{
				otfOS2Table.codePageRange1 = (int)OtfTable.DisableControl(stream, ref otfOS2Table.isValid);
				otfOS2Table.codePageRange2 = (int)OtfTable.DisableControl(stream, ref otfOS2Table.isValid);
			}
			if (otfOS2Table.version > 1)
			{
				otfOS2Table.xHeight = OtfTable.ListFile(stream, ref otfOS2Table.isValid);
				otfOS2Table.capHeight = OtfTable.ListFile(stream, ref otfOS2Table.isValid);
			}
			else
			{
				// The product is truncated toward zero: emSize 2048 gives 1433.6, stored as 1433;
				// xHeight keeps its default 0.
				otfOS2Table.capHeight = (short)((double)emSize * 0.7);
			}
			return otfOS2Table;
		}
	}
}
