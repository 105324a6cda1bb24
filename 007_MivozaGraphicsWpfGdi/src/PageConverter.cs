using MivaFen;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Gdi
{
	internal class PageConverter
	{
		/// <summary>
		/// Product, assembly and file version strings are kept in step by hand; change all three
		/// together.
		/// </summary>
		private const string PRODUCT_VERSION = "15.3.2";
		internal const string ASSEMBLY_VERSION = "15.3.2.0";
		internal const string FILE_VERSION = "15.3.2";
	}
}
