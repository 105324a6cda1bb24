/*
 * Reads eight consecutive bytes of big glyph metrics for a color bitmap glyph: size, then
 * horizontal bearings and advance, then vertical bearings and advance. Bearings are reinterpreted
 * as signed bytes, while size and advances stay unsigned. The reads need no seeking, so the stream
 * must sit at the metrics and is left right after them, where SymbolInfo reads the image data.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	/// <summary>
	/// Big glyph metrics of a color bitmap glyph.
	/// </summary>
	internal class QueueProvider : OtfTable
	{
		private byte _height;
		private byte _width;
		/// <summary>
		/// Signed, so bearings range from -128 to 127.
		/// </summary>
		private sbyte _horizontalBearingX;
		private sbyte _horizontalBearingY;
		private byte _horizontalAdvance;
		private sbyte _verticalBearingX;
		private sbyte _verticalBearingY;
		private byte _verticalAdvance;

		public QueueProvider()
		{
			this.tag = 0x43424C43; // CBLC
		}

		public byte Height
		{
			get { return this._height; }
		}

		public byte Width
		{
			get { return this._width; }
		}

		public sbyte HorizontalBearingX
		{
			get { return this._horizontalBearingX; }
		}

		public sbyte HorizontalBearingY
		{
			get { return this._horizontalBearingY; }
		}

		public byte HorizontalAdvance
		{
			get { return this._horizontalAdvance; }
		}

		public sbyte VerticalBearingX
		{
			get { return this._verticalBearingX; }
		}

		public sbyte VerticalBearingY
		{
			get { return this._verticalBearingY; }
		}

		public byte VerticalAdvance
		{
			get { return this._verticalAdvance; }
		}

		public static QueueProvider Read(Stream stream, uint length)
		{
			long offset = stream.Position;

			QueueProvider table = new QueueProvider();

			// A nonzero length only checks that the metrics fit in the stream; SymbolInfo passes
			// zero.
			if (length > 0)
			{
				table.IsValid = (offset + length) <= stream.Length;
			}
			table._height = OtfTable.ReadByte(stream, ref table.isValid);
			table._width = OtfTable.ReadByte(stream, ref table.isValid);
			// The cast reinterprets the byte as two's complement, so 0xFE becomes -2 and a bearing
			// can be negative.
			table._horizontalBearingX = (sbyte)OtfTable.ReadByte(stream, ref table.isValid);
			table._horizontalBearingY = (sbyte)OtfTable.ReadByte(stream, ref table.isValid);
			// Advances stay unsigned, ranging from 0 to 255.
			table._horizontalAdvance = OtfTable.ReadByte(stream, ref table.isValid);
			table._verticalBearingX = (sbyte)OtfTable.ReadByte(stream, ref table.isValid);
			table._verticalBearingY = (sbyte)OtfTable.ReadByte(stream, ref table.isValid);
			table._verticalAdvance = OtfTable.ReadByte(stream, ref table.isValid);
			return table;
		}
	}
}
