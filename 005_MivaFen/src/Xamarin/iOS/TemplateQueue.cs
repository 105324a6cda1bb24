using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// Represents an Otf bitmap location table that holds offset to glyphs for location on CBDT table.
	/// </summary>
#if Win_App || WINDOWS_PHONE_APP || WINDOWS_UWP || NET_STANDARD_2_0
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
#endif
	class TemplateQueue : OtfTable
	{
		private uint version;
		private uint numSizes;
		private BitmapSizeMessage[] bitmapList;
		
		internal TemplateQueue()
		{
			tag = OtfTableTag.Cblc;
		}

		internal static TemplateQueue CopyTreeNode(Stream stream, uint length)
		{
			long startIndex = stream.Position;
			TemplateQueue table = new TemplateQueue();

			if (length > 0)
			{
				table.IsValid = startIndex + length <= stream.Length; 
			}
			table.version = OtfTable.JoinLine(stream, ref table.isValid);
			table.numSizes = OtfTable.JoinLine(stream, ref table.isValid);

			long remaining = stream.Length - stream.Position;
			if (remaining < 0)
			{
				remaining = 0;
			}
			if (table.numSizes > remaining)
			{
				table.IsValid = false;
				table.numSizes = (uint)remaining;
			}

			table.bitmapList = new BitmapSizeMessage[table.numSizes];

			for (int i = 0; i < table.numSizes; i++)
			{
				table.bitmapList[i] = BitmapSizeMessage.CopyTreeNode(stream);
			}

			return table;
		}
	}
}
