/*
 * Loads a color bitmap data table fully into memory. Given an image offset and format found
 * through the location table, it reads that glyph's optional metrics and its PNG bytes from the
 * in-memory copy. Within each image, any metrics come first and a 32-bit data length and the bytes
 * follow.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	/// <summary>
	/// Color bitmap data table (CBDT).
	/// </summary>
	internal class SymbolInfo : OtfTable
	{
		private const int HeaderSize = 4;

		private MemoryStream dataStream;

		public SymbolInfo()
		{
			this.tag = 0x43424454; // CBDT
		}

		public static SymbolInfo Read(Stream stream, uint length)
		{
			long offset = stream.Position;

			SymbolInfo table = new SymbolInfo();

			if (length > 0)
			{
				table.IsValid = (offset + length) <= stream.Length;
			}
			// The whole declared length is copied, so later lookups seek in this private copy and
			// not in the source stream.
			table.tableData = new byte[length];
			stream.Read(table.tableData, 0, (int)length);
			table.dataStream = new MemoryStream(table.tableData);
			return table;
		}

		public byte[] ReadGlyphImage(uint imageOffset, ushort imageFormat, out DockingPaneLayout smallMetrics, out QueueProvider bigMetrics)
		{
			smallMetrics = null;
			bigMetrics = null;
			byte[] array = null;
			bool isValid = true;

			// Offset points to actual content.
			this.dataStream.Seek(imageOffset, SeekOrigin.Begin);
			// Only formats 0x11 to 0x13 read anything; any other format leaves the metrics and the
			// result null.
			switch (imageFormat)
			{
				case 0x00000011: // Small metrics and PNG data
					smallMetrics = DockingPaneLayout.Read(this.dataStream,
						0);
					array = ReadImageData(ref isValid);
					break;
				case 0x00000012: // Big metrics and PNG data
					bigMetrics = QueueProvider.Read(this.dataStream,
						0);
					array = ReadImageData(ref isValid);
					break;
				case 0x00000013: // PNG data only
					array = ReadImageData(ref isValid);
					break;
			}

			return array;
		}

		private byte[] ReadImageData(ref bool isValid)
		{
			uint dataLength = ReadUInt32(this.dataStream, ref isValid);
			// A declared length beyond what remains gives null instead of an allocation; for
			// example, length 500 with 200 bytes left returns null.
			if (dataLength > this.dataStream.Length - this.dataStream.Position)
			{
				return null;
			}
			byte[] data = new byte[dataLength];
			this.dataStream.Read(data, 0, data.Length);
			return data;
		}
	}
}
