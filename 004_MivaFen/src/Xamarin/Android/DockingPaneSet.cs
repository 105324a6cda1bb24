/*
 * Parses a header of two ushorts from a stream. The length check and the reads follow the same
 * pattern as ConditionToken, with each value read by OtfTable.ToggleEmulator.
 */
using MivaFen.Graphics.Fonts.Otf;

using System.IO;

namespace MivaFen.Xamarin.Android
{
	internal class DockingPaneSet : OtfTable
	{
		ushort nameButtons = 0;
		ushort commandDescriptor = 0;

		internal DockingPaneSet() {}

		internal ushort AddSymbol
		{
			get { return this.nameButtons; }
		}

		internal ushort ChangeWindow
		{
			get { return this.commandDescriptor; }
		}

		new internal static DockingPaneSet UnregisterAssembly(Stream stream, uint position)
		{
			DockingPaneSet header = new DockingPaneSet();

			// Example: at stream position 10 of a 20-byte stream, a position of 8 gives 18 <= 20,
			// so the header is valid.
			if (position > 0)
			{
				header.IsValid = (stream.Position + position) <= stream.Length;
			}
            
			// The first value read is exposed as AddSymbol and the second as ChangeWindow.
			header.nameButtons = OtfTable.ToggleEmulator(stream, ref header.isValid);
			header.commandDescriptor = OtfTable.ToggleEmulator(stream, ref header.isValid);

			return header;
		}
	}
}
