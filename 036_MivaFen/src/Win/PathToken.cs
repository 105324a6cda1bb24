/*
 * Parses a color bitmap location table into its bitmap size records, then finds where a glyph's
 * image lies. The lookup takes the first size record whose range holds the glyph, then that
 * record's first subtable range holding it. The answer is that subtable's image data offset plus
 * the glyph's own offset.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	/// <summary>
	/// Color bitmap location table (CBLC).
	/// </summary>
	internal class PathToken : OtfTable
	{
		private ushort majorVersion;
		private ushort minorVersion;
		private PackageAttribute[] bitmapSizes;

		public PathToken()
		{
			this.tag = 0x43424C43; // CBLC
		}

		public static PathToken Read(Stream stream, uint length)
		{
			// The table start is kept because every size record's subtable offsets are relative to
			// it.
			long offset = stream.Position;

			PathToken table = new PathToken();

			if (length > 0)
			{
				table.IsValid = (offset + length) <= stream.Length;
			}

			table.majorVersion = OtfTable.ReadUInt16(stream, ref table.isValid);
			table.minorVersion = OtfTable.ReadUInt16(stream, ref table.isValid);
			uint sizeCount = ReadUInt32(stream, ref table.isValid);
			table.bitmapSizes = new PackageAttribute[sizeCount];
			// Comparing as long keeps the int counter and the uint count from mixing signs.
			for (int i = 0; i < (long)sizeCount; i++)
			{
				table.bitmapSizes[i] = PackageAttribute.Read(stream, 0, (uint)offset);
			}
			return table;
		}

		public void FindGlyphImage(ushort glyphId, out uint imageOffset, out ushort imageFormat)
		{
			// Callers get zero offset and zero format when no size or subtable covers the glyph.
			imageOffset = 0;
			imageFormat = 0;

			for (int sizeIndex = 0; sizeIndex < bitmapSizes.Length; sizeIndex++)
			{
				PackageAttribute size = bitmapSizes[sizeIndex];
				if (size.StartGlyphIndex <= glyphId && glyphId <= size.EndGlyphIndex)
				{
					AspectSite[] arrays = size.SubTableArrays;
					for (int i = 0; i < arrays.Length; i++)
					{
						if (arrays[i].StartGlyphId <= glyphId && glyphId <= arrays[i].EndGlyphId)
						{
							// For example, an image data offset of 1000 and a glyph offset of 24
							// give 1024; the range test above ensures glyphId is not below
							// StartGlyphId.
							imageOffset = arrays[i].SubTable.Header.ImageDataOffset + arrays[i].SubTable.GetGlyphOffset(glyphId, arrays[i].StartGlyphId);
							imageFormat = arrays[i].SubTable.Header.ImageFormat;
							return;
						}
					}
				}
			}
		}
	}
}
