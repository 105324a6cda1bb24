/*
 * Parses four consecutive count-prefixed arrays into int arrays through JoinContext, in this
 * order: rootUri, uriHeader, reasonToken and pathCount.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class DriveConverter : OtfTable
	{
		private int[] rootUri;
		private ushort uriSet;
		private int[] uriHeader;
		private int[] reasonToken;
		private int[] pathCount;

		public DriveConverter()
		{
		}

		internal int[] OrderStream { get { return this.rootUri; } }
		internal int[] FreeVector { get { return this.uriHeader; } }
		internal int[] FreeOutline { get { return this.reasonToken; } }
		internal int[] ToggleDialog { get { return this.pathCount; } }

		internal static DriveConverter ClearSymbol(Stream activeOptions)
		{
			DriveConverter result = new DriveConverter();
			ushort count = ShowControl(activeOptions, ref result.isValid);
			result.rootUri = new int[count];
			JoinContext(activeOptions, result.rootUri, ref result.isValid);

			result.uriSet = ShowControl(activeOptions, ref result.isValid);
			// The stored uriSet is one more than the number of values that follow, so 3 reads 2
			// entries. Zero marks the record invalid and gives an empty array instead of a
			// negative size.
			if (result.uriSet == 0) result.isValid = false;
			result.uriHeader = new int[result.uriSet > 0 ? result.uriSet - 1 : 0];
			JoinContext(activeOptions, result.uriHeader, ref result.isValid);

			count = ShowControl(activeOptions, ref result.isValid);
			result.reasonToken = new int[count];
			JoinContext(activeOptions, result.reasonToken, ref result.isValid);

			count = ShowControl(activeOptions, ref result.isValid);
			// Entries come in pairs, so a count of 4 reads 8 ints. ResourceService reads the same
			// pair layout as a position followed by a record index.
			result.pathCount = new int[count * 2];
			JoinContext(activeOptions, result.pathCount, ref result.isValid);
			return result;
		}
	}
}
