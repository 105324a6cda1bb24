using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
#if Win_App || WINDOWS_PHONE_APP || WINDOWS_UWP || NET_STANDARD_2_0
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
#endif
	class DomainService : OtfTable
	{
		private Document fontDocument;

		internal DomainService()
		{
			tag = OtfTableTag.Cff;//'CFF '
		}

		internal static DomainService CopyTreeNode(System.IO.Stream stream, uint length)
		{
			DomainService table = new DomainService();
			//1.2.1
			long available = stream.Length - stream.Position;
			if (available < 0)
			{
				available = 0;
			}
			if (length > available)
			{
				table.IsValid = false;
				length = (uint)available;
			}
			byte[] vector = new byte[length];
			stream.Read(vector, 0, (int)length);
			CompactTypeFaceDocument document = new CompactTypeFaceDocument(vector, false);
			table.fontDocument = document.Document;
			table.RebuildDockingPane = document.RebuildDockingPane;
			return table;
		}
	}
}
