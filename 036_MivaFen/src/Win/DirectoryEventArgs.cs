/*
 * Reads a sparse index subtable of glyph id and offset pairs into a dictionary, so lookups go by
 * glyph id rather than by position in a range.
 */
using System.IO;
using System.Collections.Generic;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class DirectoryEventArgs : DirectoryToken
	{
		private Dictionary<ushort, ushort> glyphIds;

		/// <summary>
		/// Index subtable with glyph id and image offset pairs.
		/// </summary>
		public DirectoryEventArgs()
		{
		}

		public static DirectoryEventArgs Read(Stream stream)
		{
			DirectoryEventArgs table = new DirectoryEventArgs();

			uint numGlyphs = OtfTable.ReadUInt32(stream, ref table.isValid);
			ushort[] glyphs;
			// Count plus one pairs of two 16-bit values follow, 4 bytes each; long arithmetic
			// keeps a count near the uint maximum from overflowing, and 3 glyphs need 16 bytes.
			if ((numGlyphs + 1L) * 4 > stream.Length - stream.Position)
			{
				table.IsValid = false;
				glyphs = new ushort[0];
			}
			else
			{
				glyphs = new ushort[(numGlyphs + 1L) * 2];
			}
			OtfTable.ReadUInt16Array(stream, glyphs, ref table.isValid);
			table.glyphIds = new Dictionary<ushort, ushort>();

			for (int i = 0; i < glyphs.Length; i += 2)
			{
				// A later pair with the same glyph id overwrites an earlier one.
				table.glyphIds[glyphs[i]] = glyphs[i + 1];
			}
			return table;
		}

		internal override uint GetGlyphOffset(ushort glyphId, ushort firstGlyphId)
		{
			if (this.glyphIds.ContainsKey(glyphId))
			{
				return glyphIds[glyphId];
			}
			// firstGlyphId is ignored here, and an unlisted glyph gets offset 0.
			return 0;
		}
	}
}
