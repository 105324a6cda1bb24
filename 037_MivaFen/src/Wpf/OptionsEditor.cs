/*
 * Copies a table's bytes from a stream into memory and then reads blocks from that copy by offset
 * and format. ReplaceSymbol and ReadBlock work only on the MemoryStream that ToggleEditor creates,
 * so ToggleEditor must run first.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class OptionsEditor : OtfTable
	{
		private const int syncObjectInstance = 4;
		private MemoryStream lastPropStore;

		internal OptionsEditor()
			: base()
		{
			// 'CBDT'
			this.tag = 0x43424454;
		}

		internal static OptionsEditor ToggleEditor(Stream stream, uint length)
		{
			long startPos = stream.Position;

			OptionsEditor result = new OptionsEditor();

			if (length > 0)
			{
				// IsValid is set only for a nonzero length, and it is false when that length runs
				// past the stream end. The read is clipped to the bytes left, so length 100 with
				// 60 available reads 60.
				result.IsValid = (startPos + length) <= stream.Length;
			}

			long available = Math.Max(0L, stream.Length - startPos);
			int size = (length <= available) ? (int)length : (int)available;

			result.tableData = new byte[size];
			int read = stream.Read(result.tableData, 0, size);
			result.lastPropStore = new MemoryStream(result.tableData);

			return result;
		}

		internal byte[] ReplaceSymbol(uint offset, ushort format, out ProcessFactory filterID, out BookmarkProvider cancelCollection)
		{
			filterID = null;
			cancelCollection = null;

			byte[] result = null;

			bool valid = true;
			long seek = this.lastPropStore.Seek((long)offset, SeekOrigin.Begin);

			// Formats 17 and 18 parse a header into the matching out value before the block. Any
			// other format outside 17 to 19 returns null, with both outs null.
			switch (format)
			{
				case 17:
					filterID = ProcessFactory.ToggleEditor(this.lastPropStore, 0);

					result = this.ReadBlock(ref valid);
					break;

				case 18:
					cancelCollection = BookmarkProvider.ToggleEditor(this.lastPropStore, 0);

					result = this.ReadBlock(ref valid);
					break;

				case 19:
					result = this.ReadBlock(ref valid);
					break;
			}

			return result;
		}

		private byte[] ReadBlock(ref bool valid)
		{
			long size = (long)OtfTable.SelectCommand(this.lastPropStore, ref valid);
			long remaining = this.lastPropStore.Length - this.lastPropStore.Position;

			// A length larger than the bytes left returns null instead of reading past the copy.
			if (size < 0 || size > remaining)
			{
				valid = false;
				return null;
			}

			byte[] data = new byte[(int)size];
			int read = this.lastPropStore.Read(data, 0, data.Length);
			return data;
		}
	}
}
