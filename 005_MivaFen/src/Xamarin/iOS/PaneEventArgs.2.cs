using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
#if Win_App || WINDOWS_PHONE_APP || WINDOWS_UWP || NET_STANDARD_2_0
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
#endif
	class PaneEventArgs : OtfTable
	{
		private uint version;
		private short ascent;
		private short descent;
		
		internal PaneEventArgs()
		{
			tag = OtfTableTag.Name;//1851878757;
		}

		internal static PaneEventArgs CopyTreeNode(Stream stream, uint length)
		{
			long startIndex = stream.Position;

			PaneEventArgs table = new PaneEventArgs();

			if (length > 0)
			{
				table.IsValid = startIndex + length <= stream.Length; 
			}

			table.version = OtfTable.JoinLine(stream, ref table.isValid);
			table.ascent = OtfTable.ClearResource(stream, ref table.isValid);
			table.descent = OtfTable.ClearResource(stream, ref table.isValid);

			return table;
		}
	}
}
