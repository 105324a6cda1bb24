using System;
using System.IO;

namespace MivaFen.Inspector
{
	internal class OtfCblcTable : ViewCollection
	{
		private ushort majorVersion;

		private ushort minorVersion;

		private BitmapSize[] bitmapSizes;

		internal OtfCblcTable()
		{
			base.dataLength = 6;
		}

		internal static OtfCblcTable Read(Stream stream, uint length)
		{
			long start = stream.Position;
			OtfCblcTable result = new OtfCblcTable();
			if (length > 0U)
			{
				result.BatchBuild = start + (long)((ulong)length) > stream.Length;
			}
			result.majorVersion = ViewCollection.UpdateAddin(stream, ref result.uriToken);
			result.minorVersion = ViewCollection.UpdateAddin(stream, ref result.uriToken);
			uint count = ViewCollection.ReplaceTreeNode(stream, ref result.uriToken);
			// Each sub-record takes eight bytes, so the count is capped at what the stream can
			// hold and the record is flagged.
			long available = Math.Max(0L, stream.Length - stream.Position) / 8L;
			if ((long)count > available)
			{
				result.BatchBuild = true;
				count = (uint)available;
			}
			result.bitmapSizes = new BitmapSize[(int)count];
			for (int i = 0; i < (long)count; i += 1)
			{
				// Sub-record offsets are relative to where this record began, so that start is
				// passed down.
				result.bitmapSizes[i] = BitmapSize.Read(stream, 8U, (uint)start);
			}
			return result;
		}

		/// <summary>
		/// Finds the first range that holds the code and then the first entry inside it; if nothing
		/// matches, the offset and kind stay zero.
		/// </summary>
		internal void GetGlyphLocation(ushort code, out uint offset, out ushort kind)
		{
			offset = 0U;
			kind = (ushort)0;
			for (int i = 0; i < this.bitmapSizes.Length; i += 1)
			{
				if (this.bitmapSizes[i].StartGlyphIndex <= code && code <= this.bitmapSizes[i].EndGlyphIndex)
				{
					IndexSubTableArray[] entries = this.bitmapSizes[i].IndexSubTableArrays;
					for (int j = 0; j < entries.Length; j += 1)
					{
						if (entries[j].FirstGlyphIndex <= code && code <= entries[j].LastGlyphIndex)
						{
							offset = entries[j].SubTable.Header.ImageDataOffset + entries[j].SubTable.GetGlyphOffset(code, entries[j].FirstGlyphIndex);
							kind = entries[j].SubTable.Header.ImageFormat;
							return;
						}
					}
				}
			}
		}
	}
}
