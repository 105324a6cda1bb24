/*
 * Reads one index subtable range record: the first and last glyph ids it covers and, at an offset
 * from a caller-supplied base, the subtable that maps those glyphs to image offsets.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	/// <summary>
	/// Index subtable array record of a bitmap size.
	/// </summary>
	internal class AspectSite : OtfTable
	{
		private ushort _startGlyphId;
		private ushort _endGlyphId;
		private DirectoryToken _glyphsTable;

		public ushort StartGlyphId
		{
			get { return this._startGlyphId; }
		}

		public ushort EndGlyphId
		{
			get { return this._endGlyphId; }
		}

		public DirectoryToken SubTable
		{
			get { return this._glyphsTable; }
		}

		public static AspectSite Read(Stream stream, uint length, uint baseOffset)
		{
			long offset = stream.Position;

			AspectSite table = new AspectSite();

			if (length > 0)
			{
				table.IsValid = offset + length <= stream.Length;
			}

			table._startGlyphId = OtfTable.ReadUInt16(stream, ref table.isValid);
			table._endGlyphId = OtfTable.ReadUInt16(stream, ref table.isValid);

			uint offsetToGlyphMapping = ReadUInt32(stream, ref table.isValid);

			// The mapping offset is relative to baseOffset, not to this record, so the caller must
			// pass the location table's start.
			stream.Seek(baseOffset + offsetToGlyphMapping, SeekOrigin.Begin);
			// The range is inclusive, so ids 10 through 14 give 5 entries.
			table._glyphsTable = DirectoryToken.Read(stream, (uint)(table._endGlyphId - table._startGlyphId) + 1);
			return table;
		}
	}
}
