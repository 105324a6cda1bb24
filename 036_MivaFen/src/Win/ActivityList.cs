/*
 * Holds one 16-bit image offset per glyph in a contiguous glyph range, and looks a glyph up by how
 * far it lies from the range's first glyph.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class ActivityList : DirectoryToken
	{
		private ushort[] glyphIds;

		/// <summary>
		/// Index subtable with 16-bit image offsets.
		/// </summary>
		public ActivityList()
		{
		}

		public static ActivityList Read(Stream stream, uint count)
		{
			ActivityList table = new ActivityList();

			table.glyphIds = new ushort[count];
			OtfTable.ReadUInt16Array(stream, table.glyphIds, ref table.isValid);
			return table;
		}

		internal override uint GetGlyphOffset(ushort glyphId, ushort firstGlyphId)
		{
			// PathToken only calls this with glyphId at or above firstGlyphId, so the difference
			// is an index; for example, first glyph 10 and glyph 12 read entry 2, and a glyph past
			// the end gives 0.
			if (glyphId - firstGlyphId >= glyphIds.Length)
			{
				return 0;
			}
			return glyphIds[glyphId - firstGlyphId];
		}
	}
}
