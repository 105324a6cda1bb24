/*
 * Parses a table header of two ushort values, then a uint offset and a uint length, and copies
 * that many bytes from the offset into a byte array. Each reader gets isValid by reference, so a
 * failed check marks the table invalid while parsing goes on.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class IconManager : OtfTable
	{
		private ushort windowID;
		private ushort currentVersion;
		private byte[] pathCache;
	
		internal IconManager()
		{
			tag = 1398163232;
		}
	
		internal ushort ReplaceCommand { get { return windowID; } }
	
		internal ushort PublishOptions { get { return currentVersion; } }
	
		internal byte[] FindConfig { get { return pathCache; } set { pathCache = value; } }
	
		internal static IconManager ProcessLine(Stream activeColor, uint firstCancel, uint logLength)
		{
			long start = activeColor.Position;
			IconManager table = new IconManager();
			if (firstCancel > 0u)
			{
				// A nonzero declared length must fit in the stream, measured from the starting
				// position.
				table.IsValid = start + firstCancel <= activeColor.Length;
			}
			table.windowID = UncheckCommand(activeColor, ref table.isValid);
			table.currentVersion = UncheckCommand(activeColor, ref table.isValid);
			uint offset = DisableXmlFile(activeColor, ref table.isValid);
			uint length = DisableXmlFile(activeColor, ref table.isValid);
			// The offset counts from logLength, not from the table start; with logLength 100 and
			// offset 20, data is read from 120.
			long dataStart = (long)logLength + offset;
			if (dataStart + length > activeColor.Length)
			{
				// Data that runs past the stream end gives an empty array instead of a short read.
				table.isValid = false;
				length = 0u;
			}
			table.pathCache = new byte[(int)length];
			long position = activeColor.Position;
			long seekPosition = activeColor.Seek(dataStart, SeekOrigin.Begin);
			int bytesRead = activeColor.Read(table.pathCache, 0, (int)length);
			// Puts the stream back just after the header, so the caller sees no change from the
			// data seek.
			activeColor.Position = position;
			return table;
		}
	}
}
