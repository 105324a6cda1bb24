/*
 * Reads a 16-bit count and then that many DialogProvider entries packed back to back. It passes
 * its own start position so that each entry can resolve its offset against it.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class DomainResolver : OtfTable
	{
		public DomainResolver()
		{
		}

		internal static DialogProvider[] ClearSymbol(Stream activeOptions)
		{
			DialogProvider[] records = null;
			bool isValid = true;
			uint parentStart = (uint)activeOptions.Position;
			ushort numClasses = ShowControl(activeOptions, ref isValid);
			records = new DialogProvider[numClasses];
			for (ushort i = 0; i < numClasses; i++)
			{
				records[i] = DialogProvider.ClearSymbol(activeOptions, parentStart);
			}
			return records;
		}
	}
}
