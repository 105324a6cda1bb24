using System;
using System.IO;

namespace MivaFen.Inspector
{
	internal class PaneContext : ViewCollection
	{
		private uint firstOffset;

		private uint entryCount;

		private DomainInvoker firstInvoker;

		private DomainInvoker secondInvoker;

		private ushort rangeStart;

		private ushort rangeEnd;

		private byte firstByte;

		private byte secondByte;

		private byte thirdByte;

		private byte fourthByte;

		private ActivatorStack[] entries;

		internal ushort UpdateCondition
		{
			get
			{
				return this.rangeStart;
			}
		}

		internal ushort CheckDomain
		{
			get
			{
				return this.rangeEnd;
			}
		}

		internal ActivatorStack[] TogglePackage
		{
			get
			{
				return this.entries;
			}
		}

		internal PaneContext()
		{
		}

		internal static PaneContext QuotePackage(Stream stream, uint length, uint baseOffset)
		{
			long start = stream.Position;
			PaneContext result = new PaneContext();
			if (length > 0U)
			{
				result.BatchBuild = start + (long)((ulong)length) > stream.Length;
			}

			uint relativeOffset = ViewCollection.ReplaceTreeNode(stream, ref result.uriToken);
			result.firstOffset = ViewCollection.ReplaceTreeNode(stream, ref result.uriToken);
			result.entryCount = ViewCollection.ReplaceTreeNode(stream, ref result.uriToken);

			ViewCollection.ReplaceTreeNode(stream, ref result.uriToken);
			result.firstInvoker = DomainInvoker.QuotePackage(stream, 4U);
			result.secondInvoker = DomainInvoker.QuotePackage(stream, 4U);
			result.rangeStart = ViewCollection.UpdateAddin(stream, ref result.uriToken);
			result.rangeEnd = ViewCollection.UpdateAddin(stream, ref result.uriToken);
			result.firstByte = ViewCollection.UpdateOptions(stream, ref result.uriToken);
			result.secondByte = ViewCollection.UpdateOptions(stream, ref result.uriToken);
			result.thirdByte = ViewCollection.UpdateOptions(stream, ref result.uriToken);
			result.fourthByte = ViewCollection.UpdateOptions(stream, ref result.uriToken);
			// The entries sit at a relative offset from the record's base rather than right after
			// the header.
			stream.Seek((long)(baseOffset + relativeOffset), SeekOrigin.Begin);
			long entriesStart = (long)(uint)(baseOffset + relativeOffset);
			// Entries are six bytes, so the count is capped by the bytes from the entries start to
			// the end of the stream.
			long available = Math.Max(0L, stream.Length - entriesStart) / 6L;
			uint entryLimit = (uint)Math.Min((long)result.entryCount, available);
			if (entryLimit < result.entryCount)
			{
				result.BatchBuild = true;
			}
			result.entries = new ActivatorStack[(int)entryLimit];
			for (uint i = 0U; i < entryLimit; i += 1U)
			{
				// Each entry is reached by seeking from the entries start, so an entry reader that
				// stops early cannot shift the next one.
				stream.Seek((long)((uint)((int)(baseOffset + relativeOffset) + (int)i * 6)), SeekOrigin.Begin);
				result.entries[(int)i] = ActivatorStack.QuotePackage(stream, 6U, baseOffset + relativeOffset);
			}
			return result;
		}
	}
}
