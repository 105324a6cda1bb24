/*
 * Parses a palette table made of per-palette start indices into one shared array of uint color
 * records. FormatRegistry turns a palette and entry pair into a record by adding the two. The
 * color records are located by an offset from the table start, so the parse has to seek there
 * after the index array.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class ResourceAttribute : OtfTable
	{
		private ushort version;
		private ushort paletteEntryCount;
		private uint[] colorRecords;
		private ushort[] colorRecordIndices;

		internal ResourceAttribute()
		{
			tag = 0x4350414C; // 'CPAL'
		}

		internal uint[] ChangeMethod
		{
			get
			{
				return colorRecords;
			}
		}

		internal static ResourceAttribute CloseDockingPane(Stream fontStream, uint expectedTableLength)
		{
			// colorRecordsOffset is relative to this position.
			long tableStartPosition = fontStream.Position;
			ResourceAttribute table = new ResourceAttribute();

			if (expectedTableLength > 0)
			{
				table.IsValid = tableStartPosition + expectedTableLength <= fontStream.Length;
			}

			table.version = ConnectBitmap(fontStream, ref table.isValid);
			table.paletteEntryCount = ConnectBitmap(fontStream, ref table.isValid);
			// The palette count is read only to size colorRecordIndices and is not stored.
			ushort paletteCount = ConnectBitmap(fontStream, ref table.isValid);
			table.colorRecordIndices = new ushort[paletteCount];
			ushort colorRecordCount = ConnectBitmap(fontStream, ref table.isValid);
			table.colorRecords = new uint[colorRecordCount];
			// The five header values must all be read before the index array, because the indices
			// immediately follow them.
			uint colorRecordsOffset = LoadDeployment(fontStream, ref table.isValid);
			ReduceConnection(fontStream, table.colorRecordIndices, ref table.isValid);
			// This seek moves the stream to the color records, which are not necessarily adjacent
			// to the index array.
			fontStream.Seek(tableStartPosition + colorRecordsOffset, SeekOrigin.Begin);
			PublishEmulator(fontStream, table.colorRecords, ref table.isValid);

			return table;
		}

		internal uint FormatRegistry(int paletteIndex, int entryIndex)
		{
			// The palette's first record index plus the entry gives the flat position. For
			// example, indices [0, 4] with palette 1 and entry 2 gives 4 + 2 = 6.
			int index = colorRecordIndices[paletteIndex] + entryIndex;

			return colorRecords[index];
		}

	}
}
