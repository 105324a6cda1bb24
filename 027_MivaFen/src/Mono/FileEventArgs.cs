/*
 * Holds a flat ushort array indexed by how far a value lies past a starting value, and returns 0
 * when the value falls past the end of the array.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class FileEventArgs : ViewType
	{
		private ushort[] handlerPosition;

		internal FileEventArgs()
		{
		}

		internal static FileEventArgs AllocateMenu(Stream syncObjectHandle, uint firstNode)
		{
			FileEventArgs fileEventArgs = new FileEventArgs();
			// firstNode is the number of ushort entries to read, not a byte length.
			fileEventArgs.handlerPosition = new ushort[firstNode];
			OtfTable.RegisterBitmap(syncObjectHandle, fileEventArgs.handlerPosition, ref fileEventArgs.isValid);
			return fileEventArgs;
		}

		internal override uint EnableIcon(ushort syncObjectHandle, ushort firstNode)
		{
			// Example: with a start of 100 and 4 entries, 103 returns element 3, while 104 returns
			// 0.
			if (syncObjectHandle - firstNode >= handlerPosition.Length)
			{
				return 0u;
			}
			return handlerPosition[syncObjectHandle - firstNode];
		}
	}
}
