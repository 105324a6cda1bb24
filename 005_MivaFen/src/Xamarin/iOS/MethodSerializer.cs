using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// Represents an Otf color bitmap color table.
	/// </summary>
#if Win_App || WINDOWS_PHONE_APP || WINDOWS_UWP || NET_STANDARD_2_0
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
#endif
	class MethodSerializer : OtfTable
	{
		private ushort version;
		private ushort numPaletteEntries;
		private TimerQueue colors;
		
		internal MethodSerializer()
		{
			tag = OtfTableTag.Colr;//1129270354;
		}

		internal static MethodSerializer CopyTreeNode(Stream stream, uint length)
		{
			long startIndex = stream.Position;
			MethodSerializer table = new MethodSerializer();

			if (length > 0)
			{
				table.IsValid = startIndex + length <= stream.Length;
			}

			table.version = OtfTable.ProcessEditor(stream, ref table.isValid);
			table.numPaletteEntries = OtfTable.ProcessEditor(stream, ref table.isValid);
			table.colors = TimerQueue.CopyTreeNode(stream, table.numPaletteEntries, 1);

			return table;
		}
	}
}
