using System;
using System.IO;

namespace MivaFen.Inspector
{
	internal class DiskHelper : ViewCollection
	{
		private ushort firstValue;

		private ushort secondValue;

		private PaneContext[] contexts;

		internal DiskHelper()
		{
			base.dataLength = 6;
		}

		internal static DiskHelper QuotePackage(Stream stream, uint length)
		{
			long start = stream.Position;
			DiskHelper result = new DiskHelper();
			if (length > 0U)
			{
				result.BatchBuild = start + (long)((ulong)length) > stream.Length;
			}
			result.firstValue = ViewCollection.UpdateAddin(stream, ref result.uriToken);
			result.secondValue = ViewCollection.UpdateAddin(stream, ref result.uriToken);
			uint count = ViewCollection.ReplaceTreeNode(stream, ref result.uriToken);
			// Each sub-record takes eight bytes, so the count is capped at what the stream can
			// hold and the record is flagged.
			long available = Math.Max(0L, stream.Length - stream.Position) / 8L;
			if ((long)count > available)
			{
				result.BatchBuild = true;
				count = (uint)available;
			}
			result.contexts = new PaneContext[(int)count];
			for (int i = 0; i < (long)count; i += 1)
			{
				// Sub-record offsets are relative to where this record began, so that start is
				// passed down.
				result.contexts[i] = PaneContext.QuotePackage(stream, 8U, (uint)start);
			}
			return result;
		}

		/// <summary>
		/// Finds the first range that holds the code and then the first entry inside it; if nothing
		/// matches, the offset and kind stay zero.
		/// </summary>
		internal void JoinVector(ushort code, out uint offset, out ushort kind)
		{
			offset = 0U;
			kind = (ushort)0;
			for (int i = 0; i < this.contexts.Length; i += 1)
			{
				if (this.contexts[i].UpdateCondition <= code && code <= this.contexts[i].CheckDomain)
				{
					ActivatorStack[] entries = this.contexts[i].TogglePackage;
					for (int j = 0; j < entries.Length; j += 1)
					{
						if (entries[j].ReplaceConnection <= code && code <= entries[j].DisconnectDevice)
						{
							offset = entries[j].RemoveAction.Header.ImageDataOffset + entries[j].RemoveAction.GetGlyphOffset(code, entries[j].ReplaceConnection);
							kind = entries[j].RemoveAction.Header.ImageFormat;
							return;
						}
					}
				}
			}
		}
	}
}
