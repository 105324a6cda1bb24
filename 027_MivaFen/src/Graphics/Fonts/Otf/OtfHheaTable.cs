/*
 * Holds a horizontal header table's fields as read by AllocateMenu. Beside the raw values, it
 * offers integer versions scaled to 1000 units per em. The unitsPerEm used for scaling is not read
 * from this table but passed to the constructor by the caller, and every scaled getter divides by
 * it at call time. Fields are read in a fixed order with the shared OtfTable readers, each of
 * which can clear isValid through its ref argument.
 */
using System.ComponentModel;
using System.IO;

namespace MivaFen.Graphics.Fonts.Otf
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class OtfHheaTable : OtfTable
	{
		/// <summary>
		/// Divisor for every scaled getter; because the division is integer, zero makes those
		/// getters throw DivideByZeroException.
		/// </summary>
		private int unitsPerEm;

		private ushort majorVersion;

		private ushort minorVersion;

		private short ascender;

		private short descender;

		private short lineGap;

		private ushort advanceWidthMax;

		private short minLeftSideBearing;

		private short minRightSideBearing;

		private short xMaxExtent;

		private short caretSlopeRise;

		private short caretSlopeRun;

		private short caretOffset;

		private short reserved1;

		private short reserved2;

		private short reserved3;

		private short reserved4;

		private short metricDataFormat;

		private ushort numberOfHMetrics;

		internal ushort ClearFile
		{
			get
			{
				return majorVersion;
			}
			set
			{
				majorVersion = value;
			}
		}

		internal ushort ClearQueue
		{
			get
			{
				return minorVersion;
			}
			set
			{
				minorVersion = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public short Ascender
		{
			get
			{
				return ascender;
			}
			set
			{
				ascender = value;
			}
		}

		internal int SplitTemplate
		{
			get
			{
				// Multiplies before dividing and truncates toward zero: ascender 1854 at 2048
				// units per em gives 1854000 / 2048 = 905.
				return (int)ascender * 1000 / unitsPerEm;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public short Descender
		{
			get
			{
				return descender;
			}
			set
			{
				descender = value;
			}
		}

		internal int RemoveConfig
		{
			get
			{
				// Negative values also truncate toward zero: a descender of -434 at 2048 gives
				// -211, not -212.
				return (int)descender * 1000 / unitsPerEm;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public short LineGap
		{
			get
			{
				return lineGap;
			}
			set
			{
				lineGap = value;
			}
		}

		internal int AllocateDatabase
		{
			get
			{
				return (int)lineGap * 1000 / unitsPerEm;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ushort AdvanceWidthMax
		{
			get
			{
				return advanceWidthMax;
			}
			set
			{
				advanceWidthMax = value;
			}
		}

		internal int DeleteDockingPane
		{
			get
			{
				// advanceWidthMax is at most 65535, so the product 65535000 still fits in an int.
				return (int)advanceWidthMax * 1000 / unitsPerEm;
			}
		}

		internal short UnregisterWindow
		{
			get
			{
				return minLeftSideBearing;
			}
			set
			{
				minLeftSideBearing = value;
			}
		}

		internal int FindReference
		{
			get
			{
				return (int)minLeftSideBearing * 1000 / unitsPerEm;
			}
		}

		internal short ToggleLine
		{
			get
			{
				return minRightSideBearing;
			}
			set
			{
				minRightSideBearing = value;
			}
		}

		internal int QuoteServer
		{
			get
			{
				return (int)minRightSideBearing * 1000 / unitsPerEm;
			}
		}

		internal short InsertCondition
		{
			get
			{
				return xMaxExtent;
			}
			set
			{
				xMaxExtent = value;
			}
		}

		internal int AddComponent
		{
			get
			{
				return (int)xMaxExtent * 1000 / unitsPerEm;
			}
		}

		/// <summary>
		/// The caret slope and offset getters, like the reserved ones, return raw values with no
		/// scaled counterpart.
		/// </summary>
		internal short OpenReference
		{
			get
			{
				return caretSlopeRise;
			}
			set
			{
				caretSlopeRise = value;
			}
		}

		internal short EditNetwork
		{
			get
			{
				return caretSlopeRun;
			}
			set
			{
				caretSlopeRun = value;
			}
		}

		internal short ViewProject
		{
			get
			{
				return caretOffset;
			}
			set
			{
				caretOffset = value;
			}
		}

		internal short DisablePartition
		{
			get
			{
				return reserved1;
			}
			set
			{
				reserved1 = value;
			}
		}

		internal short CloneControl
		{
			get
			{
				return reserved2;
			}
			set
			{
				reserved2 = value;
			}
		}

		internal short ProcessConfig
		{
			get
			{
				return reserved3;
			}
			set
			{
				reserved3 = value;
			}
		}

		internal short ShowFile
		{
			get
			{
				return reserved4;
			}
			set
			{
				reserved4 = value;
			}
		}

		internal short ToggleRegistry
		{
			get
			{
				return metricDataFormat;
			}
			set
			{
				metricDataFormat = value;
			}
		}

		internal ushort CopyNode
		{
			get
			{
				return numberOfHMetrics;
			}
			set
			{
				numberOfHMetrics = value;
			}
		}

		internal OtfHheaTable(int unitsPerEm)
		{
			// Sets the inherited tag to the fixed value for this table type and keeps unitsPerEm
			// for the scaled getters.
			tag = 1751672161u;
			this.unitsPerEm = unitsPerEm;
		}

		internal static OtfHheaTable AllocateMenu(Stream stream, uint length, int unitsPerEm)
		{
			long startPosition = stream.Position;
			OtfHheaTable table = new OtfHheaTable(unitsPerEm);
			// IsValid is set only for a nonzero length, by checking the table's end against the
			// stream length; with length 0 it stays at the OtfTable default.
			if (length > 0)
			{
				table.IsValid = (startPosition + (long)length <= stream.Length);
			}

			table.majorVersion = OtfTable.JoinImage(stream, ref table.isValid);
			table.minorVersion = OtfTable.JoinImage(stream, ref table.isValid);
			table.ascender = OtfTable.ListFile(stream, ref table.isValid);
			table.descender = OtfTable.ListFile(stream, ref table.isValid);
			table.lineGap = OtfTable.ListFile(stream, ref table.isValid);
			table.advanceWidthMax = OtfTable.JoinImage(stream, ref table.isValid);
			table.minLeftSideBearing = OtfTable.ListFile(stream, ref table.isValid);
			table.minRightSideBearing = OtfTable.ListFile(stream, ref table.isValid);
			table.xMaxExtent = OtfTable.ListFile(stream, ref table.isValid);
			table.caretSlopeRise = OtfTable.ListFile(stream, ref table.isValid);
			table.caretSlopeRun = OtfTable.ListFile(stream, ref table.isValid);
			table.caretOffset = OtfTable.ListFile(stream, ref table.isValid);
			// The four reserved values are read rather than skipped, so metricDataFormat and
			// numberOfHMetrics land at their correct offsets.
			table.reserved1 = OtfTable.ListFile(stream, ref table.isValid);
			table.reserved2 = OtfTable.ListFile(stream, ref table.isValid);
			table.reserved3 = OtfTable.ListFile(stream, ref table.isValid);
			table.reserved4 = OtfTable.ListFile(stream, ref table.isValid);
			table.metricDataFormat = OtfTable.ListFile(stream, ref table.isValid);
			table.numberOfHMetrics = OtfTable.JoinImage(stream, ref table.isValid);
			return table;
		}
	}
}
