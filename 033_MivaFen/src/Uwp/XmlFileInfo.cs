/*
 * Reads a font table holding a start-index array and a value array. Values are looked up by a
 * start index plus an offset.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
	internal class XmlFileInfo : OtfTable
	{
		private ushort version;
		private ushort subVersion;
		private uint[] values;
		private ushort[] startIndices;

		internal XmlFileInfo()
		{
			tag = 1129333068;
		}

		internal uint[] ConnectVector
		{
			get { return values; }
		}

		internal static XmlFileInfo NavigateEditor(Stream fontStream, uint length)
		{
			long tableStart = fontStream.Position;
			XmlFileInfo table = new XmlFileInfo();
			if (length > 0)
			{
				table.IsValid = tableStart + length <= fontStream.Length;
			}

			table.version = OtfTable.DetachTextFile(fontStream, ref table.isValid);
			table.subVersion = OtfTable.DetachTextFile(fontStream, ref table.isValid);
			ushort indexCount = OtfTable.DetachTextFile(fontStream, ref table.isValid);
			table.startIndices = new ushort[indexCount];
			ushort valueCount = OtfTable.DetachTextFile(fontStream, ref table.isValid);
			table.values = new uint[valueCount];
			uint valuesOffset = OtfTable.EnableGroup(fontStream, ref table.isValid);
			// The start indices follow the values offset in the header, so they are read before
			// seeking to the values.
			OtfTable.ViewPage(fontStream, table.startIndices, ref table.isValid);

			// The values offset counts from the table start.
			fontStream.Seek(tableStart + valuesOffset, SeekOrigin.Begin);
			OtfTable.DisposeStream(fontStream, table.values, ref table.isValid);

			return table;
		}

		/// <summary>
		/// Example: startIndices[2] = 6 and offset 1 read values[7]. An out-of-range position
		/// throws IndexOutOfRangeException.
		/// </summary>
		internal uint ExtractAssembly(int index, int offset)
		{
			int position = startIndices[index] + offset;
			return values[position];
		}
	}
}
