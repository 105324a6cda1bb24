/*
 * Parses three unsigned 16-bit values from a stream into an OtfTable and exposes each through a
 * read-only property. CloseDockingPane is the only place the fields are set: it checks that the
 * declared length fits in the stream, then reads the three values in a fixed order.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class ActionInvoker : OtfTable
	{
		private ushort yStrikeoutSize;
		private ushort yStrikeoutPosition;
		private ushort indexToLocFormat;

		internal ActionInvoker()
		{
		}

		internal ushort BuildTextFile
		{
			get
			{
				return yStrikeoutSize;
			}
		}

		internal ushort ConnectDomain
		{
			get
			{
				return yStrikeoutPosition;
			}
		}

		internal ushort ResolveView
		{
			get
			{
				return indexToLocFormat;
			}
		}

		internal static ActionInvoker CloseDockingPane(Stream hheaStream, uint expectedTableLength)
		{
			ActionInvoker table = new ActionInvoker();

			if (expectedTableLength > 0)
			{
				// This bound is applied only when a positive length is passed. With zero it is
				// skipped, and validity then depends only on the reads that receive the shared
				// isValid flag.
				table.IsValid = hheaStream.Position + expectedTableLength <= hheaStream.Length;
			}

			// The order of these three calls defines the stream layout. Each reads one ushort, and
			// any shortfall is reported through table.isValid.
			table.yStrikeoutSize = ConnectBitmap(hheaStream, ref table.isValid);
			table.yStrikeoutPosition = ConnectBitmap(hheaStream, ref table.isValid);
			table.indexToLocFormat = ConnectBitmap(hheaStream, ref table.isValid);

			return table;
		}
	}
}
