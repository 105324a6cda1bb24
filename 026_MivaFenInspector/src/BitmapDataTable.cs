/*
 * Keeps a private in-memory copy of a table's bytes and pulls image records out of it by offset.
 * Read copies the table once, and GetImageData then seeks within that copy, optionally takes a
 * metrics block, takes a length and returns that many bytes.
 */
using System;
using System.IO;

namespace MivaFen.Inspector
{
	internal class BitmapDataTable : ViewCollection
	{
		private const int RecordSize = 4;

		private MemoryStream dataStream;

		internal BitmapDataTable()
		{
			base.dataLength = 4;
		}

		internal static BitmapDataTable Read(Stream stream, uint length)
		{
			long start = stream.Position;
			BitmapDataTable result = new BitmapDataTable();
			if (length > 0U)
			{
				result.BatchBuild = start + (long)((ulong)length) > stream.Length;
			}
			// Clamps to the bytes left in the source, e.g. a length of 50 with 30 bytes left
			// copies 30.
			int size = (int)Math.Min((long)length, Math.Max(0L, stream.Length - start));
			result.previousGenerator = new byte[size];
			stream.Read(result.previousGenerator, 0, size);
			result.dataStream = new MemoryStream(result.previousGenerator);
			return result;
		}

		/// <summary>
		/// Bounds a record length by the bytes after the current position, so an oversized length
		/// yields a shorter array.
		/// </summary>
		private int AvailableLength(uint length)
		{
			long remaining = Math.Max(0L, this.dataStream.Length - this.dataStream.Position);
			return (int)Math.Min((long)length, remaining);
		}

		internal byte[] GetImageData(uint offset, ushort kind, out SmallGlyphMetrics smallMetrics, out BigGlyphMetrics bigMetrics)
		{
			smallMetrics = null;
			bigMetrics = null;
			byte[] data = null;
			bool flag = false;
			this.dataStream.Seek((long)offset, SeekOrigin.Begin);
			uint length;
			// kind 1 starts with small metrics, kind 2 with big metrics, kind 3 with the length
			// alone; any other kind, 0 included, returns null with both metrics null.
			switch (kind - 1)
			{
			case 0:
				smallMetrics = SmallGlyphMetrics.Read(this.dataStream, 8U);
				length = ViewCollection.ReplaceTreeNode(this.dataStream, ref flag);
				data = new byte[this.AvailableLength(length)];
				this.dataStream.Read(data, 0, data.Length);
				break;
			case 1:
				bigMetrics = BigGlyphMetrics.Read(this.dataStream, 2U);
				length = ViewCollection.ReplaceTreeNode(this.dataStream, ref flag);
				data = new byte[this.AvailableLength(length)];
				this.dataStream.Read(data, 0, data.Length);
				break;
			case 2:
				length = ViewCollection.ReplaceTreeNode(this.dataStream, ref flag);
				data = new byte[this.AvailableLength(length)];
				this.dataStream.Read(data, 0, data.Length);
				break;
			}
			return data;
		}
	}
}
