/*
 * Maps an integer code point to a byte, either by reading one of sixteen static byte tables or by
 * returning a fixed 2 or 0. QuoteNode tests ranges in order: below 0x20000 most slices index their
 * own table by the offset from the slice start, several wide ranges return 2 outright, one slice
 * from 0xE0000 has its own table, and anything unmatched gets 0.
 */
using System;

namespace MivaFen.Win
{
	internal partial class QueueTree
	{
		/// <summary>
		/// Every table must be assigned before QuoteNode reads it and hold at least as many entries
		/// as its range: 0x1A00 for the first two, 0x40 for parentCaption, 0x2000 for each slice
		/// from 0xA000 to 0x20000, 0x800 for nameHandle and 0x200 for fontHeader.
		/// </summary>
		private static byte[] versionAvailable;
		private static byte[] generator;
		private static byte[] parentCaption;
		private static byte[] handlerEnabled;
		private static byte[] urlInitialized;
		private static byte[] colorDisposed;
		private static byte[] dataInitialized;
		private static byte[] firstAddress;
		private static byte[] urlPosition;
		private static byte[] nameCollection;
		private static byte[] pathPosition;
		private static byte[] urlToken;
		private static byte[] childId;
		private static byte[] lastHandler;
		private static byte[] nameHandle;
		private static byte[] fontHeader;
		internal static byte QuoteNode(System.Int32 versionAvailable)
		{
			// Negative input also lands here and indexes the table with a negative value, which
			// throws IndexOutOfRangeException. Example for the next branch: 0x1A05 reads
			// generator[5].
			if (versionAvailable < 0x00001A00)
			{
				return QueueTree.versionAvailable[versionAvailable - 0x00000000];
			}
			else if (versionAvailable >= 0x00001A00 && versionAvailable < 0x00003400)
			{
				return generator[versionAvailable - 0x00001A00];
			}
			else if (versionAvailable >= 0x00003400 && versionAvailable < 0x00004DC0)
			{
				return 2;
			}
			else if (versionAvailable >= 0x00004DC0 && versionAvailable < 0x00004E00)
			{
				return parentCaption[versionAvailable - 0x00004DC0];
			}
			else if (versionAvailable >= 0x00004E00 && versionAvailable < 0x0000A000)
			{
				return 2;
			}
			else if (versionAvailable >= 0x0000A000 && versionAvailable < 0x0000C000)
			{
				return handlerEnabled[versionAvailable - 0x0000A000];
			}
			else if (versionAvailable >= 0x0000C000 && versionAvailable < 0x0000E000)
			{
				return urlInitialized[versionAvailable - 0x0000C000];
			}
			else if (versionAvailable >= 0x0000E000 && versionAvailable < 0x00010000)
			{
				return colorDisposed[versionAvailable - 0x0000E000];
			}
			else if (versionAvailable >= 0x00010000 && versionAvailable < 0x00012000)
			{
				return dataInitialized[versionAvailable - 0x00010000];
			}
			else if (versionAvailable >= 0x00012000 && versionAvailable < 0x00014000)
			{
				return firstAddress[versionAvailable - 0x00012000];
			}
			else if (versionAvailable >= 0x00014000 && versionAvailable < 0x00016000)
			{
				return urlPosition[versionAvailable - 0x00014000];
			}
			else if (versionAvailable >= 0x00016000 && versionAvailable < 0x00018000)
			{
				return nameCollection[versionAvailable - 0x00016000];
			}
			else if (versionAvailable >= 0x00018000 && versionAvailable < 0x0001A000)
			{
				return pathPosition[versionAvailable - 0x00018000];
			}
			else if (versionAvailable >= 0x0001A000 && versionAvailable < 0x0001C000)
			{
				return urlToken[versionAvailable - 0x0001A000];
			}
			else if (versionAvailable >= 0x0001C000 && versionAvailable < 0x0001E000)
			{
				return childId[versionAvailable - 0x0001C000];
			}
			else if (versionAvailable >= 0x0001E000 && versionAvailable < 0x00020000)
			{
				return lastHandler[versionAvailable - 0x0001E000];
			}
			else if (versionAvailable >= 0x00020000 && versionAvailable < 0x0002A6E0)
			{
				return 2;
			}
			else if (versionAvailable >= 0x0002A6E0 && versionAvailable < 0x0002B73A)
			{
				return 2;
			}
			else if (versionAvailable >= 0x0002B73A && versionAvailable < 0x0002B81E)
			{
				return 2;
			}
			else if (versionAvailable >= 0x0002B81E && versionAvailable < 0x0002CEA2)
			{
				return 2;
			}
			else if (versionAvailable >= 0x0002CEA2 && versionAvailable < 0x0002EBE1)
			{
				return 2;
			}
			else if (versionAvailable >= 0x0002EBE1 && versionAvailable < 0x0002EE5E)
			{
				return 2;
			}
			else if (versionAvailable >= 0x0002F800 && versionAvailable < 0x00030000)
			{
				return nameHandle[versionAvailable - 0x0002F800];
			}
			else if (versionAvailable >= 0x0002EE5E && versionAvailable < 0x0003134B)
			{
				return 2;
			}
			else if (versionAvailable >= 0x0003134B && versionAvailable < 0x000323B0)
			{
				return 2;
			}
			else if (versionAvailable >= 0x000E0000 && versionAvailable < 0x000E0200)
			{
				return fontHeader[versionAvailable - 0x000E0000];
			}
			// Everything else, such as 0x40000 or anything from 0x323B0 up to 0xDFFFF, yields 0.
			return 0;
		}
	}
}
