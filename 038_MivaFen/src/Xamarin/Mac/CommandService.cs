/*
 * Copies a whole table into memory once, then pulls glyph records out of that copy by offset and
 * format. CloseDockingPane fills tableData and wraps it in the glyphs stream. CloneStub must be
 * called only after that, because it seeks within the copy rather than the original font stream.
 * Each record ends with a length-prefixed byte block that ReadGlyphData extracts.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class CommandService : OtfTable
	{
		private const int HeaderSize = 4;
		
		private MemoryStream glyphs;

		internal CommandService()
		{
			tag = 0x43424454; // 'CBDT'
		}

		internal static CommandService CloseDockingPane(Stream fontStream, uint expectedTableLength)
		{
			var tableStartPosition = fontStream.Position;

			CommandService table = new CommandService();
			
			if (expectedTableLength > 0)
			{
				// The validity check does not stop the read. The copy below still takes whatever
				// bytes exist.
				table.IsValid = tableStartPosition + expectedTableLength <= fontStream.Length;
			}

			long availableLength = fontStream.Length - tableStartPosition;
			// The read is clamped to the bytes left. For example, with 10 bytes available and 20
			// expected, it copies 10. An expected length of 0 yields an empty copy, and every
			// later lookup then runs against an empty stream.
			uint dataLength = expectedTableLength <= availableLength ? expectedTableLength : (uint)Math.Max(0L, availableLength);
			table.tableData = new byte[dataLength];
			int readCount = fontStream.Read(table.tableData, 0, (int)dataLength);
			// The glyphs stream wraps tableData, so offsets passed to CloneStub are relative to
			// the table start.
			table.glyphs = new MemoryStream(table.tableData);
			return table;
		}

		internal byte[] CloneStub(uint offset, ushort imageFormat, out ActionDesigner glyphTable, out ConfigToken componentGlyphTable)
		{
			glyphTable = null;
			componentGlyphTable = null;
			byte[] glyph = null;
			bool isValid = true;
			glyphs.Seek(offset, SeekOrigin.Begin);

			// Formats 17 and 18 read a metrics record before the data, and format 19 reads the
			// data alone. Any other format returns null with both out values null.
			switch (imageFormat)
			{
				case 17:
					glyphTable = ActionDesigner.CloseDockingPane(glyphs, 0);
					glyph = ReadGlyphData(glyphs, ref isValid);
					break;
					
				case 18:
					componentGlyphTable = ConfigToken.CloseDockingPane(glyphs, 0);
					glyph = ReadGlyphData(glyphs, ref isValid);
					break;

				case 19:
					glyph = ReadGlyphData(glyphs, ref isValid);
					break;
			}

			return glyph;
		}

		private static byte[] ReadGlyphData(Stream stream, ref bool isValid)
		{
			// The data is prefixed by a uint byte count.
			uint dataLength = OtfTable.LoadDeployment(stream, ref isValid);
			long available = stream.Length - stream.Position;
			if (dataLength > available)
			{
				isValid = false;
				// A count larger than what remains is cut down. For example, a declared 12 bytes
				// with 8 left reads 8, and isValid is cleared.
				dataLength = (uint)Math.Max(0L, available);
			}
			byte[] data = new byte[dataLength];
			stream.Read(data, 0, data.Length);
			return data;
		}
	}
}
