using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// Represents an Otf bitmap data table that holds glyph collection as a bitmap content.
	/// </summary>
#if Win_App || WINDOWS_PHONE_APP || WINDOWS_UWP || NET_STANDARD_2_0
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
#endif
	class SymbolManager : OtfTable
	{
		private uint version;

		internal SymbolManager()
		{
			tag = OtfTableTag.Cbdt;
		}

		internal static SymbolManager CopyTreeNode(Stream stream, uint length)
		{
			SymbolManager table = new SymbolManager();

			table.version = OtfTable.JoinLine(stream, ref table.isValid);

			return table;
		}
	}
}
