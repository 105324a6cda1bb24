/*
 * Reads an OtfTable of three uint fields, follows the third as an offset to a nested
 * ImageSerializer, and exposes all four through settable properties.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;
namespace MivaFen.Wpf
{
	internal class MemoryCollection : OtfTable
	{
		private uint nextLock; private uint categoryMap; private uint firstHandler; private ImageSerializer lockInitialized;
		internal MemoryCollection()
		{
		}
		internal uint NavigateView
		{
			get
			{
				return nextLock;
			}
			set
			{
				nextLock = value;
			}
		}
		internal uint ProcessPartition
		{
			get
			{
				return categoryMap;
			}
			set
			{
				categoryMap = value;
			}
		}
		internal uint GenerateStore
		{
			get
			{
				return firstHandler;
			}
			set
			{
				firstHandler = value;
			}
		}
		internal ImageSerializer RebuildDisk
		{
			get
			{
				return lockInitialized;
			}
			set
			{
				lockInitialized = value;
			}
		}
		internal static MemoryCollection ShowRegistry(Stream syncMessage, int optionsHandle, long handlerToken)
		{
			MemoryCollection table = new MemoryCollection();
			if (optionsHandle > 0)
			{
				// The length check measures from the current position and runs only when the given
				// length is positive.
				table.IsValid = ((syncMessage.Position + optionsHandle <= syncMessage.Length));
			}
			table.nextLock = ExtractPlugin(syncMessage, ref table.isValid);
			table.categoryMap = ExtractPlugin(syncMessage, ref table.isValid);
			table.firstHandler = ExtractPlugin(syncMessage, ref table.isValid);
			// The third field is an offset from the caller's base, not from where this table
			// started reading. The nested record is read at that base plus the offset.
			long inPartion = syncMessage.Seek((handlerToken + table.firstHandler), SeekOrigin.Begin);
			table.lockInitialized = ImageSerializer.ShowRegistry(syncMessage, 0);
			return table;
		}
	}
}
