/*
 * Reads an eight-byte header made up of a ushort format, a ushort reserved value and a uint
 * length. It exposes each through a read-only property. NodeEventArgs uses the format value to
 * pick which table type follows.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class OptionsFactory : OtfTable		
	{
		private ushort format;
		private ushort reserved;
		private uint length;

		internal OptionsFactory()
		{
		}

		internal ushort AddOptions
		{
			get
			{
				return format;
			}
		}

		internal ushort AddMenuItem
		{
			get
			{
				return reserved;
			}
		}

		internal uint RemoveBuilder
		{
			get
			{
				return length;
			}
		}

		internal static OptionsFactory CloseDockingPane(Stream fontStream, uint expectedTableLength)
		{
			var tableStartPosition = fontStream.Position;

			OptionsFactory table = new OptionsFactory();
			
			if (expectedTableLength > 0)
			{
				// This check applies only when a positive length is passed. NodeEventArgs passes
				// 0, so it is skipped there.
				table.IsValid = tableStartPosition + expectedTableLength <= fontStream.Length;
			}

			// The order format, reserved, then length is fixed by the layout. The length is read
			// as a 32-bit value.
			table.format = ConnectBitmap(fontStream, ref table.isValid);
			table.reserved = ConnectBitmap(fontStream, ref table.isValid);
			table.length = LoadDeployment(fontStream, ref table.isValid);
			return table;
		}
	}
}
