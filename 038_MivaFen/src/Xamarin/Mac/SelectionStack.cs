/*
 * Reads two ushort values in sequence after an optional length check. It exposes them through
 * read-only properties.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class SelectionStack : OtfTable
	{		
		private ushort panoseOlder;
		private ushort panoseNewer;
		
		internal SelectionStack()
		{
		}

		internal ushort BuildTextFile
		{
			get
			{
				return panoseOlder;
			}
		}

		internal ushort AllocateStream
		{
			get
			{
				return panoseNewer;
			}
		}

		internal static SelectionStack CloseDockingPane(Stream fontStream, uint expectedTableLength)
		{
			SelectionStack table = new SelectionStack();

			if (expectedTableLength > 0)
			{
				// The bound is enforced only when a positive length is given.
				table.IsValid = fontStream.Position + expectedTableLength <= fontStream.Length;
			}

			// The first value read becomes BuildTextFile and the second becomes AllocateStream.
			table.panoseOlder = ConnectBitmap(fontStream, ref table.isValid);
			table.panoseNewer = ConnectBitmap(fontStream, ref table.isValid);

			return table;
		}
	}
}
