/*
 * Holds the fields of a font header table, filled by AllocateMenu in one pass over the stream from
 * its current position. The OtfTable readers JoinImage, ListFile, DisableControl and JoinSelection
 * take isValid by reference, so each read can mark the table invalid while the remaining reads
 * still proceed. Most fields are exposed through internal properties, and units per em and the
 * bounding box through public ones.
 */
using System.ComponentModel;
using System.IO;

namespace MivaFen.Graphics.Fonts.Otf
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class OtfHeadTable : OtfTable
	{
		private ushort majorVersion;

		private ushort minorVersion;

		private double fontRevision;

		private uint checkSumAdjustment;

		private uint magicNumber;

		private ushort flags;

		private ushort unitsPerEm;

		private double created;

		private double modified;

		private short xMin;

		private short yMin;

		private short xMax;

		private short yMax;

		private ushort macStyle;

		private ushort lowestRecPpem;

		private short fontDirectionHint;

		private short indexToLocFormat;

		private short glyphDataFormat;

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

		internal double SearchTextFile
		{
			get
			{
				return fontRevision;
			}
			set
			{
				fontRevision = value;
			}
		}

		internal uint FindIcon
		{
			get
			{
				return checkSumAdjustment;
			}
			set
			{
				checkSumAdjustment = value;
			}
		}

		internal uint DeployDirectory
		{
			get
			{
				return magicNumber;
			}
			set
			{
				magicNumber = value;
			}
		}

		internal ushort ListStub
		{
			get
			{
				return flags;
			}
			set
			{
				flags = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ushort UnitsPerEm
		{
			get
			{
				return unitsPerEm;
			}
			set
			{
				unitsPerEm = value;
			}
		}

		internal double SelectMemory
		{
			get
			{
				return created;
			}
			set
			{
				created = value;
			}
		}

		internal double DisposeToolbar
		{
			get
			{
				return modified;
			}
			set
			{
				modified = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public short XMin
		{
			get
			{
				return xMin;
			}
			set
			{
				xMin = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public short YMin
		{
			get
			{
				return yMin;
			}
			set
			{
				yMin = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public short XMax
		{
			get
			{
				return xMax;
			}
			set
			{
				xMax = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public short YMax
		{
			get
			{
				return yMax;
			}
			set
			{
				yMax = value;
			}
		}

		internal ushort Test
		{
			get
			{
				return macStyle;
			}
			set
			{
				macStyle = value;
			}
		}

		internal ushort DeployWindow
		{
			get
			{
				return lowestRecPpem;
			}
			set
			{
				lowestRecPpem = value;
			}
		}

		internal short Change
		{
			get
			{
				return fontDirectionHint;
			}
			set
			{
				fontDirectionHint = value;
			}
		}

		/// <summary>
		/// Exposes indexToLocFormat exactly as read from the stream; no range check is made here.
		/// </summary>
		internal short FormatConfig
		{
			get
			{
				return indexToLocFormat;
			}
			set
			{
				indexToLocFormat = value;
			}
		}

		internal short SelectSolution
		{
			get
			{
				return glyphDataFormat;
			}
			set
			{
				glyphDataFormat = value;
			}
		}

		internal OtfHeadTable()
		{
			// Sets the inherited tag to the fixed value for this table type.
			tag = 1751474532u;
		}

		internal static OtfHeadTable AllocateMenu(Stream stream, uint length)
		{
			long startPosition = stream.Position;

			OtfHeadTable table = new OtfHeadTable();

			// IsValid is set only for a nonzero length: with length 54 at position 10 of a 60-byte
			// stream, 64 > 60 makes it false. For length 0 it keeps whatever OtfTable gives it.
			if (length > 0)
			{
				table.IsValid = (startPosition + (long)length <= stream.Length);
			}

			// Reads follow the stored field order, and each read advances the stream, so
			// reordering or dropping one shifts every later field.
			table.majorVersion = OtfTable.JoinImage(stream, ref table.isValid);
			table.minorVersion = OtfTable.JoinImage(stream, ref table.isValid);
			table.fontRevision = OtfTable.JoinSelection(stream, ref table.isValid);
			table.checkSumAdjustment = OtfTable.DisableControl(stream, ref table.isValid);
			table.magicNumber = OtfTable.DisableControl(stream, ref table.isValid);
			table.flags = OtfTable.JoinImage(stream, ref table.isValid);
			table.unitsPerEm = OtfTable.JoinImage(stream, ref table.isValid);

			// The two timestamps are read as four 32-bit halves into locals, which consumes their
			// sixteen bytes so that xMin starts at the right offset.
			uint createdHigh = OtfTable.DisableControl(stream, ref table.isValid);
			uint createdLow = OtfTable.DisableControl(stream, ref table.isValid);
			uint modifiedHigh = OtfTable.DisableControl(stream, ref table.isValid);
			uint modifiedLow = OtfTable.DisableControl(stream, ref table.isValid);

			// xMin through yMax are signed values giving the bounding box in font units, exposed
			// as the public XMin, YMin, XMax and YMax.
			table.xMin = OtfTable.ListFile(stream, ref table.isValid);
			table.yMin = OtfTable.ListFile(stream, ref table.isValid);
			table.xMax = OtfTable.ListFile(stream, ref table.isValid);
			table.yMax = OtfTable.ListFile(stream, ref table.isValid);
			table.macStyle = OtfTable.JoinImage(stream, ref table.isValid);
			table.lowestRecPpem = OtfTable.JoinImage(stream, ref table.isValid);
			table.fontDirectionHint = OtfTable.ListFile(stream, ref table.isValid);
			table.indexToLocFormat = OtfTable.ListFile(stream, ref table.isValid);
			table.glyphDataFormat = OtfTable.ListFile(stream, ref table.isValid);

			return table;
		}
	}
}
