/*
 * Parses a color palette table into a flat array of packed 32-bit color records plus one starting
 * index per palette into that array. A palette and entry then resolve to a color by adding the
 * entry to the palette's start.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	/// <summary>
	/// Color palette table (CPAL).
	/// </summary>
	internal class AspectFactory : OtfTable
	{
		private ushort _version;
		private ushort _paletteEntryCount;
		private uint[] _colorRecords;
		private ushort[] _colorRecordIndices;

		public AspectFactory()
		{
			this.tag = 0x4350414C; // CPAL
		}

		public uint[] ColorRecords
		{
			get { return this._colorRecords; }
		}

		public static AspectFactory Read(Stream stream, uint length)
		{
			long offset = stream.Position;

			AspectFactory table = new AspectFactory();
			if (length > 0)
			{
				// A nonzero length only checks that the declared table fits in the stream; reading
				// goes on either way, with the same flag passed by reference to every later read.
				table.IsValid = (offset + length) <= stream.Length;
			}
			table._version = OtfTable.ReadUInt16(stream, ref table.isValid);
			table._paletteEntryCount = OtfTable.ReadUInt16(stream, ref table.isValid);
			ushort paletteCount = OtfTable.ReadUInt16(stream, ref table.isValid);
			table._colorRecordIndices = new ushort[paletteCount];
			ushort colorRecordCount = OtfTable.ReadUInt16(stream, ref table.isValid);
			table._colorRecords = new uint[colorRecordCount];
			uint colorRecordsOffset = ReadUInt32(stream, ref table.isValid);
			// The per-palette start indices follow the header directly, so they are read before
			// seeking away to the color records.
			OtfTable.ReadUInt16Array(stream, table._colorRecordIndices, ref table.isValid);

			// Color records follow at their own offset.
			stream.Seek(offset + colorRecordsOffset, SeekOrigin.Begin);
			OtfTable.ReadUInt32Array(stream, table._colorRecords, ref table.isValid);
			return table;
		}

		public uint GetColor(int paletteIndex, int entryIndex)
		{
			// For example, palette start 8 with entry 3 reads record 11; callers must keep both
			// indices in range or an IndexOutOfRangeException follows.
			int offset = this._colorRecordIndices[paletteIndex] + entryIndex;
			return this._colorRecords[offset];
		}
	}
}
