/*
 * Parses two arrays whose counts are both read up front. uriSet is one more than the number of
 * values that follow. pathCount is read as pairs, so a count of 3 yields 6 ints.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class PaneSettings : OtfTable
	{
		private ushort uriSet;
		private int[] uriHeader;
		private int[] pathCount;

		public PaneSettings()
		{
		}

		internal int[] FreeVector { get { return this.uriHeader; } }
		internal int[] ToggleDialog { get { return this.pathCount; } }

		internal static PaneSettings ClearSymbol(Stream activeOptions)
		{
			PaneSettings result = new PaneSettings();

			result.uriSet = ShowControl(activeOptions, ref result.isValid);

			ushort count = ShowControl(activeOptions, ref result.isValid);
			// A zero uriSet marks the record invalid and allocates an empty array instead of a
			// negative size.
			if (result.uriSet == 0) result.isValid = false;
			result.uriHeader = new int[result.uriSet > 0 ? result.uriSet - 1 : 0];
			JoinContext(activeOptions, result.uriHeader, ref result.isValid);

			result.pathCount = new int[count * 2];
			JoinContext(activeOptions, result.pathCount, ref result.isValid);

			return result;
		}
	}
}
