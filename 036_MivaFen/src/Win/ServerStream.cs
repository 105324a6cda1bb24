/*
 * Parses a color table: a header with counts and two offsets, then base glyph records stored by
 * glyph id in a dictionary, then layer records kept in file order in an array. Both offsets are
 * relative to the table start, so each group is read after its own seek.
 */
using System.IO;
using System.Collections.Generic;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	/// <summary>
	/// Color table (COLR) with base glyph and layer records.
	/// </summary>
	internal class ServerStream : OtfTable
	{
		private ushort _version;
		private Dictionary<ushort, MenuItemAttribute> _baseGlyphs;
		private SelectionStack[] _layers;

		public ServerStream()
		{
			this.tag = 0x434F4C52; // COLR

			// The dictionary is created here, so it exists even when the count is zero and no base
			// glyph record is read.
			this._baseGlyphs = new Dictionary<ushort, MenuItemAttribute>();
		}

		public Dictionary<ushort, MenuItemAttribute> BaseGlyphRecords
		{
			get { return this._baseGlyphs; }
		}

		public SelectionStack[] LayerRecords
		{
			get { return this._layers; }
		}

		public static ServerStream Read(Stream stream, uint length)
		{
			long offset = stream.Position;

			ServerStream table = new ServerStream();
			if (length > 0)
			{
				table.IsValid = (offset + length) <= stream.Length;
			}

			// The header order is version, base glyph count, base glyph offset, layer offset and
			// layer count, and the reads must follow it.
			table._version = OtfTable.ReadUInt16(stream, ref table.isValid);
			ushort baseGlyphCount = OtfTable.ReadUInt16(stream, ref table.isValid);
			uint baseGlyphOffset = ReadUInt32(stream, ref table.isValid);
			uint layerOffset = ReadUInt32(stream, ref table.isValid);
			ushort layerCount = OtfTable.ReadUInt16(stream, ref table.isValid);

			stream.Seek(offset + baseGlyphOffset, SeekOrigin.Begin);
			// Base glyph records
			for (int i = 0; i < baseGlyphCount; i++)
			{
				MenuItemAttribute temp = MenuItemAttribute.Read(
					stream, 0);
				// Records are keyed by their glyph id, so a duplicate id replaces the earlier
				// record.
				table._baseGlyphs[temp.GlyphId] = temp;
			}

			// Layer records
			table._layers = new SelectionStack[layerCount];
			// The seek is needed because the base glyph reads leave the stream at the end of those
			// records, not at the layers.
			stream.Seek(offset + layerOffset, SeekOrigin.Begin);
			for (int i = 0; i < layerCount; i++)
			{
				table._layers[i] =
					SelectionStack.Read(stream, 0);
			}
			return table;
		}
	}
}
