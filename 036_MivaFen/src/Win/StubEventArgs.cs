/*
 * Holds one 32-bit image offset per glyph in a contiguous range, and looks a glyph up by its
 * distance from the range's first glyph.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class StubEventArgs : DirectoryToken
	{
		private uint[] glyphIds;

		/// <summary>
		/// Index subtable with 32-bit image offsets.
		/// </summary>
		public StubEventArgs()
		{
		}

		public static StubEventArgs Read(Stream stream, uint count)
		{
			StubEventArgs table = new StubEventArgs();

			table.glyphIds = new uint[count];
			OtfTable.ReadUInt32Array(stream, table.glyphIds, ref table.isValid);
			return table;
		}

		internal override uint GetGlyphOffset(ushort glyphId, ushort firstGlyphId)
		{
			// A glyph past the end of the array gives offset zero; for example, first glyph 5 with
			// 4 entries gives zero for glyph 9.
			if (glyphId - firstGlyphId >= glyphIds.Length)
			{
				return 0;
			}
			return glyphIds[glyphId - firstGlyphId];
		}
	}
}
