/*
 * Parses a header of a uint and two ushorts, then an array of SelectionLoader entries. The array
 * size comes from the first ushort. Each entry is given the table's start position so it can be
 * parsed against that base.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Xamarin.Mac
{
	internal class MethodTable : OtfTable
	{
		private uint offset;
		private ushort nRanges;
		private ushort rangeShift;
		private SelectionLoader[] entrySelectors;

		internal MethodTable()
		{
			tag = 0x44534947; // 'DSIG'
		}

		internal uint UnregisterCommand
		{
			get
			{
				return offset;
			}
			set
			{
				offset = value;
			}
		}

		internal ushort UncheckMenu
		{
			get
			{
				return nRanges;
			}
			set
			{
				nRanges = value;
			}
		}

		internal ushort SplitPartition
		{
			get
			{
				return rangeShift;
			}
			set
			{
				rangeShift = value;
			}
		}

		internal SelectionLoader[] DisconnectMenu
		{
			get
			{
				return entrySelectors;
			}
			set
			{
				entrySelectors = value;
			}
		}

		internal static MethodTable CloseDockingPane(Stream fontStream, uint expectedTableLength)
		{
			MethodTable neu = new MethodTable();

			if (expectedTableLength > 0)
			{
				neu.IsValid = fontStream.Position + expectedTableLength <= fontStream.Length;
			}

			// The start is recorded before any header field is read. This is the same position the
			// length check used.
			long tableStart = fontStream.Position;

			neu.offset = LoadDeployment(fontStream, ref neu.isValid);
			neu.nRanges = ConnectBitmap(fontStream, ref neu.isValid);
			neu.rangeShift = ConnectBitmap(fontStream, ref neu.isValid);

			// nRanges both sizes the array and bounds the loop. A value of zero leaves an empty
			// array.
			neu.entrySelectors = new SelectionLoader[neu.nRanges];
			for (int i = 0 ; i < neu.nRanges;i++)
			{
				// Entries are read one after another from the stream, each receiving tableStart.
				neu.entrySelectors[i] = SelectionLoader.CloseDockingPane(fontStream, 0, tableStart);
			}
			return neu;
		}
	}
}
