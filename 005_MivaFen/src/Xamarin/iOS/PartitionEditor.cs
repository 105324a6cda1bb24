using System.IO;
using MivaFen.Core.Encodings;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// Represents an Otf color palette table.
	/// </summary>
#if Win_App || WINDOWS_PHONE_APP || WINDOWS_UWP || NET_STANDARD_2_0
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
#endif
	class PartitionEditor : OtfTable
	{
		private ushort version;
	
		internal PartitionEditor()
		{
			tag = OtfTableTag.Cpal;//1129333068;
		}

		internal static PartitionEditor CopyTreeNode(Stream stream, uint length)
		{
			long startIndex = stream.Position;
			
			PartitionEditor table = new PartitionEditor();
			
			if (length > 0)
			{
				table.IsValid = startIndex + length <= stream.Length;
			}
			
			table.version = OtfTable.ProcessEditor(stream, ref table.isValid);

			return table;
		}
	}
}
