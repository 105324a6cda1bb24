/*
 * Reads one four-byte layer record, a glyph id followed by a palette index, from the current
 * stream position.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	/// <summary>
	/// Layer record of the color table.
	/// </summary>
	internal class SelectionStack : OtfTable
	{
		private ushort _glyphId;
		private ushort _paletteIndex;

		public SelectionStack()
		{
		}

		public ushort GlyphId
		{
			get { return this._glyphId; }
		}

		public ushort PaletteIndex
		{
			get { return this._paletteIndex; }
		}

		public static SelectionStack Read(Stream stream, uint length)
		{
			SelectionStack table = new SelectionStack();

			if (length > 0)
			{
				table.IsValid = stream.Position + length <= stream.Length;
			}

			// There is no seek, so the caller reads consecutive records back to back, and each
			// read leaves the stream at the next one.
			table._glyphId = OtfTable.ReadUInt16(stream, ref table.isValid);
			table._paletteIndex = OtfTable.ReadUInt16(stream, ref table.isValid);
			return table;
		}
	}
}
