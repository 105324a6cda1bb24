using System;
using System.IO;

namespace MivaFen.Inspector
{
	internal class BitmapSize : ViewCollection
	{
		private uint indexTablesSize;

		private uint numberOfIndexSubTables;

		private SbitLineMetrics horizontalMetrics;

		private SbitLineMetrics verticalMetrics;

		private ushort startGlyphIndex;

		private ushort endGlyphIndex;

		private byte ppemX;

		private byte ppemY;

		private byte bitDepth;

		private byte flags;

		private IndexSubTableArray[] indexSubTableArrays;

		internal ushort StartGlyphIndex
		{
			get
			{
				return this.startGlyphIndex;
			}
		}

		internal ushort EndGlyphIndex
		{
			get
			{
				return this.endGlyphIndex;
			}
		}

		internal IndexSubTableArray[] IndexSubTableArrays
		{
			get
			{
				return this.indexSubTableArrays;
			}
		}

		internal BitmapSize()
		{
		}

		internal static BitmapSize Read(Stream stream, uint length, uint baseOffset)
		{
			long start = stream.Position;
			BitmapSize result = new BitmapSize();
			if (length > 0U)
			{
				result.BatchBuild = start + (long)((ulong)length) > stream.Length;
			}

			uint relativeOffset = ViewCollection.ReplaceTreeNode(stream, ref result.uriToken);
			result.indexTablesSize = ViewCollection.ReplaceTreeNode(stream, ref result.uriToken);
			result.numberOfIndexSubTables = ViewCollection.ReplaceTreeNode(stream, ref result.uriToken);

			ViewCollection.ReplaceTreeNode(stream, ref result.uriToken);
			result.horizontalMetrics = SbitLineMetrics.Read(stream, 4U);
			result.verticalMetrics = SbitLineMetrics.Read(stream, 4U);
			result.startGlyphIndex = ViewCollection.UpdateAddin(stream, ref result.uriToken);
			result.endGlyphIndex = ViewCollection.UpdateAddin(stream, ref result.uriToken);
			result.ppemX = ViewCollection.UpdateOptions(stream, ref result.uriToken);
			result.ppemY = ViewCollection.UpdateOptions(stream, ref result.uriToken);
			result.bitDepth = ViewCollection.UpdateOptions(stream, ref result.uriToken);
			result.flags = ViewCollection.UpdateOptions(stream, ref result.uriToken);
			// The entries sit at a relative offset from the record's base rather than right after
			// the header.
			stream.Seek((long)(baseOffset + relativeOffset), SeekOrigin.Begin);
			long entriesStart = (long)(uint)(baseOffset + relativeOffset);
			// Entries are six bytes, so the count is capped by the bytes from the entries start to
			// the end of the stream.
			long available = Math.Max(0L, stream.Length - entriesStart) / 6L;
			uint entryLimit = (uint)Math.Min((long)result.numberOfIndexSubTables, available);
			if (entryLimit < result.numberOfIndexSubTables)
			{
				result.BatchBuild = true;
			}
			result.indexSubTableArrays = new IndexSubTableArray[(int)entryLimit];
			for (uint i = 0U; i < entryLimit; i += 1U)
			{
				// Each entry is reached by seeking from the entries start, so an entry reader that
				// stops early cannot shift the next one.
				stream.Seek((long)((uint)((int)(baseOffset + relativeOffset) + (int)i * 6)), SeekOrigin.Begin);
				result.indexSubTableArrays[(int)i] = IndexSubTableArray.Read(stream, 6U, baseOffset + relativeOffset);
			}
			return result;
		}
	}
}
